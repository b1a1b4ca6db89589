// One test a job of the game, then the rules it rests on; each loads the scene SnakeAndBlock as
// example/ does, with its own PlayerPrefs file and a fixed seed, and drives it with the stand-in's
// input and frames. The tests share the stand-in's static state, so they run one at a time.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Converts a horizontal drag in screen pixels to world units: the 90-pixel drag below should
    /// move the snake 90 * 5.625 / 720 = 0.703125. Half of 5.625, 2.8125, is the screen edge that
    /// the drag test measures its limits from.
    /// </summary>
    const float PixelToWorld = 5.625f / 720;

    /// <summary>
    /// These properties read the singletons again on every access, so after a scene reload they
    /// return the new GameManager and snake rather than the destroyed ones.
    /// </summary>
    static GameManager Game => GameManager.Instance;
    static Snake Snake => GameManager.Instance.Snake;
    static int Score => PlayerData.Instance().Score;

    /// <summary>
    /// Resets all the static input, timing, platform and quit state a previous test may have
    /// changed, then loads the scene and runs two frames so its start-up code has run before any
    /// assertion.
    /// </summary>
    static void Load(int best = 0)
    {
        // Each load gets a new temporary prefs file holding only the given best score, so a best
        // saved by an earlier test is never read back.
        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, "KEY_HIGHSCORE=" + best);
        PlayerPrefs.FilePath = prefs;
        Input.MouseHeld = false;
        Input.Keys.Clear();
        Input.Touches.Clear();
        // With deltaTime equal to fixedDeltaTime, one frame is exactly one physics step, which the
        // movement and timing assertions depend on.
        Time.deltaTime = Time.fixedDeltaTime;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.QuitRequested = false;
        // Seed 1 makes row generation repeat from run to run, so counts such as the starting food
        // values are stable.
        UnityEngine.Random.InitState(1);
        SceneManager.Register(SnakeAndBlockScene.Name, SnakeAndBlockScene.Build);
        SceneManager.LoadScene(SnakeAndBlockScene.Name);
        Frames(2);
    }

    // Loads the scene and starts play with a click.
    static void Play()
    {
        Load();
        // One frame with the mouse held starts play; releasing afterwards lets a later Press begin
        // a fresh press instead of continuing this one.
        Press(360, 400);
        Frames(1);
        Input.MouseHeld = false;
    }

    /// <summary>
    /// Only sets the input state; the game sees it on the next frame that Frames runs.
    /// </summary>
    static void Press(float x, float y)
    {
        Input.MouseHeld = true;
        Input.mousePosition = new Vector3(x, y);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    /// <summary>
    /// Returns components of active objects in Engine.Objects order; several tests index the
    /// result, such as taking element 0 as the leading segment or pairing bullets with angles by
    /// position.
    /// </summary>
    static T[] All<T>() => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    // A copy of a prefab placed from the snake's head, as GameManager places its rows.
    static T Spawn<T>(T prefab, float x, float y) where T : Component =>
        UnityEngine.Object.Instantiate(prefab, Snake.transform.position + new Vector3(x, y), Quaternion.identity);

    static Block SpawnBlock(float x, float y, int count)
    {
        Block block = Spawn(Game.BlockPrefab, x, y);
        block.SetCount(count);
        return block;
    }

    /// <summary>
    /// Reads the number a snake, food or block shows on its first TextMesh, so assertions compare
    /// strings such as "2".
    /// </summary>
    static string Count(Component component) => component.GetComponentInChildren<TextMesh>().text;

    /// <summary>
    /// Runs one frame and returns how far the head rose in it, which the dash test compares with
    /// speed times fixedDeltaTime.
    /// </summary>
    static float Climb()
    {
        float y = Snake.transform.position.y;
        Frames(1);
        return Snake.transform.position.y - y;
    }

    [Fact]
    public void TitleShowsTheSavedBestAndHidesScoreAndResult()
    {
        // A best of 42 written to the prefs file must appear on the title, while the score text,
        // continue tip and the fully transparent result panel stay hidden.
        Load(best: 42);
        Assert.Equal("Best 42", Game.UITitle.Text_BestScore.text);
        Assert.True(Game.UITitle.StartTip.gameObject.activeSelf);
        Assert.False(Game.UIScoreAndResult.Text_Score.gameObject.activeSelf);
        Assert.False(Game.UIScoreAndResult.ContinueTip.gameObject.activeSelf);
        Assert.Equal(0, Game.UIScoreAndResult.Image_ResultPanel.color.a);
        Assert.Equal(0, Game.UIScoreAndResult.Text_ResultHighScore.color.a);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AClickOrATouchStartsPlay(bool android)
    {
        Load();
        // On Android a mouse press alone must not start play, so the state is checked as still
        // waiting before a touch Began is added; on desktop, five idle frames must not start it
        // either.
        if (android)
        {
            Application.platform = RuntimePlatform.Android;
            Press(360, 400);
            Frames(1);
            Assert.Equal(GameState.WaitingStart, Game.GameState);
            Input.Touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(360, 400) });
        }
        else
        {
            Frames(5);
            Assert.Equal(GameState.WaitingStart, Game.GameState);
            Press(360, 400);
        }
        // No food exists before the starting frame; rows with growth food appear on the frame play
        // starts.
        Assert.Empty(All<FoodBase>());
        Frames(1);
        Assert.Equal(GameState.Playing, Game.GameState);
        Assert.False(Game.UITitle.StartTip.gameObject.activeSelf);
        Assert.True(Game.UIScoreAndResult.Text_Score.gameObject.activeSelf);
        Assert.NotEmpty(All<FoodAddBody>());
    }

    [Fact]
    public void TheSnakeClimbsAtItsSpeedAndTheCameraFollows()
    {
        Play();
        float start = Snake.transform.position.y;
        Frames(100);
        // Each of the 100 frames moves the head NormalSpeed * fixedDeltaTime, compared to three
        // decimals; the label "2" is the starting segment count.
        Assert.Equal(start + Snake.NormalSpeed * Time.fixedDeltaTime * 100, Snake.transform.position.y, 3);
        Assert.InRange(Camera.main.transform.position.y, 1, Snake.transform.position.y + 1);
        Assert.Equal("2", Count(Snake));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ADragSteersInsideTheScreen(bool android)
    {
        Play();
        void Drag(float dx)
        {
            // A touch drag updates both position and delta, while a mouse drag only moves the
            // pointer; both get two frames to take effect.
            if (android) Input.Touches[0] = new Touch { phase = TouchPhase.Moved, position = Input.Touches[0].position + new Vector2(dx, 0), deltaPosition = new Vector2(dx, 0) };
            else Input.mousePosition += new Vector3(dx, 0);
            Frames(2);
        }
        if (android)
        {
            Application.platform = RuntimePlatform.Android;
            Input.Touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(360, 400) });
        }
        else Press(360, 400);
        Frames(2);
        Drag(90);
        // 90 pixels is 0.703125 world units; the 1000- and -2000-pixel drags overshoot and must
        // stop at 0.2 inside either edge, at 2.6125 and -2.6125.
        Assert.Equal(90 * PixelToWorld, Snake.transform.position.x, 3);
        Drag(1000);
        Assert.Equal(2.8125f - 0.2f, Snake.transform.position.x, 3);
        Drag(-2000);
        Assert.Equal(-2.8125f + 0.2f, Snake.transform.position.x, 3);
        if (android) return;
        // At twice the physics rate a press can fall in a frame with no physics step; the snake
        // must not jump from where the last drag ended.
        Input.MouseHeld = false;
        Frames(2);
        Time.deltaTime = Time.fixedDeltaTime / 2;
        // The press is at the screen centre, where an absolute mapping would put the snake at x 0;
        // the assertion expects it to stay at -2.6125.
        Press(360, 400);
        Frames(2);
        Assert.Equal(-2.8125f + 0.2f, Snake.transform.position.x, 3);
    }

    [Fact]
    public void SegmentsFollowTheHeadsTrailOneWidthApart()
    {
        Play();
        Press(360, 400);
        Frames(20);
        // Moving the held pointer 40 pixels right for four frames steers the head right, so the
        // leading segment ends further right than the tail.
        Input.mousePosition = new Vector3(400, 400);
        Frames(4);
        SnakeBody[] bodies = All<SnakeBody>();
        // Three SnakeBody objects for two counted segments: the food test likewise finds one more
        // SnakeBody than BodyCount.
        Assert.Equal(3, bodies.Length);
        Assert.True(bodies[0].transform.position.x > bodies[2].transform.position.x);
        for (int i = 1; i < bodies.Length; i++)
        {
            Assert.Equal(0.4f, Vector3.Distance(bodies[i - 1].transform.position, bodies[i].transform.position), 3);
        }
    }

    [Fact]
    public void RowsAreMadeAheadAndRemovedOncePassed()
    {
        Play();
        // After the first frame of play, every food is growth food showing 1 to 4.
        Assert.All(All<FoodBase>(), food => Assert.InRange(int.Parse(Count(Assert.IsType<FoodAddBody>(food))), 1, 4));
        float firstRow = All<FoodBase>().Min(food => food.transform.position.y);

        // 151 extra segments (153 in all) let the snake outnumber the beatable block; jumping to y
        // 40 makes the game build and clear rows around the new height within four frames.
        Snake.AddBody(151);
        Snake.transform.position = new Vector3(0, 40);
        Frames(4);
        float y = Snake.transform.position.y;
        Component[] rows = All<Block>().Concat<Component>(All<FoodBase>()).Concat(All<Wall>()).ToArray();
        // Everything must lie no more than 10 below the snake, and something at least 10 above;
        // since the first row started below y - 10, it must have been removed.
        Assert.All(rows, row => Assert.True(row.transform.position.y >= y - 10));
        Assert.True(rows.Max(row => row.transform.position.y) >= y + 10);

        // Blocks grouped by height; a group of five is a full row.
        var fullRows = All<Block>().GroupBy(block => block.transform.position.y).Where(row => row.Count() == 5).ToArray();
        Assert.NotEmpty(fullRows);
        // The one block the snake can beat is the only one above the other blocks' most, 50.
        Assert.All(fullRows, row => Assert.Single(row.Select(block => int.Parse(Count(block))), count => count > 50 && count < Snake.BodyCount));
        Assert.NotEmpty(All<Wall>());
        Assert.All(All<Wall>(), wall =>
        {
            Vector2 size = wall.GetComponent<SpriteRenderer>().size;
            // A wall's collider must match its sprite size, 0.1 wide and one of two fixed heights.
            Assert.Equal(size, wall.GetComponent<CapsuleCollider2D>().size);
            Assert.Equal(0.1f, size.x);
            Assert.Contains(size.y, new[] { 1.088f, 2.176f });
        });
        Assert.True(firstRow < y - 10);
    }

    [Fact]
    public void FoodGrowsTheSnakeByItsNumber()
    {
        Play();
        // Growth food one unit ahead with 3 is eaten within 20 frames: BodyCount goes 2 + 3 = 5,
        // there are 6 SnakeBody objects and the label reads "5".
        FoodAddBody food = Spawn(Game.FoodAddBodyPrefab, 0, 1);
        food.SetCount(3);
        Frames(20);
        Assert.True(food == null);
        Assert.Equal(5, Snake.BodyCount);
        Assert.Equal(6, All<SnakeBody>().Length);
        Assert.Equal("5", Count(Snake));
    }

    [Fact]
    public void DashSpeedsUpColoursAndBreaksABlockWhole()
    {
        Play();
        // Special food 0 triggers a dash when picked up half a unit ahead.
        Spawn(Game.SpecialFoodsPrefabs[0], 0, 0.5f);
        Frames(12);
        Assert.True(Snake.IsDash);
        Assert.Equal(Snake.DashSpeed * Time.fixedDeltaTime, Climb(), 3);
        Assert.All(All<SnakeBody>(), body => Assert.Equal(Snake.BodyDashColor, body.GetComponent<SpriteRenderer>().color));

        // During a dash a 10 block breaks at once, adding its full 10 to the score while the snake
        // keeps both segments.
        Block block = SpawnBlock(0, 1, 10);
        Frames(5);
        Assert.True(block == null);
        Assert.Equal(10, Score);
        Assert.Equal(2, Snake.BodyCount);

        Frames(40);
        Assert.False(Snake.IsDash);
        Assert.Equal(Snake.NormalSpeed * Time.fixedDeltaTime, Climb(), 3);
        Assert.All(All<SnakeBody>(), body => Assert.Equal(Snake.BodyNormalColor, body.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void ARepeatedDashLastsUntilDashTimeAfterTheLatest()
    {
        Play();
        // Still dashing 20 frames after the second call, 40 after the first, and off 10 frames
        // later: the dash runs from the latest call and lasts between 20 and 30 frames.
        Snake.Dash();
        Frames(20);
        Snake.Dash();
        Frames(20);
        Assert.True(Snake.IsDash);
        Frames(10);
        Assert.False(Snake.IsDash);
    }

    [Fact]
    public void BombFiresItsBulletsInACircle()
    {
        Play();
        // Special food 1 is the bomb; once picked up it is destroyed, but its fields remain
        // readable through the reference, so BulletCount can still be compared.
        FoodBomb bomb = (FoodBomb)Spawn(Game.SpecialFoodsPrefabs[1], 0, 0.5f);
        Vector3 centre = bomb.transform.position;
        Frames(5);
        Assert.True(bomb == null);
        Bullet[] bullets = All<Bullet>();
        Assert.Equal(bomb.BulletCount, bullets.Length);
        for (int i = 0; i < bullets.Length; i++)
        {
            // Bullet i must point at angle i * 2π / n from where the bomb was; with four bullets,
            // bullet 1 is at 90 degrees, straight up.
            float angle = i * 2 * MathF.PI / bullets.Length;
            Vector3 away = (bullets[i].transform.position - centre).normalized;
            Assert.Equal(MathF.Cos(angle), away.x, 3);
            Assert.Equal(MathF.Sin(angle), away.y, 3);
        }
    }

    [Fact]
    public void GunFiresUpwardFromTheSnakeAtItsIntervalThenGoes()
    {
        Play();
        FoodGun gun = (FoodGun)Spawn(Game.SpecialFoodsPrefabs[2], 0, 0.5f);
        var firedAt = new List<int>();
        // Records each frame where the bullet count rose; the count must equal BulletCount and the
        // first and last shots be 44 to 46 frames apart.
        for (int frame = 0; frame < 80; frame++)
        {
            int before = All<Bullet>().Length;
            Frames(1);
            if (All<Bullet>().Length > before) firedAt.Add(frame);
        }
        Assert.Equal(gun.BulletCount, firedAt.Count);
        Assert.InRange(firedAt[^1] - firedAt[0], 44, 46);
        Assert.True(gun == null);
        Assert.All(All<Bullet>(), bullet =>
        {
            Assert.Equal(Vector3.up, bullet.Direction);
            Assert.Equal(Snake.transform.position.x, bullet.transform.position.x, 3);
            Assert.True(bullet.transform.position.y > Snake.transform.position.y);
        });
    }

    [Fact]
    public void AGunWithNoIntervalFiresAllAtOnceAndABombWithNoBulletsJustGoes()
    {
        Play();
        FoodGun gun = (FoodGun)Spawn(Game.SpecialFoodsPrefabs[2], 0, 0.5f);
        // With no interval the gun fires everything at once, and a bomb with no bullet prefab is
        // removed without firing, so only the gun's bullets exist.
        gun.CreateInterval = 0;
        FoodBomb bomb = (FoodBomb)Spawn(Game.SpecialFoodsPrefabs[1], 0, 0.5f);
        bomb.BulletPrefab = null;
        Frames(3);
        Assert.True(gun == null);
        Assert.True(bomb == null);
        Assert.Equal(gun.BulletCount, All<Bullet>().Length);
    }

    [Fact]
    public void BulletsFlyExpireAndTakeOneFromABlock()
    {
        Play();
        Bullet prefab = ((FoodGun)Game.SpecialFoodsPrefabs[2]).BulletPrefab;
        // The hit bullet starts three units under a block of 5 at the same x and flies up fast;
        // the stray heads down and misses everything.
        Block block = SpawnBlock(2, 3, 5);
        Bullet hit = Spawn(prefab, 2, 0);
        hit.Speed = 300;
        Bullet stray = Spawn(prefab, -2, 0);
        stray.Direction = new Vector3(0, -1);
        stray.Speed = 300;
        stray.LifeTime = 1;
        Frames(30);
        Assert.True(hit == null);
        // One bullet takes exactly one from the block and adds one point.
        Assert.Equal("4", Count(block));
        Assert.Equal(1, Score);
        // A stray with LifeTime 1 is still alive after 30 frames and gone by 55.
        Assert.False(stray == null);
        Frames(25);
        Assert.True(stray == null);
    }

    [Fact]
    public void ABlockHitFromBelowTakesTheLeadingSegmentAndBreaksAtZero()
    {
        Play();
        Block block = SpawnBlock(0, 1.5f, 2);
        // The first SnakeBody is the leading segment, the one a hit from below should take.
        SnakeBody leader = All<SnakeBody>()[0];
        Frames(16);
        Assert.Equal("1", Count(block));
        Assert.Equal(1, Score);
        Assert.True(leader == null);
        Assert.Equal(1, Snake.BodyCount);
        // After the leader is lost, the next segment's collider must be enabled so it can take the
        // next hit.
        Assert.True(All<SnakeBody>()[0].GetComponent<Collider2D>().enabled);
        // The second hit empties the block: it breaks, the score reaches 2 and no segments remain.
        Frames(15);
        Assert.True(block == null);
        Assert.Equal(2, Score);
        Assert.Equal(0, Snake.BodyCount);
    }

    [Fact]
    public void ABlockHitFromTheSideIsLeftAlone()
    {
        Play();
        // The block sits just right of the head and slightly ahead; steering 20 pixels right
        // pushes the head into its side.
        Block block = SpawnBlock(0.8f, 0.2f, 3);
        Press(360, 400);
        Frames(1);
        Input.mousePosition = new Vector3(380, 400);
        Frames(3);
        Assert.True(Snake.transform.position.x > 0.1f);
        Assert.Equal("3", Count(block));
        Assert.Equal(2, Snake.BodyCount);
    }

    [Fact]
    public void ABlocksColourFollowsItsCount()
    {
        Play();
        Block block = SpawnBlock(2, 5, 50);
        Color Colour() => block.GetComponent<SpriteRenderer>().color;
        // 50 shows the last colour, 25 is halfway between colours 1 and 2, and 1 is 6% of the way
        // from colour 0 to colour 1.
        Assert.Equal(block.BlockColors[^1], Colour());
        block.SetCount(25);
        Assert.Equal(Color.Lerp(block.BlockColors[1], block.BlockColors[2], 0.5f), Colour());
        block.SetCount(1);
        Assert.Equal(Color.Lerp(block.BlockColors[0], block.BlockColors[1], 0.06f), Colour());
    }

    /// <summary>
    /// Starts play and puts a 10 block ahead that two segments cannot break; the result assertions
    /// expect the run to end with a score of 3.
    /// </summary>
    static void Die()
    {
        Play();
        SpawnBlock(0, 1.5f, 10);
        Frames(100);
    }

    [Fact]
    public void WithItsLastSegmentTheSnakeDiesAndTheResultFadesIn()
    {
        Die();
        UIScoreAndResult ui = Game.UIScoreAndResult;
        Assert.Equal(GameState.Result, Game.GameState);
        Assert.Equal("3", ui.Text_ResultScore.text);
        // With a saved best of 0, the score of 3 becomes the new best shown on the result.
        Assert.Equal("Best 3", ui.Text_ResultHighScore.text);
        Assert.Equal(1, ui.Image_ResultPanel.color.a);
        Assert.Equal(1, ui.Text_ResultScore.color.a);
        Assert.True(ui.ContinueTip.gameObject.activeSelf);
        Assert.False(ui.Text_Score.gameObject.activeSelf);
    }

    [Fact]
    public void AClickOnTheResultFadesItOutAndReloadsWithTheNewBest()
    {
        Die();
        // Keeps the dying manager, since Game returns the new one after the reload.
        GameManager dead = Game;
        UIScoreAndResult ui = dead.UIScoreAndResult;
        Press(360, 400);
        Frames(1);
        Input.MouseHeld = false;
        Frames(20);
        Assert.False(ui.ContinueTip.gameObject.activeSelf);
        float alpha = ui.Image_ResultPanel.color.a;
        Assert.InRange(alpha, 0.5f, 0.9f);
        // A second press during the fade must not restore the panel; its alpha keeps falling.
        Press(360, 400);
        Frames(2);
        Assert.True(ui.Image_ResultPanel.color.a < alpha);
        Input.MouseHeld = false;
        Frames(30);
        // The old manager is destroyed by the reload, and the new title reads the best of 3 from
        // the prefs file.
        Assert.True(dead == null);
        Assert.Equal("Best 3", Game.UITitle.Text_BestScore.text);
        Assert.Equal(GameState.WaitingStart, Game.GameState);
    }

    [Fact]
    public void TheScoreLiftsTheBestWhichIsSavedAndReadBack()
    {
        Load(best: 5);
        PlayerData data = PlayerData.Instance();
        data.Score = 3;
        // A score below the saved best of 5 leaves the best at 5; 7 raises it, and assigning -1
        // afterwards leaves the score at 7.
        Assert.Equal(5, data.HighScore);
        data.Score = 7;
        data.Score = -1;
        Assert.Equal(7, data.Score);
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        // A new PlayerData reset from the same prefs path must read back the best of 7.
        PlayerData read = new PlayerData();
        read.Reset();
        Assert.Equal(7, read.HighScore);
    }

    [Fact]
    public void EscapeQuits()
    {
        Load();
        Input.Keys.Add(KeyCode.Escape);
        Frames(1);
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void ParticlesRemoveThemselvesOnceNoLongerAlive()
    {
        Play();
        ParticleSystem particles = Spawn(Snake.SnakeBodyBreakParticlePrefab, 0, 0);
        // The particle system survives 45 frames and is removed by frame 55, once it is no longer
        // alive.
        Frames(45);
        Assert.False(particles == null);
        Frames(10);
        Assert.True(particles == null);
    }

    [Fact]
    public void LogPutsLinesOnTheScreenNewestFirstAndOnTheConsole()
    {
        Load();
        TextWriter console = Console.Out;
        var written = new StringWriter();
        // Console output is captured and restored in the finally block, so a failure cannot leave
        // it redirected for later tests.
        Console.SetOut(written);
        try
        {
            Log.D("debug");
            Log.W("warn");
            Log.E("error");
            Log log = All<Log>()[0];
            // While the Log component is disabled, a line appears neither on screen nor on the
            // console.
            log.enabled = false;
            Log.D("hidden");
            log.enabled = true;
            Frames(1);
            // Labels are drawn newest first, coloured by level: error red, warn cyan, debug white.
            Assert.Equal(new[] { ("error", Color.red), ("warn", Color.cyan), ("debug", Color.white) }, GUI.Labels);
            Assert.Contains("debug", written.ToString());
            Assert.Contains("warn", written.ToString());
            Assert.Contains("error", written.ToString());
            Assert.DoesNotContain("hidden", written.ToString());

            for (int i = 0; i < 100; i++) Log.D(i);
            Frames(1);
            // After 100 more lines only Screen.height / 15 labels fit on screen, with the newest,
            // "99", at the top.
            Assert.Equal(Screen.height / 15, GUI.Labels.Count);
            Assert.Equal("99", GUI.Labels[0].text);
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void FlashingTextBlendsBetweenItsTwoColoursAndBack()
    {
        Load();
        Text tip = Game.UITitle.StartTip.GetComponent<Text>();
        // Alpha about 0.5, near 0, about 0.5 and near 1 at 25-frame intervals fits a linear fade
        // out over 50 frames and back over the next 50.
        Frames(25);
        Assert.InRange(tip.color.a, 0.45f, 0.55f);
        Frames(25);
        Assert.InRange(tip.color.a, 0, 0.05f);
        Frames(25);
        Assert.InRange(tip.color.a, 0.45f, 0.55f);
        Frames(25);
        Assert.InRange(tip.color.a, 0.95f, 1);
    }
}
