/*
 * Holds the current score and the best score as a lazily created singleton. The best score is
 * loaded from PlayerPrefs on first access and is written back and saved whenever a score exceeds
 * it.
 */
using UnityEngine;

// 玩家数据类
public class PlayerData {
    private static PlayerData instance;
    private const string KEY_HIGHSCORE = "KEY_HIGHSCORE";

    private int _highScore;
    private int _score;

    public PlayerData() {
        Score = 0;
    }

    /// <summary>
    /// 最高分数
    /// </summary>
    public int HighScore {
        get { return _highScore; }
        set {
            PlayerPrefs.SetInt(KEY_HIGHSCORE, value);
            _highScore = value;
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 得分
    /// </summary>
    public int Score {
        get { return _score; }
        set {
            // Negative values are ignored; a value above the best score also updates and
            // immediately saves the best score.
            if (value < 0) {
                return;
            }

            _score = value;
            if (value > HighScore) {
                HighScore = value;
            }
        }
    }

    /// <summary>
    /// 获取单例
    /// </summary>
    public static PlayerData Instance() {
        if (instance == null) {
            instance = new PlayerData();
            instance.Reload();
        }

        return instance;
    }

    /// <summary>
    /// 重载数据
    /// </summary>
    private void Reload() {
        _highScore = PlayerPrefs.GetInt(KEY_HIGHSCORE, 0);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset() {
        // Clears the score directly, bypassing the setter, and rereads the best score from
        // PlayerPrefs.
        _score = 0;
        Reload();
    }
}
