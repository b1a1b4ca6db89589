/*
 * Runs one play session through a state machine: it waits for a tap, then plays, then shows the
 * result, and a tap on the result screen reloads the scene. While playing, it builds rows of
 * blocks, foods and walls in batches ahead of the snake, tracks them in three lists, and destroys
 * those that fall far behind it. Rows are laid out on fixed x slots computed once from the camera.
 * envIndexY and currentEnvPositionY record which row comes next and at what height. The snake's
 * death event switches the game to the result state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[AddComponentMenu("Game/Core/GameManager")]
public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // Only the first instance is stored; a later one does not replace it.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    // 蛇类
    public Snake Snake;

    // 块预制
    public Block BlockPrefab;

    // 墙壁预制
    public Wall WallPrefab;

    // 云朵预制
    public FoodAddBody FoodAddBodyPrefab;

    // 特殊食物预制
    public FoodBase[] SpecialFoodsPrefabs;

    // UI: 游戏起始页面
    public UITitle UITitle;

    // UI: 游戏分数页面
    public UIScoreAndResult UIScoreAndResult;

    [HideInInspector]
    public GameState GameState;

    // 块类的最大得分
    public int MaxBlockScore = 50;

    /// <summary>
    /// Number of columns for blocks and foods in a row.
    /// </summary>
    private const int maxBlockAndFoodNum = 5;
    /// <summary>
    /// Wall slots, one on each boundary between neighbouring columns.
    /// </summary>
    private const int maxWallNum = 4;
    /// <summary>
    /// Rows built per batch, and the period at which full block rows appear.
    /// </summary>
    private const int fullBlockPerIndex = 10;

    private Vector3 blockSize= new Vector3(1.088f, 1.088f, 1);
    private Vector2 wallSize = new Vector2(0.1f, 1);

    /// <summary>
    /// Index of the next row to build; it decides what that row contains.
    /// </summary>
    private int envIndexY = 0;

    /// <summary>
    /// World y of the next row to build.
    /// </summary>
    private float currentEnvPositionY = 0;

    /// <summary>
    /// World y of the screen top at start, used as the distance unit for building ahead and culling
    /// behind.
    /// </summary>
    private float worldTopY = 0;

    private float[] blockFoodPositionXList = new float[maxBlockAndFoodNum];
    private float[] wallPositionXList = new float[maxWallNum];

    private List<Block> blocks = new List<Block>();
    private List<Wall> walls = new List<Wall>();
    private List<FoodBase> foods = new List<FoodBase>();

    // Use this for initialization
    void Start()
    {
        if (Snake != null)
        {
            Snake.OnSnakeDead += OnSnakeDead;
        }

        if (BlockPrefab != null)
        {
            SpriteRenderer render = BlockPrefab.GetComponent<SpriteRenderer>();
            if(render!=null)
            {
                // Real prefab sizes replace the defaults so that row spacing matches the sprites.
                blockSize = render.bounds.size;
            }
        }
        if(WallPrefab!=null)
        {
            SpriteRenderer render = WallPrefab.GetComponent<SpriteRenderer>();
            if(render!=null)
            {
                wallSize = render.size;
            }
        }

        PlayerData.Instance().Reset();

        UITitle.SetHighScore(PlayerData.Instance().HighScore);

        InitPositions();
    }

    private void InitPositions()
    {
        // The first row sits half a block up, so its bottom edge is at y 0.
        currentEnvPositionY = blockSize.y / 2f;
        worldTopY = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height,0)).y;
        float worldLeftX = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        float worldRightX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x;
        // Example: left -2.5 and right 2.5 give a width of 5 and a spacing of 1, so block and food
        // x are -2, -1, 0, 1, 2 and wall x are -1.5, -0.5, 0.5, 1.5, between the columns.
        float worldWidth = Mathf.Abs(worldLeftX) + worldRightX;
        float positionXInterval=worldWidth / blockFoodPositionXList.Length;

        for (int i = 0; i < blockFoodPositionXList.Length; i++)
        {
            blockFoodPositionXList[i] = (i == 0) ? worldLeftX + positionXInterval /2f : blockFoodPositionXList[i - 1] + positionXInterval;
        }

        for (int i = 0; i < wallPositionXList.Length; i++)
        {
            wallPositionXList[i] = (i == 0) ? worldLeftX + positionXInterval : wallPositionXList[i - 1] + positionXInterval;
        }
    }

	// Update is called once per frame
	void Update () {
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
            return;
        }

        CheckGameState();

        if(GameState== GameState.Playing)
        {
            CheckCreateEnvironments();
            CheckPassedEnvironments();
        }
    }

	private void CheckGameState()
	{
		switch (GameState)
		{
			case GameState.WaitingStart:
				// Desktop start accepts a held mouse button, while the result screen below needs a
				// fresh press; Android uses a touch that has just begun.
				bool click = false;
				if (Application.platform == RuntimePlatform.Android)
				{
					if (Input.touchCount > 0)
					{
						if (Input.GetTouch(0).phase == TouchPhase.Began)
						{
							click = true;
						}
					}
				}
				else
				{
					if (Input.GetMouseButton(0))
					{
						click = true;
					}
				}
				
				if (click)
				{
					GameState = GameState.Playing;

					UITitle.StartGame();

					UIScoreAndResult.ShowScore(true);
					// The first batch builds rows 0 to 9: six empty rows, then four rows of small
					// foods.
					CreateEnvironments(fullBlockPerIndex);
				}
				break;
			case GameState.Playing:
				{
					UIScoreAndResult.UpdateScore(PlayerData.Instance().Score);
					break;
				}
			case GameState.Result:
				{
					bool continueClick = false;
					if (Application.platform == RuntimePlatform.Android)
					{
						if (Input.touchCount > 0)
						{
							if (Input.GetTouch(0).phase == TouchPhase.Began)
							{
								continueClick = true;
							}
						}
					}
					else
					{
						if (Input.GetMouseButtonDown(0))
						{
							continueClick = true;
						}
					}
					
					if (continueClick)
					{
						// Replay is already scheduled, so further taps are ignored.
						if (IsInvoking("Replay"))
						{
							break;
						}

						UIScoreAndResult.ShowContinueTip(false);
						UIScoreAndResult.ShowResult(false, PlayerData.Instance().Score, PlayerData.Instance().HighScore);
						// The scene reloads after the result display time, and the reloaded
						// scene's Start resets the player data.
						Invoke("Replay", UIScoreAndResult.ShowResultTime);
					}
					break;
				}
		}
	}

    private void Replay()
    {
        SceneManager.LoadScene("SnakeAndBlock");
    }

    private void CheckCreateEnvironments()
    {
        // A new batch of ten rows starts once the next row's y is within twice worldTopY above the
        // snake.
        if (currentEnvPositionY <= Snake.transform.position.y + worldTopY * 2)
        {
            CreateEnvironments(fullBlockPerIndex);
        }
    }

    private void CheckPassedEnvironments()
    {
        float passedPositionY = Snake.transform.position.y - worldTopY * 2;


        // The loops run backwards so that RemoveAt does not skip entries. Blocks broken by hits
        // and eaten foods compare equal to null after destruction and are dropped from the lists.
        for (int i = (blocks.Count - 1);i >= 0;i --)
        {
            if(blocks[i]==null)
            {
                blocks.RemoveAt(i);
                continue;
            }

            if (blocks[i].transform.position.y < passedPositionY)
            {
                Destroy(blocks[i].gameObject);

                blocks.RemoveAt(i);
            }
        }

        for (int i = (foods.Count - 1); i >= 0; i--)
        {
            if (foods[i]==null)
            {
                foods.RemoveAt(i);
                continue;
            }

            if (foods[i].transform.position.y < passedPositionY)
            {
                Destroy(foods[i].gameObject);

                foods.RemoveAt(i);
            }
        }

        for (int i = (walls.Count - 1); i >= 0; i--)
        {
            if (walls[i]==null)
            {
                walls.RemoveAt(i);
                continue;
            }

            if (walls[i].transform.position.y <passedPositionY)
            {
                Destroy(walls[i].gameObject);

                walls.RemoveAt(i);
            }
        }
    }

    private void OnSnakeDead()
    {
        // Subscribed in Start; shows the final and high scores with a tip to tap.
        GameState = GameState.Result;

        UIScoreAndResult.ShowScore(false);
        UIScoreAndResult.ShowResult(true, PlayerData.Instance().Score, PlayerData.Instance().HighScore);
        UIScoreAndResult.ShowContinueTip(true);
    }

    /// <summary>
    /// 生成环境（包含食物、块、墙壁）
    /// </summary>
    private void CreateEnvironments(int levels)
    {
        // Row types by envIndexY: rows 0 to 5 are empty, rows 6 to 9 have up to two foods worth 1
        // to 4 with no specials, and row 10 is a full row of five blocks counting 1 to 2. Each
        // later multiple of 10 is a full row counting up to MaxBlockScore. Other rows alternate:
        // even remainders get up to two blocks, and odd ones get up to two foods, specials
        // allowed, sharing the row with walls.
        for (int i=0;i< levels;i++)
        {
            if(envIndexY <= 5)
            {
                envIndexY ++;
                currentEnvPositionY += blockSize.y;
            }
            else if(envIndexY <= 9)
            {
                CreateFoods(2, false, 4, true);
                
                envIndexY++;
            }
            else if(envIndexY == fullBlockPerIndex)
            {
                CreateBlocks(maxBlockAndFoodNum, 2, true);
                envIndexY++;
            }
            else if (envIndexY % fullBlockPerIndex == 0)
            {
                CreateBlocks(maxBlockAndFoodNum, MaxBlockScore, true);
                
                envIndexY++;
            }
            else
            {
                if(envIndexY % fullBlockPerIndex % 2 ==0)
                {
                    CreateBlocks(2, MaxBlockScore,false);
                }
                else
                {
                    // Foods leave the y unchanged, so the walls on the next line are placed on the
                    // same row and advance it by their height.
                    CreateFoods(2, true, 6, false);

                    CreateWall(2,2, true);
                }
                
                envIndexY++;
            }
        }
    }

    private void CreateFoods(int maxNum,bool isHasSpecial = false,int maxFoodScore = 10, bool isUpdateEnvPositionY = true)
    {
        // Random.Range with int arguments excludes the upper bound, so this gives 0 to min(maxNum,
        // 5) foods.
        int foodNum = UnityEngine.Random.Range(0, Mathf.Min(maxNum, maxBlockAndFoodNum) + 1);

        if(foodNum<=0)
        {
            if (isUpdateEnvPositionY)
            {
                currentEnvPositionY += blockSize.y;
            }
            return;
        }

        // Each food takes a distinct column.
        int[] foodPositionIndex = GetRandomIndex(foodNum, blockFoodPositionXList.Length - 1);

        foreach (int index in foodPositionIndex)
        {
            // About a one-in-five chance per food; SpecialFoodsPrefabs must hold at least one
            // prefab when specials are allowed.
            bool isSpecial = UnityEngine.Random.value > 0.8f;

            if (isHasSpecial && isSpecial)
            {
                FoodBase food = Instantiate(SpecialFoodsPrefabs[UnityEngine.Random.Range(0, SpecialFoodsPrefabs.Length)], new Vector3(blockFoodPositionXList[index], currentEnvPositionY), Quaternion.identity);

                foods.Add(food);
            }
            else
            {
                FoodAddBody food = Instantiate(FoodAddBodyPrefab, new Vector3(blockFoodPositionXList[index], currentEnvPositionY), Quaternion.identity);
                // Example: a maxFoodScore of 4 gives a shown count of 1 to 4.
                food.SetCount(UnityEngine.Random.Range(1, maxFoodScore + 1));

                foods.Add(food);
            }
        }

        if (isUpdateEnvPositionY)
        {
            currentEnvPositionY += blockSize.y;
        }
    }

    /// <summary>
    /// 生成块环境
    /// </summary>
    /// <param name="maxNum">最大块数量</param>
    /// <param name="isFullBlock">是否为带有蛇色块的一级</param>
    private void CreateBlocks(int maxNum, int maxBlockScore, bool isFullBlock = false)
    {
        // A full row fills all five columns; otherwise a row gets 0 to min(maxNum, 5) blocks.
        int blockNum = isFullBlock? maxBlockAndFoodNum : UnityEngine.Random.Range(0, Mathf.Min(maxNum, maxBlockAndFoodNum) + 1);

        if (blockNum == 0)
        {
            currentEnvPositionY += blockSize.y;
            return;
        }

        int[] blockPositionIndex = GetRandomIndex(blockNum, blockFoodPositionXList.Length - 1);
        // For a full row the list holds every column from 0 to 4, so this random value always
        // matches one column's index.
        int equalSnakeBlockIndex = isFullBlock ? UnityEngine.Random.Range(0, blockPositionIndex.Length) : -1;

        foreach (int index in blockPositionIndex)
        {
            Block block = Instantiate(BlockPrefab, new Vector3(blockFoodPositionXList[index], currentEnvPositionY), Quaternion.identity);
            // The matched block gets a count from a third of the snake's body count up to one less
            // than it; example: 9 bodies give 3 to 8. Other blocks get 1 to maxBlockScore.
            int score = (index == equalSnakeBlockIndex)? UnityEngine.Random.Range(Mathf.Max(1, Snake.BodyCount / 3), Snake.BodyCount) : UnityEngine.Random.Range(1, maxBlockScore + 1);
            block.SetCount(score);

            blocks.Add(block);
        }

        currentEnvPositionY += blockSize.y;
    }

    /// <summary>
    /// 生成墙壁
    /// </summary>
    private void CreateWall(int maxNum,int maxHeight,bool isUpdateEnvPositionY = true)
    {
        // 0 to min(maxNum, 4) walls, each at a distinct boundary slot.
        int wallNum = UnityEngine.Random.Range(0, Mathf.Min(maxNum, maxWallNum) + 1);

        int[] wallPositionIndex = GetRandomIndex(wallNum, wallPositionXList.Length - 1);

        // Starts at one so the row advances by at least one block height even with no walls.
        int tmpMaxWallHeight = 1;
        foreach (int index in wallPositionIndex)
        {
            int wallHeight = UnityEngine.Random.Range(1, maxHeight + 1);
            float actualWallHeight = wallHeight * blockSize.y;
            // Each wall spans 1 to maxHeight rows with its bottom on the current row. Example:
            // height 2 puts the center half a block above the row, so the wall covers this row and
            // the next.
            Wall wall = Instantiate(WallPrefab, new Vector3(wallPositionXList[index], currentEnvPositionY + (wallHeight -1) * blockSize.y / 2), Quaternion.identity);
            wall.SetSize(wallSize.x, actualWallHeight);

            if(wallHeight > tmpMaxWallHeight)
            {
                tmpMaxWallHeight = wallHeight;
            }

            walls.Add(wall);
        }

        if(isUpdateEnvPositionY)
        {
            currentEnvPositionY += tmpMaxWallHeight * blockSize.y;
        }
    }

    /// <summary>
    /// Picks count distinct indices from 0 to maxIndex in random order by drawing without
    /// replacement, with count clamped to the number of indices. Example: count 2 with maxIndex 4
    /// draws two different values out of 0 to 4.
    /// </summary>
    int[] GetRandomIndex(int count, int maxIndex)
    {
        // A zero or negative count gives an empty array, so callers place nothing.
        if(count <= 0)
        {
            return new int[0];
        }

        count = Mathf.Clamp(count, 1, maxIndex + 1);

        List<int> indexList = new List<int>();
        for(int i=0;i< maxIndex + 1;i++)
        {
            indexList.Add(i);
        }
        
        List<int> indexes = new List<int>();
        for (int i = 0; i < count; i++)
        {
            int randomPositionIndex = UnityEngine.Random.Range(0, indexList.Count);

            int value = indexList[randomPositionIndex];

            indexList.Remove(value);

            indexes.Add(value);
            if (indexes.Count >= count)
            {
                return indexes.ToArray();
            }
        }

        return new int[0];
    }
}
