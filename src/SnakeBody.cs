/*
 * A single snake segment: it measures itself from its sprite, sets its colour and collider on
 * request, and on Break notifies its owner through OnSnakeBodyBroken before destroying itself.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/SnakeBody")]
public class SnakeBody : MonoBehaviour {
    /// <summary>
    /// 委托 - 蛇身体破裂
    /// </summary>
    /// <param name="body">身体</param>
    public delegate void Delegate_SnakeBodyBroken(SnakeBody body);

    /// <summary>
    /// 委托 - 蛇身体破裂
    /// </summary>
    /// <param name="body">身体</param>
    public Delegate_SnakeBodyBroken OnSnakeBodyBroken;

    public Snake Snake;

    private Vector3 size;
    public Vector3 Size { get { return size; } }

    private Collider2D collider2D;
    private SpriteRenderer renderer;

    void Start() {
        if (renderer == null) {
            renderer = this.GetComponent<SpriteRenderer>();
        }
        if (renderer != null) {
            size = renderer.bounds.size;
        }
    }

    /// <summary>
    /// Looks up the collider on every call, so it works before Start has run.
    /// </summary>
    public void EnableCollision(bool isEnable) {
        collider2D = this.GetComponent<Collider2D>();
        collider2D.enabled = isEnable;
    }

    /// <summary>
    /// 身体破裂
    /// </summary>
    public void Break() {
        // The handler is cleared after running, so a second Break before destruction notifies no
        // one.
        if (OnSnakeBodyBroken != null) {
            OnSnakeBodyBroken(this);
            OnSnakeBodyBroken = null;
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="color">颜色</param>
    public void SetColor(Color color) {
        // Looked up here as well as in Start because AddBody colours a segment right after
        // Instantiate, before its Start runs.
        if (renderer == null) {
            renderer = this.GetComponent<SpriteRenderer>();
        }
        renderer.color = color;
    }
}
