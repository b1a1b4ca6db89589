/*
 * Pickup that, when eaten, fires BulletCount bullets from the snake's current position along
 * BulletDirection, either all at once or one every CreateInterval seconds, then removes itself.
 */
using UnityEngine;

[AddComponentMenu("Game/Core/FoodGun")]
public class FoodGun : FoodBase
{
    // 枪的子弹预制
    public Bullet BulletPrefab;

    // 子弹方向
    public Vector3 BulletDirection = Vector3.up;

    // 子弹速度
    public float BulletSpeed = 300;

    // 子弹生命周期
    public float BulletLifeTime = 2;

    // 子弹数量
    public int BulletCount = 10;
    private int bulletCreatedCount = 0;


    // 每隔发射间隔，发射一个子弹
    public float CreateInterval = 0.1f;

    private Snake snake;

    public override void OnEat(Snake snake)
    {
        base.OnEat(snake);

        if(BulletPrefab==null || BulletCount <= 0)
        {
            return;
        }

        // Kept so that delayed bullets spawn wherever the snake is at each shot.
        this.snake = snake;

        if (CreateInterval <= 0)
        {
            for(int i=0;i< BulletCount;i++)
            {
                CreateBullet();
            }

            Destroy(gameObject);
        }
        else
        {
            InvokeRepeating("CreateBullet", 0, CreateInterval);
            // The pickup stays alive but hidden until the repeating invoke has fired every bullet.
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    private void CreateBullet()
    {
        Bullet bullet = Instantiate(BulletPrefab, snake.transform.position, Quaternion.identity);
        bullet.Direction=BulletDirection;
        bullet.Speed = BulletSpeed;
        bullet.LifeTime = BulletLifeTime;

        bulletCreatedCount++;

        // In the immediate loop no invoke is running, so destruction is left to OnEat.
        if(bulletCreatedCount>= BulletCount && IsInvoking("CreateBullet"))
        {
            CancelInvoke("CreateBullet");
            Destroy(gameObject);
        }
    }
}
