/*
 * Makes a Text pulse by blending its colour back and forth between two colours, with each half of
 * the cycle lasting FlashTime seconds.
 */
using UnityEngine.UI;
using UnityEngine;

[AddComponentMenu("Game/UI/UIFlashText")]
public class UIFlashText : MonoBehaviour {
    private Text text;
    private float timer = 0f;

    private Color fromColor;
    private Color toColor;

    public Color FlashFromColor = Color.white;
    public Color FlashToColor = new Color(1, 1, 1, 0);

    public float FlashTime = 1f;

    void Start() {
        text = this.GetComponent<Text>();
        fromColor = FlashFromColor;
        toColor = FlashToColor;
    }

    void Update() {
        if (text == null || !this.gameObject.activeSelf) {
            return;
        }

        text.color = Color.Lerp(fromColor, toColor, timer);
        // E.g. with FlashTime 1 the text fades toward FlashToColor over one second and back over
        // the next.
        timer += Time.deltaTime / FlashTime;

        if (timer >= 1) {
            // Reverses direction by checking which colour the last pass started from.
            if (fromColor == FlashFromColor) {
                fromColor = FlashToColor;
                toColor = FlashFromColor;
            } else {
                fromColor = FlashFromColor;
                toColor = FlashToColor;
            }
            timer = 0;
        }
    }
}
