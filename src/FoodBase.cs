/*
 * Base for pickups: when a collider carrying a Snake enters its trigger, OnEat is called, and
 * subclasses initialize in ChildStart after EatCollider is fetched.
 */
using UnityEngine;

public class FoodBase : MonoBehaviour 
{
    protected Collider2D EatCollider;

    private void Start()
    {
        EatCollider = GetComponent<Collider2D>();

        ChildStart();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Snake snake = collider.gameObject.GetComponent<Snake>();
        if (snake == null)
        {
            return;
        }

        OnEat(snake);
    }

    public virtual void ChildStart()
    {

    }

    public virtual void OnEat(Snake snake)
    {
    }
}
