/*
 * A sharing contract that posts text or an image to Facebook or Twitter, or composes mail whose
 * texture attachment defaults to null.
 */
using UnityEngine;

namespace NativeExtensions.Social
{
    public interface ISocialGate
	{
        void FacebookShare (string title,string message);
        void FacebookShare(string message, Texture2D tex);
		void TwiterShare (string title,string message);
        void TwiterShare(string message, Texture2D tex);
        void SendMail (string caption, string message, string subject, string recipients, Texture2D texture=null);
    }
}
