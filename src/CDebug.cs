/*
 * Forwards logging and line drawing to UnityEngine.Debug only when Debug.isDebugBuild is true,
 * which holds in development builds and in the editor.
 */
using System;
using UnityEngine;

public static class CDebug 
{
    /// <summary>
    /// Arguments are still evaluated in other builds; only the forwarding is skipped.
    /// </summary>
    public static void Log(object message, UnityEngine.Object context = null)
    {
        if (Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log(message, context);
        }
    }

    public static void LogWarning(object message, UnityEngine.Object context = null)
    {
        if (Debug.isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }
    }

    public static void LogError(object message, UnityEngine.Object context = null)
    {
        if (Debug.isDebugBuild)
        {
            UnityEngine.Debug.LogError(message, context);
        }
    }

    /// <summary>
    /// The default color, new Color(), has every component at zero, so its alpha is zero and the
    /// line is invisible unless the caller passes a color.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0, bool depthTest = false)
    {
        if (Debug.isDebugBuild)
        {
            UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
        }
    }

    /// <summary>
    /// Shares DrawLine's invisible default color; dir sets both the direction and the length of the
    /// ray.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration = 0, bool depthTest = false)
    {
        if (Debug.isDebugBuild)
        {
            UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
        }
    }
}
