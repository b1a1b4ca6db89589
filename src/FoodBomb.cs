/*
 * Pickup that, when eaten, fires BulletCount bullets outward in an even ring from its own
 * position, then removes itself.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/FoodBomb")]
public class FoodBomb : FoodBase 
{
    // 炸弹子弹Prefab
    public Bullet BulletPrefab;

    // 发射子弹数量
    public int BulletCount = 8;

    // 子弹速度
    public int BulletSpeed = 100;

    // 子弹生命周期
    public int BulletLifeTime = 2;

    public override void OnEat(Snake snake)
    {
        base.OnEat(snake);

        if(BulletPrefab== null)
        {
            Destroy(gameObject);
            return;
        }

        // Example: 8 bullets are 45 degrees apart; rotating the right vector about the z axis
        // gives directions of 0, 45, and so on up to 315 degrees.
        float angleInterval = 360.0f / BulletCount;
        float angle = 0;
        
        for (int i = 0; i < BulletCount; i++)
        {
            Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
            Bullet bullet = Instantiate(BulletPrefab, transform.position, Quaternion.identity);

            bullet.Direction = direction;
            bullet.Speed = BulletSpeed;
            bullet.LifeTime = BulletLifeTime;

            angle += angleInterval;
        }

        Destroy(gameObject);
    }
}
