/*
 * Reveals text on a child SpriteFont one character at a time, adding one every TimeOneChar
 * seconds; setting text restarts the reveal from the start.
 */
#define FREE_PUBLISH
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Font
{
    public class FontSpeakText : MonoBehaviour
    {
        public float TimeOneChar = 0.2f;
        SpriteFont mSpriteFont;
        string mString;
        private int mIndex;

        void Awake()
        {
            mSpriteFont = transform.FindChild(A.f.cy(10032)).GetComponent<SpriteFont>();
        }

        public void ShowEffectText(string text)
        {
            mString = text;
            mSpriteFont.gameObject.SetActive(false);
            mSpriteFont.SetText(text);
            mSpriteFont.gameObject.SetActive(true);
            // Starting at 1 means "abc" shows as "a", "ab", then "abc", with a wait after each
            // step.
            mIndex = 1;
            // Ends any reveal still running so only one coroutine advances mIndex.
            StopAllCoroutines();
            StartCoroutine(ShowText());
        }

        public string text
        {
            get { return mString; }
            set
            {
                ShowEffectText(value);
            }
        }

        IEnumerator ShowText()
        {
			if(mSpriteFont)
			{
	            while(mString.Length >= mIndex)
	            {
	                mSpriteFont.SetText(mString.Substring(0, mIndex));
	                mIndex ++;
	                yield return new WaitForSeconds(TimeOneChar);
	            }
			}
        }
    }
}
