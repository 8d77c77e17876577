/// <summary>
/// Result of a finished map, as GameManager.CalStar computes it.
/// </summary>
public class ScoreData
{
    public int GoldGet;
    public int ShootPoint;
    public int LifePoint;
    public int TimePoint;
    public string ShootAccuracy;
    public int PlayerLife;
    public string Time;
    public int NumStar;
}
