/*
 * Keeps a list of messages to draw on screen and forwards them to the Unity console at a matching
 * level. The component registers itself as the static instance in Awake, and the static D, W and E
 * calls ignore messages while no instance exists. Each new message trims the oldest ones until
 * their total line heights fit within the screen height, and OnGUI draws the list newest first
 * from the top.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/Utils/Log")]
public class Log : MonoBehaviour {
    /// <summary>
    /// The last Log to run Awake; all static calls go through it.
    /// </summary>
    private static Log instance;

    private List<ScreenLogData> logs;

    void Awake() {
        instance = this;
        logs = new List<ScreenLogData>();
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// OnGUI方法绘制所有Logs
    /// </summary>
    void OnGUI() {
        if (logs == null || logs.Count <= 0 || !this.isActiveAndEnabled) {
            return;
        }

        int height = 0;
        // Draws newest first, placing each line under the previous one by its own LogSize in
        // pixels.
        for (int i = logs.Count - 1; i >= 0; i--) {
            ScreenLogData log = logs[i];
            if (log.Log == null) {
                continue;
            }

            GUIStyle style = new GUIStyle();
            switch (log.LogType) {
                case LogType.Debug: {
                        style.normal.textColor = Color.white;
                    }
                    break;
                case LogType.Warn: {
                        style.normal.textColor = Color.cyan;
                    }
                    break;
                case LogType.Error: {
                        style.normal.textColor = Color.red;
                    }
                    break;
            }
            style.fontSize = log.LogSize;
            // ToString runs on every draw, so the line shows the object's current text rather than
            // its text when logged.
            GUI.Label(new Rect(0, height, Screen.width, log.LogSize), log.Log.ToString(), style);
            height += log.LogSize;
        }
    }

    private void AddLog(object log, LogType logType, bool toScreen = true, bool toConsole = true, int logSize = 15) {
        // Messages are dropped while the component is disabled, so none are shown or sent to the
        // console.
        if (log == null || !this.isActiveAndEnabled) {
            return;
        }

        if (toScreen) {
            logs.Add(new ScreenLogData(logType, log, logSize));
            // Removes the oldest entries until the heights fit; e.g. with 15-pixel lines and a
            // 720-pixel screen, at most 48 lines remain.
            while (logs.Count > 0 && getLogsHeight(logs.Count) > Screen.height) {
                logs.RemoveAt(0);
            }
        }

        if (toConsole) {
            switch (logType) {
                case LogType.Debug: {
                        UnityEngine.Debug.Log(log);
                    }
                    break;
                case LogType.Warn: {
                        UnityEngine.Debug.LogWarning(log);
                    }
                    break;
                case LogType.Error: {
                        UnityEngine.Debug.LogError(log);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sums the LogSize of the first count entries, capped at the list length.
    /// </summary>
    private int getLogsHeight(int count) {
        if (count <= 0) {
            return 0;
        }

        int len = Mathf.Min(logs.Count, count);
        int height = 0;

        for (int i = 0; i < len; i++) {
            height += logs[i].LogSize;
        }

        return height;
    }

    public void Debug(object log, bool toScreen = true, bool toConsole = true, int logSize = 15) {
        AddLog(log, LogType.Debug, toScreen, toConsole, logSize);
    }

    public void Warn(object log, bool toScreen = true, bool toConsole = true, int logSize = 15) {
        AddLog(log, LogType.Warn, toScreen, toConsole, logSize);
    }

    public void Error(object log, bool toScreen = true, bool toConsole = true, int logSize = 15) {
        AddLog(log, LogType.Error, toScreen, toConsole, logSize);
    }

    public static void D(object log, bool toScreen = true, bool toConsole = true, int logSize = 15) {
        if (instance == null) {
            return;
        }

        instance.Debug(log, toScreen, toConsole, logSize);
    }

    public static void W(object log, bool toScreen = true, bool toConsole = true, int logSize = 15) {
        if (instance == null) {
            return;
        }

        instance.Warn(log, toScreen, toConsole, logSize);
    }

    public static void E(object log, bool toScreen = true, bool toConsole = true, int logSize = 15) {
        if (instance == null) {
            return;
        }

        instance.Error(log, toScreen, toConsole, logSize);
    }
}
