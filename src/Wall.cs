/*
 * Resizes a wall so its sprite and capsule collider share the same width and height, fetching both
 * components on first use so it can be called before Start.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/Wall")]
public class Wall : MonoBehaviour {
    private SpriteRenderer renderer;
    private CapsuleCollider2D collider;

    public void SetSize(float width, float height) {
        if (renderer == null) {
            renderer = this.GetComponent<SpriteRenderer>();
        }
        if (collider == null) {
            collider = this.GetComponent<CapsuleCollider2D>();
        }

        renderer.size = new Vector2(width, height);
        collider.size = new Vector2(width, height);
    }
}
