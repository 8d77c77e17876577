/*
 * Exercises single components outside a full match, mostly by building bare GameObjects, adding
 * one component and stepping the engine with Engine.Frame or Engine.Run. The test then reads back
 * positions, colours, GUI text or pool state. A few tests play map 0 first because the component
 * needs the player and camera. The shop test builds by hand the named object tree that ShopMenuWp8
 * looks things up in.
 */
using System.Linq;
using Assets.Scripts.Font;
using Assets.Scripts.MenuControl;
using EnemyBehaviors;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// Creates a named child under parent, so a test can build the hierarchy that path lookups
    /// expect.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Counts direct children whose own active flag is set, whatever the parent's state. It is used
    /// to count the letters a speech bubble has revealed.
    /// </summary>
    static int ActiveChildren(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).gameObject.activeSelf);
    }

    [Fact]
    public void FpsDisplayShowsTheFrameTime()
    {
        // At 50 fps a frame lasts 1000 / 50 = 20 ms, which is the text the display is expected to
        // print after three seconds of frames.
        Application.targetFrameRate = 50;
        new GameObject("fps").AddComponent<FpsDisplay>();
        Engine.Run(3f);
        Assert.Equal(new[] { "020.0 ms 050 fps" }, GUI.texts);
    }

    [Fact]
    public void AllTextureClassCountsObjectsByType()
    {
        // Totals are taken before anything is added, so the check depends only on this test's
        // additions. Three GameObjects are added, and four Components: one Transform each plus the
        // AllTextureClass.
        int objects = Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length;
        int components = Resources.FindObjectsOfTypeAll(typeof(Component)).Length;
        new GameObject("a");
        new GameObject("b");
        new GameObject("counter").AddComponent<AllTextureClass>();
        Engine.Frame();
        // One frame of GUI drawing must produce seven labels, two of which carry the two totals.
        Assert.Equal(7, GUI.texts.Count);
        Assert.Contains("Total # of GameObjects: " + (objects + 3), GUI.texts);
        Assert.Contains("Total # of Components: " + (components + 4), GUI.texts);
    }

    [Fact]
    public void BaseMovingBouncesOffTheWallAndSettlesOnTheFloor()
    {
        var body = new GameObject("body").AddComponent<BaseMoving>();
        // The body is launched sideways and upward. Over 600 frames its x must stay inside the
        // walls, and its horizontal speed must turn negative at least once, which is the bounce.
        body.MoveXY(45, 20);
        bool reversed = false;
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame();
            reversed |= body.currentspeedX < 0;
            Assert.InRange(body.transform.position.x, -11f, 11f);
        }
        Assert.True(reversed);
        // Once the body rests on the floor, a further second of frames must leave its position
        // exactly unchanged.
        Vector3 rest = body.transform.position;
        Assert.InRange(rest.y, -6f, -5.7f);
        Engine.Run(1f);
        Assert.Equal(rest, body.transform.position);

        var driven = new GameObject("driven").AddComponent<BaseMoving>();
        // After MoveToPoint(3) and one second, the second body must have moved past x = 1.
        driven.MoveToPoint(3);
        Engine.Run(1f);
        Assert.True(driven.transform.position.x > 1f);
    }

    [Fact]
    public void BaseMoving2FallsOntoTheGroundAndStops()
    {
        // The ground is a 4 by 1 box on the Ground layer, and collisionMask holds only that
        // layer's bit. The body dropped from y = 3 therefore lands on this box and on nothing
        // else.
        var ground = new GameObject("ground") { layer = LayerMask.NameToLayer("Ground") };
        ground.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
        var go = new GameObject("body");
        go.transform.position = new Vector3(0, 3, 0);
        go.AddComponent<BoxCollider2D>();
        var body = go.AddComponent<BaseMoving2>();
        body.collisionMask = 1 << LayerMask.NameToLayer("Ground");
        Engine.Run(2f);
        Assert.True(body.IsGround);
        // The ground's top is at y = 0.5, so a resting y of 1.05 puts the body's centre 0.55 above
        // that surface, checked to two decimals.
        Assert.Equal(1.05f, go.transform.position.y, 2);

        // After landing, MoveToPoint(4) must carry the body past x = 2.5 within 0.6 s while it
        // stays above y = 0.
        body.MoveToPoint(4);
        Engine.Run(0.6f);
        Assert.True(go.transform.position.x > 2.5f && go.transform.position.y > 0f);
    }

    [Fact]
    public void PooledEffectGoesBackToThePoolAfterEachUse()
    {
        // An ObjectPool must exist before ObjectPool.current is used. On each round a Blood object
        // is taken, activated, and must switch itself off within two seconds, so the second round
        // reuses the pool.
        new GameObject("pool").AddComponent<ObjectPool>();
        var prefab = Resources.Load<GameObject>("GameResource/Prefab/Blood");
        for (int use = 0; use < 2; use++)
        {
            GameObject blood = ObjectPool.current.GetObject(prefab);
            blood.SetActive(true);
            Engine.Run(2f);
            Assert.False(blood.activeSelf);
        }
    }

    [Fact]
    public void GravityObjectFallsFadesAndIsPooled()
    {
        new GameObject("pool").AddComponent<ObjectPool>();
        var go = new GameObject("shell");
        var sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        sprite.transform.parent = go.transform;
        var shell = go.AddComponent<GravityObject>();
        // The shell may fall no lower than y = -2 and stays between x = -5 and 5. IsDeleteOnGround
        // makes it fade after landing and then go back to the pool.
        shell.BottomY = -2;
        shell.LeftX = -5;
        shell.RightX = 5;
        shell.IsDeleteOnGround = true;
        shell.AddForce(0, 3);
        // Frames are stepped until IsGrounded, capped at 300, so a shell that never lands fails
        // the range check instead of looping forever.
        for (int i = 0; i < 300 && !shell.IsGrounded; i++) Engine.Frame();
        Assert.InRange(go.transform.position.y, -2f, -1.7f);
        Engine.Run(0.2f);
        Assert.True(go.activeSelf);
        // Shortly after landing the shell is still active but partly transparent. Half a second
        // later it is inactive and not started, and its sprite colour is back to opaque white for
        // its next use.
        Assert.True(sprite.color.a < 1f);
        Engine.Run(0.5f);
        Assert.False(go.activeSelf);
        Assert.False(shell.IsStart);
        Assert.Equal(Color.white, sprite.color);
    }

    [Fact]
    public void WheelAimsThePlayerWithClampedAxesAndSpringsBack()
    {
        // Map 0 is played only to provide the camera and the player.
        Play(0);
        var player = Find<Player>("HeartBar");
        var screen = new Vector3(800, 500, 0);
        Vector3 point = Camera.main.ScreenToWorldPoint(screen);
        var wheelObject = new GameObject("wheel");
        // The wheel's centre sits 1.1 left of and 0.4 below the touched world point, inside the
        // 1.3 radius, so the touch lies at offset (1.1, 0.4) from the centre.
        wheelObject.transform.position = new Vector3(point.x - 1.1f, point.y - 0.4f, 0);
        wheelObject.AddComponent<CircleCollider2D>().radius = 1.3f;
        var pointer = new GameObject("pointer");
        pointer.transform.position = wheelObject.transform.position;
        var wheel = wheelObject.AddComponent<WheelController>();
        wheel.PlayerGameObject = player.gameObject;
        wheel.WheelPointer = pointer;
        Engine.Frame();

        Input.Mouse(true, screen);
        Engine.Frame();
        Assert.True(wheel.IsWheel);
        // The horizontal offset of 1.1 is expected to be clamped to 0.92. The aim is then 90 minus
        // atan2(0.4, 0.92), about 90 - 23.5 = 66.5 degrees, while the pointer itself sits on the
        // touched point.
        Assert.Equal(90f - Mathf.Atan2(0.4f, 0.92f) * Mathf.Rad2Deg, player.currentAngle, 2);
        Assert.Equal(point.x, pointer.transform.position.x, 3);
        Assert.Equal(point.y, pointer.transform.position.y, 3);

        // Releasing the touch ends wheel mode, and within 0.2 s the pointer must be back exactly
        // on the wheel's centre.
        Input.Mouse(false, screen);
        Engine.Frame();
        Assert.False(wheel.IsWheel);
        Engine.Run(0.2f);
        Assert.Equal(wheelObject.transform.position, pointer.transform.position);
    }

    [Fact]
    public void SpeakBubbleTypesOneCharacterATime()
    {
        var prefab = Resources.Load<GameObject>("GameResource/MapPrefab/SpeakBubble");
        var bubble = Object.Instantiate(prefab).GetComponent<FontSpeakText>();
        Transform font = bubble.GetComponent<SpriteFont>().transform;
        // Starting half a character's time in keeps every check midway between two reveals. Each
        // step should show one more letter, and all five stay shown after the text is complete.
        bubble.ShowEffectText("Hello");
        Engine.Run(bubble.TimeOneChar / 2);
        for (int shown = 1; shown <= 5; shown++)
        {
            Assert.Equal(shown, ActiveChildren(font));
            Engine.Run(bubble.TimeOneChar);
        }
        Engine.Run(1f);
        Assert.Equal(5, ActiveChildren(font));
    }

    [Fact]
    public void ShopMenuWp8EquipsAndUnequipsABoughtWeapon()
    {
        // Weapon 1 is marked bought before the shop is built, so its use and unuse buttons take
        // effect.
        PlayerData.current = new PlayerData();
        PlayerData.current.Shopdata[1].IsBuy = true;
        var root = new GameObject("root");
        // Token and BillingFailed sit at the root, three levels above the shop object. Each item
        // object is named Item plus its ItemId and holds Buy, UseButton and NoUseButton children.
        Child("Token", root);
        Child("BillingFailed", root);
        GameObject shopObject = Child("shop", Child("b", Child("a", root)));
        foreach (ShopItem item in PlayerData.current.Shopdata)
        {
            GameObject itemObject = Child("Item" + item.ItemId, shopObject);
            foreach (string button in new[] { "Buy", "UseButton", "NoUseButton" })
                Child(button, itemObject).AddComponent<UIButton>();
        }
        var shop = shopObject.AddComponent<ShopMenuWp8>();
        // BillingFailed must already be inactive once ShopMenuWp8 is added, before InitShop runs.
        Assert.False(root.transform.Find("BillingFailed").gameObject.activeSelf);
        shop.InitShop();
        Transform weapon1 = shopObject.transform.Find("ItemWeapon_1");

        // Equipping weapon 1 marks it used, sets BuyDefaultWeapon to 1 and swaps its buttons,
        // while the unbought weapon 0 still offers Buy. Unequipping clears the flag and puts
        // BuyDefaultWeapon back to -1.
        weapon1.Find("UseButton").gameObject.SendMessage("OnClick");
        Assert.True(PlayerData.current.Shopdata[1].IsUsed);
        Assert.Equal(1, PlayerData.current.BuyDefaultWeapon);
        Assert.True(weapon1.Find("NoUseButton").gameObject.activeSelf);
        Assert.False(weapon1.Find("UseButton").gameObject.activeSelf);
        Assert.True(shopObject.transform.Find("ItemWeapon_0/Buy").gameObject.activeSelf);

        weapon1.Find("NoUseButton").gameObject.SendMessage("OnClick");
        Assert.False(PlayerData.current.Shopdata[1].IsUsed);
        Assert.Equal(-1, PlayerData.current.BuyDefaultWeapon);
        Assert.True(weapon1.Find("UseButton").gameObject.activeSelf);
    }
}
