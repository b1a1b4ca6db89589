/*
 * Moves a snake that climbs at a set speed while the player drags it sideways, and records the
 * head's past positions so the segments can be laid along that trail. Each physics step, only in
 * the Playing state, it eases the speed, moves the head, spaces the segments one width apart along
 * the trail, and then eases the camera up to the highest point reached. A breaking segment calls
 * back here. The first remaining segment becomes the head and is the only one with collision, and
 * losing the last segment raises OnSnakeDead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/Core/Snake")]
public class Snake : MonoBehaviour {
    /// <summary>
    /// 委托 - 蛇死亡
    /// </summary>
    public delegate void Delegate_SnakeDead();

    /// <summary>
    /// 委托 - 蛇死亡
    /// </summary>
    public Delegate_SnakeDead OnSnakeDead;

    [Tooltip("初始长度")]
    public int InitBodyCount = 3;

    /// <summary>
    /// 蛇身体预置
    /// </summary>
    public SnakeBody SnakeBodyPrefab;

    /// <summary>
    /// 蛇身体爆裂特效预置
    /// </summary>
    public ParticleSystem SnakeBodyBreakParticlePrefab;

    public Color BodyNormalColor = Color.white;
    public Color BodyDashColor = Color.red;

    public float NormalSpeed = 3f; // 普通速度
    public float DashSpeed = 6f; // 冲刺速度
    public float DashTime = .5f; // 冲刺时间

    private Rigidbody2D rigidbody2D;

    /// 身体
    private List<SnakeBody> FollowBodies = new List<SnakeBody>();

    /// <summary>
    /// Vector3.zero means there is no earlier sample.
    /// </summary>
    private Vector3 lastMousePosition = Vector3.zero;
    private Vector2 lastTouchPosition = Vector2.zero;
    private float worldPositionLeftX;
    private float worldPositionRightX;
    /// <summary>
    /// Highest Y reached so far; the camera follows it, so it never scrolls back down.
    /// </summary>
    private float positionY;
    private float speed = 3f;
    private Vector3 size = Vector3.zero;
    public Vector3 Size { get { return size; } }

    /// <summary>
    /// 路径
    /// </summary>
    private List<Vector3> paths = new List<Vector3>();
    /// <summary>
    /// UpdateMove drops the oldest trail point when this cap is reached; UpdateFollows usually
    /// trims the trail far sooner.
    /// </summary>
    private int maxPathsCount = 1000;

    private bool isDash = false;

    /// <summary>
    /// 是否正在冲刺
    /// </summary>
    public bool IsDash { get { return isDash; } }

    private float lerpFromSpeed = 0f; // Lerp速度原始值
    private float lerpToSpeed = 0f; // Lerp速度目标值
    private float lerpSpeedTimer = 0f;
    private bool isLerpingSpeed = false;

    /// <summary>
    /// Kept so a new Dash can cancel the pending FinishDash and restart its countdown.
    /// </summary>
    private Coroutine finishDashCoroutine = null;

    private TextMesh snakeCountText = null;

    /// <summary>
    /// 蛇身体长度
    /// </summary>
    public int BodyCount { get { return FollowBodies.Count - 1; } }

    private bool isDead = false;

    void Start() {
        // The head's sprite only supplies its size and is then hidden; the segments are what is
        // seen.
        SpriteRenderer snakeSR = this.GetComponent<SpriteRenderer>();
        if (snakeSR != null) {
            size = snakeSR.bounds.size;
            snakeSR.enabled = false;
        }

        rigidbody2D = this.GetComponent<Rigidbody2D>();
        snakeCountText = transform.GetComponentInChildren<TextMesh>();

        worldPositionLeftX = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
        worldPositionRightX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;

        positionY = transform.position.y;

        InitSnakeBodies();

        speed = NormalSpeed;

        UpdateSnakeCount();
    }

    void FixedUpdate() {
        if (GameManager.Instance.GameState != GameState.Playing) {
            return;
        }

        // Speed is updated before the move uses it, and the trail gets its new point before
        // segments are placed on it.
        UpdateLerpSpeed();
        UpdateMove();
        UpdateFollows();
        UpdateCameraPosition();
    }

    /// <summary>
    /// 跟进身体
    /// </summary>
    private void UpdateFollows() {
        if (FollowBodies.Count <= 0) {
            return;
        }

        int bodyIndex = 0;
        Vector3 previousPosition = Vector3.zero;

        // Walks the trail from newest to oldest: segment 0 takes the newest point, and each later
        // segment goes exactly Size.x from the previous one. E.g. with Size.x 0.5, the previous
        // segment at y 2.0 and points at 1.8 and 1.4: 1.8 is too close, 1.4 is 0.6 away, so the
        // segment goes to 1.5 and measuring restarts from there.
        for (int i = paths.Count - 1; i >= 0; i--) {
            Vector3 position = paths[i];
            SnakeBody body = FollowBodies[bodyIndex];

            if (i == paths.Count - 1 || Vector3.Distance(position, previousPosition) == body.Size.x) {
                previousPosition = position;
                body.transform.position = position;

                bodyIndex++;
            } else if (Vector3.Distance(position, previousPosition) > body.Size.x) {
                Vector3 direction = (position - previousPosition).normalized;
                Vector3 realPosition = previousPosition + (direction * body.Size.x);
                body.transform.position = realPosition;
                previousPosition = realPosition;

                bodyIndex++;
            }

            // Points older than the last one used are dropped. Segments not reached, such as newly
            // added ones, stay where they are until the trail is long enough.
            if (bodyIndex >= FollowBodies.Count) {
                if (i != 0) {
                    paths.RemoveRange(0, i);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 更新移动
    /// </summary>
    private void UpdateMove() {
        if (isDead) {
            return;
        }

        // Touch is read on Android and the mouse everywhere else; the X is a world-space drag
        // distance used directly as sideways movement.
        Vector3 direction = Application.platform == RuntimePlatform.Android ? UpdateTouchPosition() : UpdateMousePosition();
        Vector3 movement = new Vector3(direction.x, speed * Time.fixedDeltaTime);

        // Keeps the head half a width inside each edge: edges at -2.8 and 2.8 with width 0.4 allow
        // X from -2.6 to 2.6.
        float clampFinalX = Mathf.Clamp(transform.position.x + movement.x, worldPositionLeftX + size.x / 2, worldPositionRightX - size.x / 2);
        rigidbody2D.MovePosition(new Vector2(clampFinalX, transform.position.y + movement.y));

        positionY = transform.position.y > positionY ? transform.position.y : positionY;
        paths.Add(transform.position);
        if (paths.Count >= maxPathsCount) {
            paths.RemoveAt(0);
        }
    }

    /// <summary>
    /// 更新鼠标控制
    /// </summary>
    private Vector3 UpdateMousePosition() {
        // Forgetting the last sample while the button is up stops the first held step from jumping
        // from where the last drag ended, even when the press fell in a frame with no physics step.
        if (!Input.GetMouseButton(0)) {
            lastMousePosition = Vector3.zero;
        }

        Vector3 direction = Vector3.zero;

        if (Input.GetMouseButton(0)) {
            Vector3 currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (lastMousePosition != Vector3.zero) {
                direction = currentMousePosition - lastMousePosition;
            }

            lastMousePosition = currentMousePosition;
        }

        return direction;
    }

    /// <summary>
    /// 更新触摸控制
    /// </summary>
    private Vector3 UpdateTouchPosition() {
        if (Input.touchCount <= 0) {
            return Vector3.zero;
        }

        var touch = Input.GetTouch(0);

        if (touch.phase == TouchPhase.Began) {
            lastTouchPosition = touch.position;
        }

        // Maps the start point and the point offset by deltaPosition to world space, so the result
        // reflects this frame's deltaPosition rather than the distance since the touch began.
        if (touch.phase == TouchPhase.Moved) {
            Vector3 startWorldPosition = Camera.main.ScreenToWorldPoint(lastTouchPosition);
            Vector3 movedWorldPosition = Camera.main.ScreenToWorldPoint(lastTouchPosition + touch.deltaPosition);

            return movedWorldPosition - startWorldPosition;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// 更新摄像机位置
    /// </summary>
    private void UpdateCameraPosition() {
        if (positionY < 0) {
            return;
        }
        // Eases toward one unit above the highest point while keeping camera X and Z; the fraction
        // per step is fixedDeltaTime × speed, so the camera catches up faster while dashing.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(Camera.main.transform.position.x, positionY + 1, Camera.main.transform.position.z), Time.fixedDeltaTime * speed);
    }

    /// <summary>
    /// 初始化蛇的身体
    /// </summary>
    private void InitSnakeBodies() {
        // Mathf.Max asks for at least one segment because FollowBodies[0] is used next; that
        // segment acts as the head and is left out of BodyCount.
        int initCount = Mathf.Max(InitBodyCount, 1);
        AddBody(initCount);

        FollowBodies[0].EnableCollision(true);
    }

    /// <summary>
    /// 更新Lerp速度
    /// </summary>
    private void UpdateLerpSpeed() {
        if (!isLerpingSpeed) {
            return;
        }

        // Progress grows by fixedDeltaTime × DashSpeed, so any speed change takes about
        // 1/DashSpeed seconds: DashSpeed 6 with a 0.02 s step gives 0.12 per step, done after 9
        // steps.
        lerpSpeedTimer += Time.fixedDeltaTime * DashSpeed;
        speed = Mathf.Lerp(lerpFromSpeed, lerpToSpeed, lerpSpeedTimer);

        if (lerpSpeedTimer >= 1) {
            isLerpingSpeed = false;
            lerpSpeedTimer = 0f;
        }
    }

    /// <summary>
    /// 更新蛇的身体数量显示
    /// </summary>
    private void UpdateSnakeCount() {
        // The text is only reassigned when the shown count changes.
        if (snakeCountText == null || snakeCountText.text == (FollowBodies.Count - 1) + string.Empty) {
            return;
        }
        snakeCountText.text = (FollowBodies.Count - 1) + string.Empty;
    }

    /// <summary>
    /// 蛇身体碎裂
    /// </summary>
    private void OnSnakeBodyBroken(SnakeBody body) {
        if (SnakeBodyBreakParticlePrefab != null) {
            Instantiate(SnakeBodyBreakParticlePrefab, body.transform.position, Quaternion.identity);
        }

        FollowBodies.Remove(body);

        if (FollowBodies.Count > 0) {
            // The head jumps to the new leader, which alone gets collision, as InitSnakeBodies
            // arranges at start.
            ResetSnakeHeadPosition();
            FollowBodies[0].EnableCollision(true);

            UpdateSnakeCount();
        } else {
            isDead = true;
            if (snakeCountText != null) {
                snakeCountText.gameObject.SetActive(false);
            }

            if (OnSnakeDead != null) {
                OnSnakeDead();
            }
        }
    }

    /// <summary>
    /// 身体碎裂后重置蛇头位置
    /// </summary>
    private void ResetSnakeHeadPosition() {
        if (FollowBodies.Count <= 0) {
            return;
        }

        Vector3 bodyPosition = FollowBodies[0].transform.position;
        // The snake climbs, so points at or above the new leader lie ahead of it; dropping them
        // restarts the trail at the leader.
        paths.RemoveAll(x => x.y >= bodyPosition.y);
        paths.Add(bodyPosition);
        transform.position = bodyPosition;
    }

    /// <summary>
    /// 添加身体
    /// </summary>
    public void AddBody(int count) {
        if (count <= 0) {
            return;
        }

        if (SnakeBodyPrefab == null) {
            return;
        }

        for (int i = 0; i < count; i++) {
            // Spawns on the current tail, or on the head if there are no segments yet.
            Vector3 lastPosition = FollowBodies.Count <= 0 ? transform.position : FollowBodies[FollowBodies.Count - 1].transform.position;

            SnakeBody newBody = Instantiate(SnakeBodyPrefab, lastPosition, Quaternion.identity);
            if (newBody != null) {
                FollowBodies.Add(newBody);
                newBody.Snake = this;
                newBody.SetColor(isDash ? BodyDashColor : BodyNormalColor);
                // This subscription is how a segment's Break reaches OnSnakeBodyBroken.
                newBody.OnSnakeBodyBroken += OnSnakeBodyBroken;
            }
        }

        UpdateSnakeCount();
    }

    /// <summary>
    /// 冲刺
    /// </summary>
    public void Dash() {
        lerpFromSpeed = speed;
        lerpToSpeed = DashSpeed;
        lerpSpeedTimer = 0f;
        isLerpingSpeed = true;

        isDash = true;

        foreach (var body in FollowBodies) {
            body.SetColor(BodyDashColor);
        }

        // Restarting means repeated dashes last until DashTime after the latest one.
        if (finishDashCoroutine != null) {
            StopCoroutine(finishDashCoroutine);
        }
        finishDashCoroutine = StartCoroutine(FinishDash());
    }

    /// <summary>
    /// 冲刺结束
    /// </summary>
    public IEnumerator FinishDash() {
        yield return new WaitForSeconds(DashTime);

        lerpFromSpeed = speed;
        lerpToSpeed = NormalSpeed;
        isLerpingSpeed = true;

        isDash = false;

        foreach (var body in FollowBodies) {
            body.SetColor(BodyNormalColor);
        }
    }
}
