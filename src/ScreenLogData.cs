/*
 * A log level and one stored on-screen message with its line height in pixels.
 */
using UnityEngine;

enum LogType {
    Debug = 0,
    Warn = 1,
    Error = 2
}

struct ScreenLogData {
    public LogType LogType;
    public int LogSize;
    public object Log;

    public ScreenLogData(LogType logType, object log, int logSize) {
        LogType = logType;
        Log = log;
        LogSize = logSize;
    }
}
