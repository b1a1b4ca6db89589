/*
 * Controls the in-game score label, the continue tip, and a result panel whose image and two texts
 * fade together. ShowResult fills in the texts at once and restarts a fade, which Update advances
 * each frame over ShowResultTime seconds: in from alpha 0 or out from alpha 1. Start hides
 * everything, so the panel stays invisible until ShowResult is called.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/UI/UIScoreAndResult")]
public class UIScoreAndResult : MonoBehaviour {
    public Text Text_Score;
    public Image Image_ResultPanel;
    public Text Text_ResultScore;
    public Text Text_ResultHighScore;
    public Transform ContinueTip;

    public float ShowResultTime = 1f;
    private float lerpResultTimer = 0f;

    private bool isLerpingResult = false;
    private bool isShowResult = false;

    void Start() {
        SetAllAlpha(0f);
        ShowContinueTip(false);
        ShowScore(false);
    }

    void Update() {
        UpdateLerpResult();
    }
    
    /// <summary>
    /// 更新分数
    /// </summary>
    /// <param name="score">分数</param>
    public void UpdateScore(int score) {
        Text_Score.text = score + string.Empty;
    }

    /// <summary>
    /// 显示分数
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowScore(bool isShow = true) {
        Text_Score.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 显示结算
    /// </summary>
    public void ShowResult(bool isShow = true, int score = 0, int highScore = 0) {
        isShowResult = isShow;
        isLerpingResult = true;
        lerpResultTimer = 0f;
        // Sets the starting alpha right away so the fade does not begin from whatever alpha the
        // panel already had.
        SetAllAlpha(isShow ? 0 : 1);

        Text_ResultScore.text = score + string.Empty;
        Text_ResultHighScore.text = "Best " + highScore;
    }

    /// <summary>
    /// 显示继续提示
    /// </summary>
    public void ShowContinueTip(bool isShow = true) {
        ContinueTip.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 设置结算界面Alpha
    /// </summary>
    private void SetAllAlpha(float alpha) {
        // Only alpha changes; each element keeps its own RGB.
        var color = Image_ResultPanel.color;
        Image_ResultPanel.color = new Color(color.r, color.g, color.b, alpha);
        color = Text_ResultScore.color;
        Text_ResultScore.color = new Color(color.r, color.g, color.b, alpha);
        color = Text_ResultHighScore.color;
        Text_ResultHighScore.color = new Color(color.r, color.g, color.b, alpha);
    }

    /// <summary>
    /// 更新Lerp结果
    /// </summary>
    private void UpdateLerpResult() {
        if (!isLerpingResult) {
            return;
        }

        // isShowResult fixes the direction for the whole fade; e.g. with ShowResultTime 1 at 60
        // frames a second, alpha moves by about 0.017 per frame.
        float from = isShowResult ? 0 : 1;
        float to = isShowResult ? 1 : 0;

        lerpResultTimer += Time.deltaTime / ShowResultTime;
        SetAllAlpha(Mathf.Lerp(from, to, lerpResultTimer));

        if (lerpResultTimer >= 1) {
            isLerpingResult = false;
        }
    }
}
