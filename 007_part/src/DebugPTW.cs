/*
 * Mirrors the call shapes of Unity's Debug logging, drawing and assertion methods in one static
 * class. Every method body is empty except the two that take an exception, which build one text
 * and pass it to the empty string overload, so no call here prints, draws or breaks. The only
 * state is the public flag, which no method here reads.
 */
using System;
using UnityEngine;

public static class DebugPTW
{
    public static bool isDebugBuild = false;
    /// <summary>
    /// The text is the message, a space, the exception's message, a newline and the stack trace. A
    /// null message becomes an empty string, so the text then starts with a space. A null e throws
    /// NullReferenceException. The string argument binds to the LogError(string) overload, whose
    /// body is empty.
    /// </summary>
    public static void LogError(object message, Exception e) { LogError((message != null ? message.ToString() : null) + " " + e.Message + Environment.NewLine + e.StackTrace); }
    public static void LogError(object message){}
    public static void LogError(object message, UnityEngine.Object context){}
    public static void LogError(string Mensaje){}
    public static void Log(UnityEngine.Object Mensaje){}
    public static void Log(object Mensaje){}
    public static void Break(){}
    public static void LogWarning(string message){}
    public static void Log(string message){}
    public static void Log(string message, UnityEngine.Object context){}
    public static void LogException(Exception exception){}
    public static void LogWarning(object message, UnityEngine.Object context){}
    public static void DrawLine(Vector3 start, Vector3 end, Color color){}
    public static void DrawRay(Vector3 origin, Vector3 direction, Color color, int duracion){}
    public static void DrawRay(Vector3 origin, Vector3 direction, Color color){}
    public static void Log(object message, UnityEngine.Object context){}
    public static void Assert(bool condicion){}
    public static void Assert(bool condicion, string mensaje){}
    public static void LogWarningFormat(string format, params object[] args){}
    public static void LogFormat(string mensaje, params object[] args){}
    public static void LogErrorFormat(string format, params object[] args){}
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest){}
    /// <summary>
    /// A call with only three arguments binds to the DrawRay(Vector3, Vector3, Color) overload
    /// instead of this one, because C# prefers the candidate that needs no default values filled
    /// in.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0.0f, bool depthTest = true){}
    public static void DrawLine(Vector3 vector31, Vector3 vector32){}
    public static void ClearDeveloperConsole(){}
    public static void LogException(Exception exception, UnityEngine.Object context){}
    /// <summary>
    /// Lower-case twin of LogError(object, Exception). It builds the same text and also ends in the
    /// empty LogError(string) overload.
    /// </summary>
    public static void logError(object message, Exception e) { LogError((message != null ? message.ToString() : null) + " " + e.Message + Environment.NewLine + e.StackTrace); } 
    public static void logError(string v){}
}
