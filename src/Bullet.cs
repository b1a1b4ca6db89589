/*
 * Projectile that moves along Direction each physics step while the game is playing, and destroys
 * itself after LifeTime seconds of play, on any collision, or when it has no Rigidbody2D.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/Bullet")]
public class Bullet : MonoBehaviour
{
    private new Rigidbody2D rigidbody;

    public Vector3 Direction = Vector3.up;

    public float Speed = 1f;

    public float LifeTime = 2f;
    private float lifeTimer = 0;
    void Start()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (rigidbody == null)
        {
            Destroy(gameObject);
            return;
        }

        // Outside play the timer stops and the velocity is not updated.
        if (GameManager.Instance.GameState != GameState.Playing)
        {
            return;
        }

        if(lifeTimer>=LifeTime)
        {
            Destroy(gameObject);
        }

        lifeTimer += Time.fixedDeltaTime;

        rigidbody.velocity = new Vector2(Direction.x, Direction.y) * Time.fixedDeltaTime * Speed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
