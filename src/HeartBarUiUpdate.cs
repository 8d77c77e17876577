/// <summary>
/// Tracks which parts of a heart bar HUD need redrawing, as a set of dirty flags. Setting any of
/// the four part flags through its property also raises the general UI flag, which a consumer polls
/// to decide whether to redraw. UpdateAll raises every flag, including the all flag, and Reset
/// clears them once the redraw is done.
/// </summary>
public class HeartBarUiUpdate
{
    private bool isUpdateUi;
    private bool isUpdateAll;
    private bool isBulletUpdate;
    private bool isHeartUpdate;
    private bool isHpUpdate;
    private bool isTimeUpdate; 

    public bool IsBulletUpdate
    {
        get
        {
            return isBulletUpdate;
        }
        // Any assignment raises isUpdateUi, even assigning false, so clearing one part flag still
        // schedules a UI pass.
        set
        {
            isBulletUpdate = value;
            isUpdateUi = true;
        }
    }

    public bool IsHeartUpdate
    {
        get
        {
            return isHeartUpdate;
        }
        set
        {
            isHeartUpdate = value;
            isUpdateUi = true;
        }
    }

    public bool IsHpUpdate
    {
        get
        {
            return isHpUpdate;
        }
        set
        {
            isHpUpdate = value;
            isUpdateUi = true;
        }

    }

    public bool IsTimeUpdate
    {
        get
        {
            return isTimeUpdate;
        }
        set
        {
            isTimeUpdate = value;
            isUpdateUi = true;
        }

    }

    public bool IsUpdateUi
    {
        get
        {
            return isUpdateUi;
        }
        set
        {
            isUpdateUi = value;
        }

    }

    /// <summary>
    /// There is no setter: only UpdateAll raises this flag and only Reset clears it.
    /// </summary>
    public bool IsUpdateAll
    {
        get
        {
            return isUpdateAll;
        }

    }

    public void UpdateAll()
    {
        isUpdateAll = true;

        isUpdateUi = true;
        isBulletUpdate = true;
        isHeartUpdate = true;
        isHpUpdate = true;
        isTimeUpdate = true;

    }

    /// <summary>
    /// Clears isUpdateUi as well, so call it only after every flagged part has been drawn, or the
    /// pending parts are skipped until some flag is raised again.
    /// </summary>
    public void Reset()
    {
        isUpdateAll = false;

        isUpdateUi = false;
        isBulletUpdate = false;
        isHeartUpdate = false;
        isHpUpdate = false;
        isTimeUpdate = false;

    }
}
