using UnityEngine;

/// <summary>
/// A character's look: six parts (head, hat, glass, bear, shirt, skirt) drawn by the SpriteRenderers under its
/// "Body" child, and the second weapon carried on the back. The skin text holds the six part numbers joined
/// by '_'; the head's none is 0, the other parts' none is -1.
/// </summary>
public class SkinController : MonoBehaviour
{
    public const string NoSkin = "0_-1_-1_-1_-1_-1";

    public int Chead;
    public int Chat = -1;
    public int Cglass = -1;
    public int Cbear = -1;
    public int Cshirt = -1;
    public int Cskirt = -1;

    private Transform mBody;

    void Awake()
    {
        mBody = transform.Find("Body");
    }

    public void SetSkin(string skin)
    {
        string[] parts = (skin ?? string.Empty).Split('_');
        int[] values = { 0, -1, -1, -1, -1, -1 };
        int value;
        if (parts.Length == values.Length && System.Array.TrueForAll(parts, p => int.TryParse(p, out value)))
        {
            values = System.Array.ConvertAll(parts, int.Parse);
        }
        SetHead(values[0]);
        SetHat(values[1]);
        SetGlass(values[2]);
        SetBear(values[3]);
        SetShirt(values[4]);
        SetSkirt(values[5]);
    }

    public string GetSkin()
    {
        return string.Join("_", new[] { Chead, Chat, Cglass, Cbear, Cshirt, Cskirt });
    }

    public void SetHead(int value)
    {
        Chead = value;
        SetPart("Head", value > 0 ? value : -1);
    }

    public void SetHat(int value)
    {
        Chat = value;
        SetPart("Hat", value);
    }

    public void SetGlass(int value)
    {
        Cglass = value;
        SetPart("Glass", value);
    }

    public void SetBear(int value)
    {
        Cbear = value;
        SetPart("Bear", value);
    }

    public void SetShirt(int value)
    {
        Cshirt = value;
        SetPart("Shirt", value);
    }

    public void SetSkirt(int value)
    {
        Cskirt = value;
        SetPart("Skirt", value);
    }

    /// <summary>
    /// The weapon drawn on the back; the bare hand shows none.
    /// </summary>
    public void SetSecondWeapon(int id)
    {
        Renderer("SecondWeapon").sprite = id == BaseHuman.HandWeaponId ? null : GameResource.GetWeaponNohand(id);
    }

    public void SetHeadColor(Color color)
    {
        Renderer("Head").color = color;
    }

    public void SetSortingOrder(int order)
    {
        foreach (SpriteRenderer r in mBody.GetComponentsInChildren<SpriteRenderer>(true))
            r.sortingOrder += order;
    }

    /// <summary>
    /// Takes back an order that SetSortingOrder added.
    /// </summary>
    public void ResetSortOrder(int order)
    {
        SetSortingOrder(-order);
    }

    private void SetPart(string part, int value)
    {
        Renderer(part).sprite = value < 0 ? null : GameResource.CharSpriteCollection.GetSprite(part + "_" + value);
    }

    private SpriteRenderer Renderer(string part)
    {
        return mBody.Find(part).GetComponent<SpriteRenderer>();
    }
}
