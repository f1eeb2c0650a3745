/*
 * Jitters the object each frame by a random offset of up to amount units around its starting local
 * position.
 */
namespace dorroVia.renvoVik.intro
{
  using UnityEngine;

  public class ShipShake : MonoBehaviour
  {
    public float amount = 1.0f;

    private Vector3 _startPosition;
    
    void Awake()
    {
      _startPosition = transform.localPosition;
    }

    void Update()
    {
      transform.localPosition = _startPosition + (Random.insideUnitSphere * amount);
    }
  }
}
