/*
 * Builds the scene SnakeAndBlock in code, wired as the editor's Inspector had it: the main camera,
 * the on-screen log, the prefabs kept under an inactive holder so that only their copies run, the
 * snake, the title and score UI, and GameManager. The art is blank: sprites have a size and a
 * colour only.
 */
using UnityEngine;
using UnityEngine.UI;

public static class SnakeAndBlockScene {
    public const string Name = "SnakeAndBlock";

    // Bullets ignore the snake, its segments and each other.
    private const int SnakeLayer = 8;
    private const int BulletLayer = 9;

    public static void Build() {
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;

        new GameObject("Log").AddComponent<Log>();

        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        ParticleSystem breakParticle = new GameObject("BreakParticle").AddComponent<ParticleSystem>();
        breakParticle.transform.parent = prefabs;
        breakParticle.gameObject.AddComponent<ParticlesAutoDestroy>();

        GameObject bodyObject = Sprite("SnakeBody", prefabs, 0.4f, 0.4f, Color.white);
        bodyObject.layer = SnakeLayer;
        bodyObject.AddComponent<Rigidbody2D>();
        Collider<BoxCollider2D>(bodyObject, false).enabled = false;
        SnakeBody body = bodyObject.AddComponent<SnakeBody>();

        GameObject bulletObject = Sprite("Bullet", prefabs, 0.1f, 0.1f, Color.white);
        bulletObject.layer = BulletLayer;
        bulletObject.AddComponent<Rigidbody2D>();
        Collider<BoxCollider2D>(bulletObject, false);
        Bullet bullet = bulletObject.AddComponent<Bullet>();
        Physics2D.IgnoreLayerCollision(BulletLayer, SnakeLayer);
        Physics2D.IgnoreLayerCollision(BulletLayer, BulletLayer);

        GameObject blockObject = Sprite("Block", prefabs, 1.088f, 1.088f, Color.white);
        Collider<BoxCollider2D>(blockObject, false);
        CountText(blockObject, 0);
        Block block = blockObject.AddComponent<Block>();
        block.BlockColors = new Color[] { new Color(0.4f, 0.9f, 0.4f), new Color(1, 0.85f, 0.2f), new Color(1, 0.5f, 0.2f), new Color(0.9f, 0.2f, 0.3f) };
        block.BlockBreakParticlePrefab = breakParticle;

        GameObject wallObject = Sprite("Wall", prefabs, 0.1f, 1, Color.white);
        Collider<CapsuleCollider2D>(wallObject, false);
        Wall wall = wallObject.AddComponent<Wall>();

        FoodAddBody foodAddBody = Food<FoodAddBody>("FoodAddBody", prefabs, new Color(1, 0.9f, 0.3f));
        CountText(foodAddBody.gameObject, 0.4f);
        FoodDash foodDash = Food<FoodDash>("FoodDash", prefabs, Color.red);
        FoodBomb foodBomb = Food<FoodBomb>("FoodBomb", prefabs, new Color(0.3f, 0.3f, 0.3f));
        foodBomb.BulletPrefab = bullet;
        FoodGun foodGun = Food<FoodGun>("FoodGun", prefabs, Color.cyan);
        foodGun.BulletPrefab = bullet;

        GameObject snakeObject = Sprite("Snake", null, 0.4f, 0.4f, Color.white);
        snakeObject.transform.position = new Vector3(0, -2, 0);
        snakeObject.layer = SnakeLayer;
        snakeObject.AddComponent<Rigidbody2D>();
        Collider<BoxCollider2D>(snakeObject, true);
        CountText(snakeObject, 0.5f);
        Snake snake = snakeObject.AddComponent<Snake>();
        snake.SnakeBodyPrefab = body;
        snake.SnakeBodyBreakParticlePrefab = breakParticle;
        snake.BodyNormalColor = new Color(1, 0.9f, 0.3f);
        snake.BodyDashColor = Color.red;

        UITitle title = new GameObject("UITitle").AddComponent<UITitle>();
        title.Text_BestScore = UIText("Text_BestScore", title.transform, string.Empty);
        title.StartTip = FlashText("StartTip", title.transform, "tap to start");

        UIScoreAndResult scoreAndResult = new GameObject("UIScoreAndResult").AddComponent<UIScoreAndResult>();
        scoreAndResult.Text_Score = UIText("Text_Score", scoreAndResult.transform, string.Empty);
        scoreAndResult.Image_ResultPanel = UI<Image>("Image_ResultPanel", scoreAndResult.transform);
        scoreAndResult.Image_ResultPanel.color = new Color(0, 0, 0, 0.6f);
        scoreAndResult.Text_ResultScore = UIText("Text_ResultScore", scoreAndResult.transform, string.Empty);
        scoreAndResult.Text_ResultHighScore = UIText("Text_ResultHighScore", scoreAndResult.transform, string.Empty);
        scoreAndResult.ContinueTip = FlashText("ContinueTip", scoreAndResult.transform, "tap to continue");

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.Snake = snake;
        gameManager.BlockPrefab = block;
        gameManager.WallPrefab = wall;
        gameManager.FoodAddBodyPrefab = foodAddBody;
        gameManager.SpecialFoodsPrefabs = new FoodBase[] { foodDash, foodBomb, foodGun };
        gameManager.UITitle = title;
        gameManager.UIScoreAndResult = scoreAndResult;
    }

    private static GameObject Sprite(string name, Transform parent, float width, float height, Color color) {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.size = new Vector2(width, height);
        renderer.color = color;
        return gameObject;
    }

    /// <summary>
    /// A collider the size of the object's sprite.
    /// </summary>
    private static T Collider<T>(GameObject gameObject, bool isTrigger) where T : Collider2D, new() {
        T collider = gameObject.AddComponent<T>();
        collider.size = gameObject.GetComponent<SpriteRenderer>().size;
        collider.isTrigger = isTrigger;
        return collider;
    }

    private static void CountText(GameObject parent, float y) {
        GameObject text = new GameObject("Count");
        text.transform.parent = parent.transform;
        text.transform.localPosition = new Vector3(0, y);
        text.AddComponent<TextMesh>();
    }

    private static T Food<T>(string name, Transform parent, Color color) where T : FoodBase, new() {
        GameObject food = Sprite(name, parent, 0.5f, 0.5f, color);
        Collider<BoxCollider2D>(food, true);
        return food.AddComponent<T>();
    }

    private static T UI<T>(string name, Transform parent) where T : Graphic, new() {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    private static Text UIText(string name, Transform parent, string text) {
        Text uiText = UI<Text>(name, parent);
        uiText.text = text;
        return uiText;
    }

    private static Transform FlashText(string name, Transform parent, string text) {
        Text tip = UIText(name, parent, text);
        tip.gameObject.AddComponent<UIFlashText>();
        return tip.transform;
    }
}
