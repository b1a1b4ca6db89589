/// <summary>
/// 游戏状态
/// </summary>
public enum GameState {
    /// <summary>
    /// Snake's FixedUpdate does nothing unless the state is Playing.
    /// </summary>
    WaitingStart, // 等待开始
    Playing, // 正在游戏
    Result // 结算
}
