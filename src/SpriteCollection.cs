using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprites of one folder under Resources, loaded by name when first asked for.
/// </summary>
public class SpriteCollection
{
    private readonly string mPath;
    private readonly Dictionary<string, Sprite> mSprites = new Dictionary<string, Sprite>();

    public SpriteCollection(string path)
    {
        mPath = path;
    }

    public Sprite GetSprite(string name)
    {
        Sprite sprite;
        if (!mSprites.TryGetValue(name, out sprite))
        {
            sprite = Resources.Load<Sprite>(mPath + "/" + name);
            mSprites[name] = sprite;
        }
        return sprite;
    }
}
