/*
 * Passes share and mail requests to one Java class. Each call's arguments are joined into a single
 * string with AN_ProxyPool's splitter, and the call is logged first.
 */
using NativeExtensions.Social;
using UnityEngine;

/// <summary>
/// Sharing through the native side of the game: each call goes to the Java class through AN_ProxyPool.
/// </summary>
public class NativePlugin : ISocialGate
{
    public const string JavaClass = "com.game.nativeplugin.SocialGate";

    public void FacebookShare(string title, string message)
    {
        Call("FacebookShare", title, message);
    }

    public void FacebookShare(string message, Texture2D tex)
    {
        Call("FacebookShareImage", message);
    }

    public void TwiterShare(string title, string message)
    {
        Call("TwitterShare", title, message);
    }

    public void TwiterShare(string message, Texture2D tex)
    {
        Call("TwitterShareImage", message);
    }

    public void SendMail(string caption, string message, string subject, string recipients, Texture2D texture = null)
    {
        Call("SendMail", caption, message, subject, recipients);
    }

    /// <summary>
    /// Every public method goes through here, naming the Java method and passing its arguments as
    /// one joined string.
    /// </summary>
    private static void Call(string method, params object[] args)
    {
        Debug.Log("NativePlugin." + method + " " + string.Join(AN_ProxyPool.DATA_SPLITTER, args));
        // The log line is written before the call, so the request shows in the log even if the
        // native call fails.
        AN_ProxyPool.CallStatic(JavaClass, method, string.Join(AN_ProxyPool.DATA_SPLITTER, args));
    }
}
