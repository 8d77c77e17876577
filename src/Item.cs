/*
 * Represents a pickup lying on the map. SetItem resets the item, stores its type and string data,
 * picks a sprite from GameResource, sizes the trigger collider to that sprite and starts the
 * GravityObject fall. OnTriggerEnter2D then applies the effect to a Player who touches the item
 * and asks GameManager to remove it. Reset restores the transform and flags so a pooled item can
 * be reused.
 */
using UnityEngine;
using System;
/// <summary>
/// 地図のアイテム
/// </summary>
public class Item : MonoBehaviour
{
    //アイテムの列番号
    public int GIndex;
    //アイテムの種類
    public int ItemType;
    //アイテム内容
    public string[] Itemdata;
    //アイテムの時間
    public float endtime;
    /// <summary>
    /// Set by SetItem; touches are ignored until then.
    /// </summary>
    public bool IsDrop;
    /// <summary>
    /// Set outside this class. While it is true a weapon item cannot be picked up, and any collider
    /// leaving the trigger clears it.
    /// </summary>
    public bool IsPlayerDrop;

    SpriteRenderer sprite;
    BoxCollider2D boxcollider;
    GravityObject _gravity;
    public GravityObject Gravity
    {
        get { return _gravity; }
        private set { _gravity = value; }
    }

    void Awake()
    {
        // Requires a child named "Sprite" with a SpriteRenderer, plus a BoxCollider2D and a
        // GravityObject on this object.
        sprite = transform.FindChild("Sprite").GetComponent<SpriteRenderer>();
        boxcollider = GetComponent<BoxCollider2D>();
        Gravity = GetComponent<GravityObject>();
    }
    /// <summary>
    /// まず、アイテム内容
    /// </summary>
    /// <param name="type"></param>
    /// <param name="objects"></param>
    public void SetItem(int type, params string[] objects)
    {
        // Reset runs first so values from a previous use of a pooled item do not carry over.
        Reset();
        ItemType = type;
        Itemdata = objects;
        // The default lifetime is 6 seconds, which types 1 and 6 keep; types 2 and 3 extend it to
        // 10 and types 4 and 5 to 14.
        endtime = Time.time + 6f;
        switch (type)
        {
            //武器アイテム
            case 1:
                // Weapon data is [0] weapon id, [1] and [2] passed on to SwapWeapon, [3] the X
                // scale (-1 mirrors) and an optional [4] Z rotation in degrees.
                sprite.sprite = GameResource.GetWeaponNohand(Itemdata[0].TryParse());
                transform.localScale = new Vector3(Itemdata[3].TryParseF(), 1, 1);
                if (Itemdata.Length > 4)
                {
                    var localangle = Itemdata[4].TryParseF();
                    transform.localRotation = Quaternion.Euler(0, 0, localangle);
                }
                boxcollider.offset = sprite.sprite.bounds.center;
                // For weapons only, the collider is made 0.3 taller than the sprite.
                boxcollider.size = sprite.sprite.bounds.size + new Vector3(0, 0.3f, 0);

                boxcollider.isTrigger = true;
                Gravity.IsStart = true;
                break;
            case 2:
            case 3:
                endtime = Time.time + 10f;
                sprite.sprite = GameResource.GetGameItemSprite(3);
                boxcollider.offset = sprite.sprite.bounds.center;
                boxcollider.size = sprite.sprite.bounds.size;
                boxcollider.isTrigger = true;
                Gravity.IsStart = true;
                break;
            case 4:
                endtime = Time.time + 14f;
                sprite.sprite = GameResource.GetGameItemSprite(5);
                boxcollider.offset = sprite.sprite.bounds.center;
                boxcollider.size = sprite.sprite.bounds.size;
                boxcollider.isTrigger = true;
                Gravity.IsStart = true;
                break;
            case 5:
                endtime = Time.time + 14f;
                sprite.sprite = GameResource.GetGameItemSprite(8);
                boxcollider.offset = sprite.sprite.bounds.center;
                boxcollider.size = sprite.sprite.bounds.size;
                boxcollider.isTrigger = true;
                Gravity.IsStart = true;
                break;
            case 6:
                sprite.sprite = GameResource.GetGameItemSprite(0);
                boxcollider.offset = sprite.sprite.bounds.center;
                boxcollider.size = sprite.sprite.bounds.size;
                boxcollider.isTrigger = true;
                Gravity.IsStart = true;
                break;
        }
        // Clamps each side of the collider to at least 0.1 so very small or empty sprites can
        // still be touched.
        if (boxcollider.size.x < 0.1)
            boxcollider.size = new Vector2(0.1f, boxcollider.size.y);
        if (boxcollider.size.y < 0.1)
            boxcollider.size = new Vector2(boxcollider.size.x, 0.1f);
        IsDrop = true;
    }
    void OnTriggerExit2D(Collider2D other)
    {
        IsPlayerDrop = false;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!IsDrop)
            return;
        if (other.tag == "Player")
        {
            Player m_player = other.GetComponent<Player>();
            if (m_player == null)
                return;
            if (Itemdata.Length < 1)
                return;
            switch (ItemType)
            {
                case 1:
                    // A weapon is taken only when it has landed, is not fading, is not flagged as
                    // player-dropped, the player holds BaseHuman.HandWeaponId and there are more
                    // than three data fields; otherwise it stays.
                    if (Gravity.IsGrounded && !Gravity.IsDeleteOnGround && !IsPlayerDrop)
                    {
                        if (m_player.CurrentWeaponId == BaseHuman.HandWeaponId && Itemdata.Length > 3)
                        {
                            m_player.SwapWeapon(int.Parse(Itemdata[0]), int.Parse(Itemdata[1]), int.Parse(Itemdata[2]));
                            GameManager.Instance.RemoveItem(this);
                        }
                    }
                    // Returning here keeps the removal below for the other types only.
                    return;
                case 2:
                    var hp = Itemdata[0].TryParse();
                    // A value of -1 heals to the full MaxHp; any other value is added.
                    if (hp == -1)
                    {
                        m_player.SetHp(m_player.MaxHp);
                    }
                    else
                    {
                        m_player.AddHp(hp);

                    }
                    CreateHpEffect(m_player.transform.position + new Vector3(0, -0.6f, 0));
                    break;
                case 3:
                    m_player.AddLife(Itemdata[0].TryParse());
                    CreateHpEffect(m_player.transform.position + new Vector3(0, -0.6f, 0));
                    break;
                case 4:
                    m_player.AddBulletStack(Itemdata[0].TryParse());
            break;
                case 5:
                    m_player.GetFlyBag();
                    break;
                case 6:
                    m_player.AddhieldEffect(Itemdata[0].TryParseF());
                    m_player.IsBlockDamage = true;
                    break;
            }
            // Reached for types 2 to 6 and for any unlisted type, which is removed with no effect.
            GameManager.Instance.RemoveItem(this);

        }
    }
    void CreateHpEffect(Vector3 position)
    {
        // Uses the preloaded prefab at position 6 of GameResource's prefab array, moves it to the
        // given point and then plays it.
        GameObject effectGameObject = Instantiate(GameResource.GetPrefabReource(6), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
        if (effectGameObject != null)
        {
            ParticleSystem particles = effectGameObject.GetComponent<ParticleSystem>();
            particles.Play();
            effectGameObject.transform.position = position;
        }

    }


    public void Reset()
    {
        GIndex = -1;
        IsPlayerDrop = false;
        IsDrop = false;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Pushes the expiry 200 seconds ahead until SetItem sets a real one.
        endtime = Time.time + 200f;
        Gravity.Reset();
    }
}
