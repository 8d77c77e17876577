using UnityEngine;

namespace Assets.Scripts.Font
{
    /// <summary>
    /// Draws a text with sprites: one child sprite a character, the character's place in its set of
    /// SFConstants.FontSetsArray naming the sprite of the sheet SFConstants.fsArray gives for that set. A character
    /// in no set is drawn blank.
    /// </summary>
    public class SpriteFont : MonoBehaviour
    {
        public float CharWidth = 0.2f;

        public void SetText(string text)
        {
            for (int i = 0; i < Mathf.Max(text.Length, transform.childCount); i++)
            {
                if (i >= text.Length)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                    continue;
                }
                Transform child = i < transform.childCount ? transform.GetChild(i) : NewChar(i);
                child.gameObject.SetActive(true);
                child.GetComponent<SpriteRenderer>().sprite = CharSprite(text[i]);
            }
        }

        private Transform NewChar(int index)
        {
            GameObject go = new GameObject("Char" + index);
            go.AddComponent<SpriteRenderer>();
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(index * CharWidth, 0, 0);
            go.transform.localScale = Vector3.one;
            return go.transform;
        }

        private static Sprite CharSprite(char c)
        {
            for (int set = 0; set < SFConstants.FontSetsArray.Length && set < SFConstants.fsArray.Length; set++)
            {
                int index = SFConstants.FontSetsArray[set].IndexOf(c);
                if (index >= 0)
                {
                    return new SpriteCollection(SFConstants.fsArray[set]).GetSprite(index.ToString());
                }
            }
            return null;
        }
    }
}
