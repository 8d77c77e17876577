/*
 * Static helpers that write messages and vector coordinates to the Unity console.
 */
using UnityEngine;

public static class GameDebug
{
    public static void LogError(string message, int type =0)
    {
        Debug.Log(message);
    }

    public static void LogVector(Vector3 vec)
    {
        Debug.Log(string.Format("坐标为{0},{1},{2}",vec.x,vec.y,vec.z));
    }
}
