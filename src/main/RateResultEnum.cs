/*
 * Rating result values; only None is defined.
 */
namespace dorroVia.renvoVik.main
{
  public enum RateResultEnum
  {
    None
  }
}
