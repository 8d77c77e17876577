using System.Globalization;

/// <summary>
/// Numbers from text, as the bot scripts and item data hold them.
/// </summary>
public static class CommandParser
{
    /// <summary>
    /// -1 when the text is not a whole number.
    /// </summary>
    public static int TryParse(this string text)
    {
        int value;
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : -1;
    }

    /// <summary>
    /// 0 when the text is not a number.
    /// </summary>
    public static float TryParseF(this string text)
    {
        float value;
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }
}
