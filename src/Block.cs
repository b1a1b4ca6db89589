/*
 * Numbered block that the snake must chip through. Each hit from a bullet, or from a snake body
 * segment below it, costs one point of its count and adds one to the player's score. When the
 * count reaches zero it is destroyed with a colored particle burst. A dashing snake destroys it
 * outright and scores the whole remaining count. SetCount sets the shown number and picks the tint
 * from BlockColors, and CheckIsUnder decides whether a contact came from below.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/Block")]
public class Block: MonoBehaviour
{
    public Color[] BlockColors;

    public ParticleSystem BlockBreakParticlePrefab;

    /// <summary>
    /// Remaining hits; set through SetCount and lowered by DealLoseCount.
    /// </summary>
    private int count;
    private TextMesh countText;

    private SpriteRenderer renderer;

    /// <summary>
    /// World-space size of the sprite bounds, or zero before the renderer is found, in which case
    /// CheckIsUnder tests against the block's center.
    /// </summary>
    public Vector3 Size
    {
        get
        {
            if (renderer != null)
            {
                return renderer.bounds.size;
            }
            return Vector3.zero;
        }
    }

    void Start ()
    {
		if (renderer==null)
        {
            renderer = GetComponent<SpriteRenderer>();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A snake hit from below is handled fully here; any other contact falls through to the
        // bullet check.
        if (CollisionSnake(collision.gameObject))
        {
            return;
        }

        CollisionBullet(collision.gameObject);
    }

    private bool CollisionSnake(GameObject go)
    {
        SnakeBody snakeBody = go.GetComponent<SnakeBody>();

        if (snakeBody==null)
        {
            return false;
        }

        // Only contacts at or below the bottom edge count, so touching the block from the side
        // costs nothing.
        if (CheckIsUnder(snakeBody.transform.position))
        {
            if (snakeBody.Snake != null && snakeBody.Snake.IsDash)
            {
                PlayerData.Instance().Score += count;
                DestroySelf();
            }
            else
            {
                DealLoseCount();
                snakeBody.Break();
            }
            return true;
        }

        return false;
    }

    private bool CollisionBullet(GameObject go)
    {
        Bullet bullet = go.GetComponent<Bullet>();
        if (bullet == null)
        {
            return false;
        }

        DealLoseCount();

        return true;
    }

    /// <summary>
    /// Example: count 1 becomes 0, the score rises by one and the block is destroyed without
    /// updating its text.
    /// </summary>
    private void DealLoseCount()
    {
        count--;
        PlayerData.Instance().Score++;

        if (count>0)
        {
            SetCount(count);
        }
        else
        {
            DestroySelf();
        }
    }

    private void DestroySelf()
    {
        SpawnParticle();
        Destroy(gameObject);
    }

    private void SpawnParticle()
    {
        if (BlockBreakParticlePrefab==null)
        {
            return;
        }

        ParticleSystem particle = Instantiate(BlockBreakParticlePrefab, transform.position, Quaternion.identity);

        var main = particle.main;
        // Uses the tint set by UpdateColor so the particles match the block.
        main.startColor = renderer.color;
    }

    private void UpdateColor()
    {
        if (BlockColors == null || BlockColors.Length <= 0)
        {
            return;
        }

        // SetCount can run right after Instantiate, before Start has fetched the renderer.
        if (renderer == null)
        {
            renderer = GetComponent<SpriteRenderer>();
        }

        // Colors are spread evenly over counts 0 to 50. Example with 6 colors: 10 counts per
        // color, so count 25 gives index 2.5, a half blend of colors 2 and 3. Count 60 gives index
        // 6, which is clamped to the last color with t of 1.
        float maxCountPerColor = 50f / (BlockColors.Length - 1);
        float colorIndex = count / maxCountPerColor;

        int preColorIndex = Mathf.Clamp((int)Mathf.Floor(colorIndex), 0, BlockColors.Length - 1);
        int nextColorIndex = Mathf.Clamp(preColorIndex + 1, 0, BlockColors.Length - 1);
        float t = preColorIndex == nextColorIndex ? 1 : (colorIndex - preColorIndex) / (nextColorIndex - preColorIndex);

        renderer.color = Color.Lerp(BlockColors[preColorIndex], BlockColors[nextColorIndex], t);
    }

    public bool CheckIsUnder(Vector3 position)
    {
        return position.y <= transform.position.y - Size.y / 2f;
    }

    public void SetCount(int count)
    {
        if(countText==null)
        {
            countText = GetComponentInChildren<TextMesh>();
        }

        this.count = count;

        countText.text = this.count + string.Empty;

        UpdateColor();
    }
}
