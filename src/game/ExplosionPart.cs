/*
 * Flings a debris piece in a random direction for a random lifetime, then replaces it with a
 * pooled explosion and hides it. Awake records the local pose so Reset can restore it before
 * relaunching.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  [RequireComponent(typeof(Rigidbody2D))]
  public class ExplosionPart : MonoBehaviour
  {
    public GameObject explosion;
    public Vector2 lifetime = new Vector2(3, 8);
    public Vector2 velocityRange = new Vector2(10, 20);

    private Vector3 _positionStart;
    private Quaternion _rotationStart;
    private float _lifeLeft;

    private void Awake()
    {
      // Captured once so Reset can return the piece to its place under its parent.
      _positionStart = transform.localPosition;
      _rotationStart = transform.localRotation;
    }

    public void Reset()
    {
      transform.localPosition = _positionStart;
      transform.localRotation = _rotationStart;
      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
      // Rotating the unit x vector by a random angle gives a random direction, scaled by a speed
      // from velocityRange (10 to 20 by default).
      GetComponent<Rigidbody2D>().AddForce(Quaternion.Euler(0.0f, 0.0f, Random.Range(0.0f, 360.0f)) * new Vector2(1, 0) * Random.Range(velocityRange.x, velocityRange.y), ForceMode2D.Impulse);
      _lifeLeft = Random.Range(lifetime.x, lifetime.y);
      gameObject.SetActive(true);
    }

    private void OnSpawned()
    {
      _lifeLeft = Random.Range(lifetime.x, lifetime.y);
    }

    private void Update()
    {
      if (_lifeLeft > 0)
      {
        _lifeLeft -= Time.deltaTime;
      }
      else
      {
        // Once the countdown reaches zero, the explosion spawns at the piece's pose and the piece
        // is deactivated, which stops further Updates until Reset activates it again.
        PathologicalGames.PoolManager.Pools["Explosions"].Spawn(explosion.name, transform.position, transform.rotation);
        gameObject.SetActive(false);
      }
    }
  }
}
