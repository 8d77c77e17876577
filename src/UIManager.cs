/*
 * Drives the in-game HUD and the end-of-round screens. Awake caches GUI children by path and finds
 * the Player on the "HeartBar" object. Each FixedUpdate polls that player's HeartBarUiUpdate
 * flags, redraws only the flagged bullet count, HP bar, time bar and hearts, then resets the
 * flags. The win, lose and endless-score paths slide a title in with iTween, may show ads, and
 * start a coroutine that after five seconds hides the heart GUI, plays the pause animator and
 * shows matching buttons. The win and endless-score paths then also fill a result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets;
using Assets.Scripts.MenuControl;
using Assets.Scripts.Wind.Pattern;

public class UIManager : MonoBehaviour
{
    private Transform youwintext;
    private Transform youlosetext;
    private Transform gamepausedtext;
    private Transform yourscoretext;
    private UILabel BulletText;
    private UILabel TotalKillText;
    private GameObject hpbar;
    private GameObject heartbar;
    private GameObject timebar;
    private GameObject scoreBar;

    private Transform hearthGui;
    private Transform resultGui;
    private Transform endlessGui;
    public FControlManager fcontrol;
    public Animator PauseScreen;
    private Player target;

    public ScoreData ResultScore;

    public Transform GUI;

    public bool IsShowAd;
    private UISprite hpSpriteRenderer;
    private int lastHeart;
    public Color colorgreen;
    public Color colorred;

    /// <summary>
    /// Hidden titles sit left of the screen (x -600) or above it (y 340), and shown titles sit at x
    /// 0, y 140, so a title slides between these local positions.
    /// </summary>
    private Vector3 hideTitleHozPos = new Vector3(-600, 140, 0);
    private Vector3 hideTitleVerPos = new Vector3(0, 340, 0);
    private Vector3 showTitleHozPos = new Vector3(0, 140, 0);

    /// <summary>
    /// Requires GUI to be assigned and a scene object named "HeartBar" carrying a Player. Every
    /// lookup is by child path, so if a path is missing, the following .gameObject or GetComponent
    /// access throws.
    /// </summary>
    void Awake()
    {
        target = GameObject.Find("HeartBar").GetComponent<Player>();
        ResultScore = new ScoreData();

        hearthGui = GUI.FindChild("HearthGUI");

        resultGui = GUI.FindChild("ResultGUI");

        endlessGui = GUI.FindChild("TotalKillPanel");

        hpbar = GUI.FindChild("HeartBar/GUIBar/HpBartPic").gameObject;


        heartbar = GUI.FindChild("InLifePic/HeartDisplay").gameObject;
        timebar = GUI.FindChild("InLifePic/TimeCountDisplay").gameObject;
        scoreBar = GUI.FindChild("InLifePic/ScoreDisplay").gameObject;

        hpSpriteRenderer = hpbar.GetComponent<UISprite>();

        BulletText = GUI.FindChild("InLifePic/InGun/GunLabel").GetComponent<UILabel>();

        TotalKillText = GUI.FindChild("TotalKillPanel/TotalKillLabel").GetComponent<UILabel>();

        youwintext = GUI.FindChild("WinTitle");
        youlosetext = GUI.FindChild("GameOverLabel");
        gamepausedtext = GUI.FindChild("GamePausedLabel");
        yourscoretext = GUI.FindChild("EndlessResultLabel");

    }

    /// <summary>
    /// Skips weapons without WeaponInfo, because their bullet quantity cannot be read.
    /// </summary>
    public void UpdateBullet(Weapon weapon)
    {
        if (weapon.WeaponInfo != null)
        {
            UpdateBullet(weapon.cBullet, weapon.WeaponInfo.BulletQuantity, weapon.cBulletStack);
        }
    }

    /// <summary>
    /// Shows the current bullets and the stack as "current-stack", so 7 and 21 give "7-21".
    /// </summary>
    public void UpdateBullet(int cbullet, int maxquantity, int cbulletStack)
    {
        BulletText.text = string.Format("{0}-{1}", cbullet, cbulletStack);
    }

    public void UpdateTotalKill()
    {
        TotalKillText.text = GameManager.totalKilledEnemy.ToString();
    }

    /// <summary>
    /// Hearts are objects named heart1 to heart5, and lastHeart (initially 0) records how many are
    /// shown, so only the hearts that changed get animated. A negative index returns early and
    /// leaves lastHeart as it was. An index above 5 is clamped to 5.
    /// </summary>
    public void ShowHeart(int index)
    {

        if (index < 0)
        {
            return;
        }

        if (index > 5)
        {
            index = 5;
        }

        // Growing or equal case. Hearts from lastHeart+1 up to index play InAni, and those above
        // index snap to "normal". For example, lastHeart 2 and index 4 animate heart3 and heart4
        // in and set heart5 to normal.
        if (index >= lastHeart)
        {

            for (int i = lastHeart + 1; i <= 5; i++)
            {
                if (i <= index)
                {
                    Transform heart = heartbar.transform.FindChild("heart" + i);
                    if (heart)
                    {
                        // Animators are driven only while the heart bar's parent is active. Hearts
                        // skipped here are still counted in lastHeart.
                        if (heartbar.transform.parent.gameObject.activeSelf)
                        {
                            heart.GetComponent<Animator>().SetTrigger("InAni");
                        }
                    }
                }
                else
                {
                    Transform heart = heartbar.transform.FindChild("heart" + i);
                    if (heart)
                    {
                        if (heartbar.transform.parent.gameObject.activeSelf)
                        {
                            heart.GetComponent<Animator>().Play("normal");
                        }
                    }

                }
            }
        }
        else
        {
            // Shrinking case, counting down. lastHeart 4 and index 1 play OutAni on heart4, heart3
            // and heart2.
            for (int i = lastHeart; i > index; i--)
            {
                Transform heart = heartbar.transform.FindChild("heart" + i);
                if (heart != null)
                {
                    heart.GetComponent<Animator>().SetTrigger("OutAni");
                }
            }
        }

        lastHeart = index;

    }

    /// <summary>
    /// Clamps index to 1 through 5, so heart1 is never removed and lastHeart never drops below 1.
    /// lastHeart 4 and index 2 animate heart3 and heart4 out. If index is at or above lastHeart,
    /// nothing animates, but lastHeart still becomes index.
    /// </summary>
    public void RemoveHeart(int index)
    {
        if (index > 5)
        {
            index = 5;
        }

        if (index < 1)
        {
            index = 1;
        }

        for (int i = index; i < lastHeart; i++)
        {
            Transform heart = heartbar.transform.FindChild("heart" + (i + 1));
            if (heart != null)
            {
                heart.transform.GetComponent<Animator>().SetTrigger("OutAni");
            }
        }

        lastHeart = index;
    }



    /// <summary>
    /// hp is clamped to 0 through maxhp, and a maxhp of zero or less becomes 1 so the division is
    /// defined. Because hp is clamped first, maxhp 0 yields percent 0. For example, hp 30 and maxhp
    /// 100 give 0.3, which turns the bar red at x scale 0.9. The bar is green only above one half,
    /// so exactly 0.5 is red, and a full bar has x scale 3.
    /// </summary>
    public void ShowPercentHp(float hp, float maxhp)
    {
        if (hp > maxhp)
        {
            hp = maxhp;

        }

        if (hp < 0)
        {
            hp = 0;

        }

        if (maxhp <= 0)
        {
            maxhp = 1;
        }


        float percent = hp / maxhp;
        hpSpriteRenderer.color = percent > 0.5f ? colorgreen : colorred;
        hpbar.transform.localScale = new Vector3(percent * 3, 1, 1);


    }

    /// <summary>
    /// Clamps percent to 0 through 1 and uses it directly as the bar's x scale.
    /// </summary>
    public void ShowPercentTime(float percent)
    {

        if (percent > 1)
        {
            percent = 1;
        }

        if (percent < 0)
        {
            percent = 0;
        }

        if (timebar != null)
        {
            timebar.transform.localScale = new Vector3(percent, 1, 1);
        }

    }


    /// <summary>
    /// Does nothing unless the player has a flags object and its general UI flag is raised, so an
    /// unchanged HUD costs one check per physics step.
    /// </summary>
    void FixedUpdate()
    {
        if (target.UiUpdate == null || target.UiUpdate == null)
        {
            return;

        }

        if (target.UiUpdate.IsUpdateUi)
        {

            UpdateUi();

        }

    }

    /// <summary>
    /// Each part is redrawn only if its own flag is raised. Reset then clears every flag, including
    /// the bullet flag when there is no gun to draw.
    /// </summary>
    void UpdateUi()
    {

        if (target.UiUpdate.IsBulletUpdate)
        {

            if (target.GunClass != null)
            {
                UpdateBullet(target.GunClass);
            }


        }

        if (target.UiUpdate.IsHpUpdate)
        {


            ShowPercentHp(target.HP, target.MaxHp);


        }

        if (target.UiUpdate.IsTimeUpdate)
        {


            ShowPercentTime(target.PowerPercent);


        }

        if (target.UiUpdate.IsHeartUpdate)
        {


            ShowHeart(target.Life);


        }

        target.UiUpdate.Reset();

    }

    /// <summary>
    /// The win and lose titles jump off-screen at once, while the paused and score titles tween out
    /// over two seconds.
    /// </summary>
    public void HideAllGameButton()
    {

        hearthGui.gameObject.SetActive(false);
        resultGui.gameObject.SetActive(false);
        fcontrol.HideAllButton();

        youwintext.transform.localPosition = hideTitleHozPos;
        youlosetext.transform.localPosition = hideTitleHozPos;

        iTween.MoveToLocal(gamepausedtext.gameObject, hideTitleVerPos, 2);
        iTween.MoveToLocal(yourscoretext.gameObject, hideTitleHozPos, 2);

    }

    /// <summary>
    /// UpdateAll makes the next FixedUpdate redraw every HUD part.
    /// </summary>
    public void ShowAllGameButton()
    {
        hearthGui.gameObject.SetActive(true);
        fcontrol.ShowGameButton();
        if (target != null)
        {
            target.UiUpdate.UpdateAll();
        }
    }

    /// <summary>
    /// The opposite trigger is reset first, because Animator triggers stay set until consumed, and
    /// a leftover OutAni could otherwise fire after InAni.
    /// </summary>
    public void ShowPauseScreen()
    {
        PauseScreen.ResetTrigger("OutAni");
        PauseScreen.SetTrigger("InAni");
    }

    public void HidePauseScreen()
    {
        PauseScreen.ResetTrigger("InAni");
        PauseScreen.SetTrigger("OutAni");
    }

    /// <summary>
    /// Pause view: hides the HUD, shows resume buttons, slides the paused title in and, with ads
    /// enabled, shows a bottom banner.
    /// </summary>
    public void ShowResumeGameScreen()
    {
        hearthGui.gameObject.SetActive(false);
        ShowPauseScreen();
        fcontrol.ShowResumeGameButton();
        iTween.MoveToLocal(gamepausedtext.gameObject, showTitleHozPos, 2);

        if (IsShowAd)
        {
            MonoBehaviourSingleton<UAdMono>.Instance.ShowBanner(GoogleMobileAds.Api.AdPosition.Bottom);
        }


    }

    /// <summary>
    /// Undoes every end or pause screen. The result panel's TopicImage gets OutAni only while that
    /// panel is still active, and the same call then deactivates the panel. UpdateAll forces a full
    /// HUD redraw on return.
    /// </summary>
    public void HideResumeGameScreen()
    {
        youwintext.transform.localPosition = hideTitleHozPos;
        youlosetext.transform.localPosition = hideTitleHozPos;

        iTween.MoveToLocal(gamepausedtext.gameObject, hideTitleVerPos, 2);
        iTween.MoveToLocal(yourscoretext.gameObject, hideTitleHozPos, 2);


        hearthGui.gameObject.SetActive(true);
        if (resultGui.gameObject.activeSelf)
        {
            resultGui.transform.FindChild("TopicImage").GetComponent<Animator>().SetTrigger("OutAni");
        }
        HidePauseScreen();
        resultGui.gameObject.SetActive(false);
        endlessGui.gameObject.SetActive(false);

        fcontrol.ShowGameButton();
        if (target != null)
        {
            target.UiUpdate.UpdateAll();
        }
        if (IsShowAd)
        {
            MonoBehaviourSingleton<UAdMono>.Instance.HideBanner();
        }
    }

    /// <summary>
    /// Waits five seconds after the win title so it stays visible before the result panel replaces
    /// the HUD.
    /// </summary>
    IEnumerator ShowNextScreen()
    {
        yield return new WaitForSeconds(5f);
        hearthGui.gameObject.SetActive(false);
        ShowPauseScreen();
        fcontrol.ShowNextGameButton();
        ShowResultPanel();
    }

    /// <summary>
    /// Total bonus is TimePoint+LifePoint, and the summary adds ShootPoint. For example, 200, 300
    /// and 500 show a bonus of 500 and a summary of 1000. NumStar 1 to 3 lights that many stars;
    /// any other value, including above 3, lights none.
    /// </summary>
    void ShowResultPanel()
    {
        if (ResultScore == null)
        {
            return;
        }

        resultGui.gameObject.SetActive(true);
        resultGui.transform.FindChild("TimeLabel").GetComponent<UILabel>().text = ResultScore.Time;
        resultGui.transform.FindChild("LifeLabel").GetComponent<UILabel>().text = ResultScore.PlayerLife.ToString();
        resultGui.transform.FindChild("AccuracyLabel").GetComponent<UILabel>().text = ResultScore.ShootAccuracy;
        resultGui.transform.FindChild("ShootPointLabel").GetComponent<UILabel>().text = ResultScore.ShootPoint.ToString();
        resultGui.transform.FindChild("TimeBonusLabel").GetComponent<UILabel>().text = ResultScore.TimePoint.ToString();
        resultGui.transform.FindChild("TotalBonusLabel").GetComponent<UILabel>().text = (ResultScore.TimePoint + ResultScore.LifePoint).ToString();
        resultGui.transform.FindChild("SummaryLabel").GetComponent<UILabel>().text = (ResultScore.TimePoint + ResultScore.ShootPoint + ResultScore.LifePoint).ToString();
        resultGui.transform.FindChild("SummaryGoldLabel").GetComponent<UILabel>().text = ResultScore.GoldGet.ToString();
        if (ResultScore.NumStar == 3)
        {
            resultGui.transform.FindChild("Star1").gameObject.SetActive(true);
            resultGui.transform.FindChild("Star2").gameObject.SetActive(true);
            resultGui.transform.FindChild("Star3").gameObject.SetActive(true);
        }
        else if (ResultScore.NumStar == 2)
        {
            resultGui.transform.FindChild("Star1").gameObject.SetActive(true);
            resultGui.transform.FindChild("Star2").gameObject.SetActive(true);
            resultGui.transform.FindChild("Star3").gameObject.SetActive(false);
        }
        else if (ResultScore.NumStar == 1)
        {
            resultGui.transform.FindChild("Star1").gameObject.SetActive(true);
            resultGui.transform.FindChild("Star2").gameObject.SetActive(false);
            resultGui.transform.FindChild("Star3").gameObject.SetActive(false);
        }
        else
        {
            resultGui.transform.FindChild("Star1").gameObject.SetActive(false);
            resultGui.transform.FindChild("Star2").gameObject.SetActive(false);
            resultGui.transform.FindChild("Star3").gameObject.SetActive(false);
        }

        StartCoroutine(runStarAnimation());
    }

    /// <summary>
    /// Delays the TopicImage entrance by 1.5 seconds after the result panel is filled.
    /// </summary>
    IEnumerator runStarAnimation()
    {
        yield return new WaitForSeconds(1.5f);
        resultGui.transform.FindChild("TopicImage").GetComponent<Animator>().SetTrigger("InAni");
    }
    /// <summary>
    /// Same five-second delay as the win path, but it shows resume buttons and no result panel.
    /// </summary>
    IEnumerator ShowRetryScreen()
    {
        yield return new WaitForSeconds(5f);
        hearthGui.gameObject.SetActive(false);
        ShowPauseScreen();
        fcontrol.ShowResumeGameButton();
    }

    /// <summary>
    /// Assigning Transform.parent keeps the child's world position rather than its local one.
    /// </summary>
    public void AddChildrenUI(GameObject childobj)
    {
        childobj.transform.parent = GUI;
    }

    /// <summary>
    /// With ads enabled, Random.Range(0, 2) on ints returns 0 or 1. Half the time the banner is
    /// refreshed and a full ad shown; otherwise a bottom banner appears.
    /// </summary>
    public void ShowYouWin()
    {
        if (IsShowAd)
        {
            if (UnityEngine.Random.Range(0, 2) < 1)
            {
                MonoBehaviourSingleton<UAdMono>.Instance.RefreshBanner();
                MonoBehaviourSingleton<UAdMono>.Instance.ShowFullAd();
            }
            else
            {
                MonoBehaviourSingleton<UAdMono>.Instance.ShowBanner(GoogleMobileAds.Api.AdPosition.Bottom);
            }
        }

        if (youwintext != null)
        {
            iTween.MoveToLocal(youwintext.gameObject, showTitleHozPos, 0.5f);
        }
        StartCoroutine(ShowNextScreen());
    }

    /// <summary>
    /// With ads enabled, every loss shows a full ad before the title slides in and the retry
    /// coroutine starts.
    /// </summary>
    public void ShowYouLose()
    {
        if (IsShowAd)
        {
            MonoBehaviourSingleton<UAdMono>.Instance.ShowFullAd();
        }

        if (youlosetext != null)
        {
            iTween.MoveToLocal(youlosetext.gameObject, showTitleHozPos, 0.5f);
        }

        StartCoroutine(ShowRetryScreen());
    }

    public void ShowYourScore()
    {
        if (IsShowAd)
        {


            DontDestroyOnLoadSingleton<UAdMono>.Instance.ShowFullAd();

        }

        if (yourscoretext != null)
        {
            iTween.MoveToLocal(yourscoretext.gameObject, showTitleHozPos, 0.5f);
        }

        StartCoroutine(ShowScoreScreen());
    }

    /// <summary>
    /// Endless-mode version of the five-second delay, ending in the kill-count panel.
    /// </summary>
    IEnumerator ShowScoreScreen()
    {
        yield return new WaitForSeconds(5f);
        hearthGui.gameObject.SetActive(false);
        ShowPauseScreen();
        fcontrol.ShowResumeGameButton();
        ShowScorePanel();
    }

    /// <summary>
    /// The "new" label shows only when the kill count equals the stored best score. Otherwise, the
    /// record label shows "Record  " followed by the best score.
    /// </summary>
    void ShowScorePanel()
    {
        if (ResultScore == null)
        {
            return;
        }

        endlessGui.gameObject.SetActive(true);

        endlessGui.FindChild("CurrentTotalKillLabel").GetComponent<UILabel>().text = GameManager.totalKilledEnemy.ToString();

        if (GameManager.totalKilledEnemy == PlayerData.current.TotalKillBestScore)
        {

            endlessGui.FindChild("NewScoreLabel").gameObject.SetActive(true);
            endlessGui.FindChild("HightScoreLabel").gameObject.SetActive(false);

        }
        else
        {

            endlessGui.FindChild("HightScoreLabel").gameObject.SetActive(true);
            endlessGui.FindChild("NewScoreLabel").gameObject.SetActive(false);

            endlessGui.FindChild("HightScoreLabel").GetComponent<UILabel>().text = "Record  " + PlayerData.current.TotalKillBestScore;

        }

    }

    /// <summary>
    /// Shows or hides the in-life score display; nothing else here toggles it.
    /// </summary>
    public void ShowTotalKill()
    {
        scoreBar.SetActive(true);
    }

    public void HideTotalKill()
    {
        scoreBar.SetActive(false);
    }
}
