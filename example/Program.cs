// Does the player's part: loads the scene SnakeAndBlock, steps frames with the input that the
// commands on standard input set, and prints what the screen would show.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

PlayerPrefs.FilePath = "PlayerPrefs.txt";
SceneManager.Register(SnakeAndBlockScene.Name, SnakeAndBlockScene.Build);
SceneManager.LoadScene(SnakeAndBlockScene.Name);
Engine.Step();

string line;
while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        Run(words);
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
    {
        Console.WriteLine("can't read: " + line);
    }
    Console.WriteLine("frame " + Time.frameCount);
}
Console.WriteLine(Application.QuitRequested ? "quit" : "end of input");

static void Run(string[] words)
{
    float X(int i) => float.Parse(words[i]);
    switch (words[0])
    {
        case "frames":
            for (int i = int.Parse(words[1]); i > 0 && !Application.QuitRequested; i--) Engine.Step();
            break;
        case "press":
            Input.MouseHeld = true;
            Input.mousePosition = new Vector3(X(1), X(2));
            break;
        case "move":
            Input.mousePosition = new Vector3(X(1), X(2));
            break;
        case "release":
            Input.MouseHeld = false;
            break;
        case "android":
            Application.platform = RuntimePlatform.Android;
            break;
        case "touch":
            Input.Touches.Clear();
            Input.Touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(X(1), X(2)) });
            break;
        case "drag":
            var delta = new Vector2(X(1), X(2));
            Input.Touches[0] = new Touch { phase = TouchPhase.Moved, position = Input.Touches[0].position + delta, deltaPosition = delta };
            break;
        case "lift":
            Input.Touches[0] = new Touch { phase = TouchPhase.Ended, position = Input.Touches[0].position };
            break;
        case "escape":
            Input.Keys.Add(KeyCode.Escape);
            break;
        case "seed":
            UnityEngine.Random.InitState(int.Parse(words[1]));
            break;
        case "show":
            Show();
            break;
        default:
            throw new FormatException();
    }
}

// The camera, then each active object that shows something, then the labels of the last frame.
static void Show()
{
    Console.WriteLine($"camera {Camera.main.transform.position.x:0.##} {Camera.main.transform.position.y:0.##}");
    foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy))
    {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        Graphic graphic = gameObject.GetComponent<Graphic>();
        ParticleSystem particles = gameObject.GetComponent<ParticleSystem>();
        TextMesh mesh = gameObject.GetComponent<TextMesh>();
        Color? color = sprite != null && sprite.enabled ? sprite.color : graphic != null ? graphic.color : particles != null ? particles.startColor : null;
        if (color == null && mesh == null) continue;
        Vector3 position = gameObject.transform.position;
        string text = graphic is Text uiText ? uiText.text : mesh != null ? mesh.text : null;
        string alpha = color?.a < 1 ? $" alpha {color?.a:0.##}" : string.Empty;
        Console.WriteLine($"{gameObject.name} {position.x:0.##} {position.y:0.##}{(string.IsNullOrEmpty(text) ? string.Empty : " \"" + text + "\"")}{alpha}");
    }
    foreach ((string text, Color color) in GUI.Labels) Console.WriteLine($"label \"{text}\"");
}
