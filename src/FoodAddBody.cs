/*
 * Pickup that grows the snake by the number it shows and then removes itself.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/FoodAddBody")]
public class FoodAddBody : FoodBase
{
    TextMesh text;

    private int bodyCount = 1;

    public override void ChildStart ()
    {
        base.ChildStart ();
	}

    public void SetCount(int count)
    {
        // Non-positive counts are ignored, leaving the previous count, which defaults to one body.
        if (count <= 0)
        {
            return;
        }

        if(text ==null)
        {
            text = GetComponentInChildren<TextMesh>();
        }

        bodyCount = count;
        text.text = count + string.Empty;
    }

    public override void OnEat(Snake snake)
    {
        base.OnEat(snake);
        
        snake.AddBody(bodyCount);

        Destroy(gameObject);
    }
}
