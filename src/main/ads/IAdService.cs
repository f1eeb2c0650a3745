/*
 * Ad contract: one reward-ad call with completion and cancel callbacks.
 */
using System;

namespace dorroVia.renvoVik.main.ads
{
  public interface IAdService
  {
    void ShowRewwardAd(Action onComplete, Action<string> onCanceled);
  }
}
