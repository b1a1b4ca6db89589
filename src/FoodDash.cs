/*
 * Pickup that puts the eating snake into dash mode and then removes itself.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/FoodDash")]
public class FoodDash : FoodBase
{
    public override void ChildStart ()
    {
        base.ChildStart ();
	}

    public override void OnEat(Snake snake)
    {
        base.OnEat(snake);

        snake.Dash();

        Destroy(gameObject);
    }
}
