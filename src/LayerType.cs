/// <summary>
/// Sorting layer names.
/// </summary>
public static class LayerType
{
    public const string Weapon = "Weapon";
}
