/*
 * Hides the start tip when play begins and shows the best score as "Best N".
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/UI/UITitle")]
public class UITitle : MonoBehaviour {
    public Text Text_BestScore;
    public Transform StartTip;

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame() {
        StartTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置最高分
    /// </summary>
    public void SetHighScore(int score) {
        Text_BestScore.text = "Best " + score;
    }
}
