/*
 * Loads and caches the game's assets in static fields so any script can reach them without an
 * instance. LoadSkin fills the character sprite set. LoadBaseInfoForMap reads a resource table,
 * loads the rows marked for preload into arrays ordered by position, keeps the rest for lookup by
 * Id, and then parses the weapon table through LoadGunCsvdata. LoadMapData parses map files into
 * MapData and keeps them in a three-slot cache; LoadMapResource then preloads that map's sound,
 * weapon sounds and prefabs. Audio clips are cached by their full resource path, and preloads and
 * later lookups share that cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts;
using Assets.Scripts.Game.Map;
using EnemyBehaviors;
/// <summary>
/// ここは、ゲームに使うリソースをロード、管理するスクリプトである。
/// </summary>
public class GameResource : MonoBehaviour
{
    /// <summary>
    /// Every text table parsed here is split into lines on this exact string, so changing it
    /// changes all the parsers at once.
    /// </summary>
    public static string NewLine = "\n";
    void Awake()
    {
        // Keeps this component's GameObject alive across scene loads; the loaded data itself lives
        // in static fields.
        DontDestroyOnLoad(this);
    }

    public readonly static string AudioGunReload = "SFX_Silah_Sarjor_Boz";
    public readonly static string AudioGunSwap = "SFX_Silah_Degistir";
    public readonly static string AudioGunEmpty = "SFX_Bos_Silah";
    //キャラのスプリント
    static SpriteCollection spriteCollectionChar;
    /// <summary>
    /// Guards LoadSkin so the character sprite set is built only once; nothing here sets it back to
    /// false.
    /// </summary>
    static bool _isLoadSkin = false;
    /// <summary>
    /// texture
    /// </summary>
    public static void LoadSkin() {
        if (_isLoadSkin)
            return;
        // GetWeaponSprite and GetWeaponNohand read sprites from this set, so LoadSkin must run
        // before those calls.
        spriteCollectionChar = new SpriteCollection("GameResource/Sprite/SetPlayerSkin");
        _isLoadSkin = true;
    }

    public static SpriteCollection CharSpriteCollection
    {
        get
        {
            // Logs when LoadSkin has not run yet but still returns null, so callers must handle a
            // null set.
            if (spriteCollectionChar == null)
                Debug.LogError("キャラテキスチャが設定されていません");
            return spriteCollectionChar;
        }
    }

    static SpriteCollection spriteCollectionItem;
    public static SpriteCollection GameItemSpriteCollection
    {
        get
        {
            // Filled by LoadBaseInfoForMap; before that call this logs and returns null.
            if (spriteCollectionItem == null)
                Debug.LogError("キャラテキスチャが設定されていません");
            return spriteCollectionItem;
        }
    }
    /// <summary>
    /// Set only at the end of LoadBaseInfoForMap, so later calls return at once; a call that throws
    /// midway leaves it false.
    /// </summary>
    static bool _IslAodBaseinfo = false;
    /// <summary>
    /// Rows marked not to preload, kept so GetRunTimePrefab and GetRunTimeSprite can find them by
    /// Id.
    /// </summary>
    static SomeResourcedata[] someResourcedatas;

    /// <summary>
    /// Preloaded prefabs and sprite sets in the order their rows appear in the table, indexed by
    /// that position rather than by the row Id.
    /// </summary>
    static GameObject[] prefabResources;
    static SpriteCollection[] spriteResources;

    /// <summary>
    /// Filled by LoadGunCsvdata and searched by Id in GetWeaponInfo.
    /// </summary>
    static WeapondataInfo[] weapondataInfos;

    /// <summary>
    /// GameManagerに入る時に読み込む
    /// </summary>
    public static void LoadBaseInfoForMap() {
        if (_IslAodBaseinfo)
            return;
        spriteCollectionItem = new SpriteCollection("GameResource/AssetImage_Mini");
        string data = Resources.Load(Path.BaseResourceURL).ToString();
        string[] lines = data.Split(new[] { NewLine }, StringSplitOptions.None);
        List<SomeResourcedata> ItemOnce = new List<SomeResourcedata>();
        List<SpriteCollection> sprites = new List<SpriteCollection>();
        List<GameObject> gameObjects = new List<GameObject>();
        int j = 0;
        foreach (string line in lines)
        {
            j++;
            try
            {
                // Lines starting with "#" or "ID" are comments or the header row and are skipped,
                // as are empty lines. A row that fails to parse is logged with its 1-based line
                // number j and dropped, so one bad row does not stop the rest.
                if (line.StartsWith("#")|| line.StartsWith("ID") || string.IsNullOrEmpty(line))
                {
                    continue;
                }
                // Each row is Id,Type,IsLoad,Path, and IsLoad is true only for the text "1". A row
                // with fewer than four fields throws and goes to the log.
                string[] values = line.Split(',');
                int i = 0;
                SomeResourcedata someData = new SomeResourcedata();
                someData.Id = int.Parse(values[i++]);
                someData.Type = int.Parse(values[i++]);
                someData.IsLoad = values[i++]== "1";
                someData.Path = values[i++];
                ItemOnce.Add(someData);
            }
            catch (Exception e)
            {
                GameDebug.LogError(string.Format("line:{0},error;{1}", j, e.Message));
                continue;
            }
        }

        List<SomeResourcedata> ItemTimeCreate = new List<SomeResourcedata>();
        foreach (SomeResourcedata item in ItemOnce)
        {
            if (item.IsLoad)
            {
                // The Type column maps onto ResourceType (1 sprite set, 2 prefab, 3 audio).
                // Preloaded rows of any other Type are ignored, and preloaded audio enters the
                // shared clip cache under the Weapon prefix.
                switch ((ResourceType)item.Type)
                {
                    case ResourceType.SpriteCollection:
                        SpriteCollection spriteCollection = new SpriteCollection(item.Path);
                        sprites.Add(spriteCollection);
                        break;
                    case ResourceType.GameObject:
                        GameObject reource = Resources.Load<GameObject>(item.Path);
                        gameObjects.Add(reource);
                        break;
                    case ResourceType.AudioClip:
                        LoadAudioClip(MAudioClipType.Weapon, item.Path);
                        break;
                }
            }
            else
            {
                // Rows with IsLoad false are only recorded here; their assets load each time
                // GetRunTimePrefab or GetRunTimeSprite asks for them.
                ItemTimeCreate.Add(item);
            }
        }
        prefabResources = gameObjects.ToArray();
        spriteResources = sprites.ToArray();
        someResourcedatas = ItemTimeCreate.ToArray();
        // The weapon table is parsed as part of the first map entry, so GetWeaponInfo works once
        // this method has run.
        LoadGunCsvdata();
        _IslAodBaseinfo = true;
    }

    public static GameObject GetPrefabReource(int id)
    {
        // The id is a position in the preloaded prefab array, not the table Id. If the only
        // preloaded prefab rows have Ids 10 and 11, GetPrefabReource(0) returns the one from row
        // 10. An out-of-range id and a failed load both give null and a log entry.
        GameObject gameObject = (prefabResources.Length > id) ? prefabResources[id] : null;
        if (gameObject == null)
        {
            GameDebug.LogError("PrefabReourceがロードされていません　：" + id);
        }
        return gameObject;
    }
    /// <summary>
    /// 武器のSprite
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Sprite GetWeaponSprite(int id)
    {
        // Builds the sprite name from the id, so id 3 gives "Weapon_3". It reads the character
        // set, so LoadSkin must have run first.
        return spriteCollectionChar.GetSprite("Weapon_" + id);
    }
    /// <summary>
    /// 武器のNoHandのSprite
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Sprite GetWeaponNohand(int id)
    {
        return spriteCollectionChar.GetSprite("WeaponNoHand_" + id);
    }
    /// <summary>
    /// 血のSprite
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Sprite GetGameBlooodSprite(int id)
    {
        // Item, blood and bullet sprites come from the item set loaded by LoadBaseInfoForMap, each
        // named by its prefix plus the id.
        return spriteCollectionItem.GetSprite("GameBlood_" + id);
    }
    /// <summary>
    /// 血のSprite
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Sprite GetGameItemSprite(int id)
    {
        return spriteCollectionItem.GetSprite("GameItem_" + id);
    }
    /// <summary>
    /// 弾のSprite
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Sprite GetGameBulletSprite(int id)
    {
        return spriteCollectionItem.GetSprite("GameBullet_" + id);
    }

    public static SpriteCollection GetSpriteReource(int id)
    {
        // Same position-based lookup as GetPrefabReource, over the preloaded sprite sets.
        SpriteCollection spriteCollection = (spriteResources.Length > id) ? spriteResources[id] : null;
        if (spriteCollection == null)
        {
            GameDebug.LogError("SpriteCollectionがロードされていません　：" + id);
        }
        return spriteCollection;
    }
    public static GameObject GetRunTimePrefab(int id) {
        // Scans the deferred rows in order, and the first row with a matching Id decides. A row of
        // another type returns null without looking further, and each successful call loads
        // through Resources.Load again.
        foreach (var item in someResourcedatas)
        {
            if (id==item.Id)
            {
                if(item.Type == (int)ResourceType.GameObject)
                    return Resources.Load<GameObject>(item.Path);
                else
                    return null;
            }
        }
        return null;
    }

    public static SpriteCollection GetRunTimeSprite(int id)
    {
        foreach (var item in someResourcedatas)
        {
            if (id == item.Id)
            {
                // Builds a new SpriteCollection on every call; nothing here caches it.
                if (item.Type == (int)ResourceType.SpriteCollection)
                    return new SpriteCollection(item.Path);
                else
                    return null;
            }
        }
        return null;
    }
    /// <summary>
    /// ロードすべき情報
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// These values match the Type column of the resource table, starting at 1.
        /// </summary>
        SpriteCollection = 1,
        GameObject,
        AudioClip,
    }
    /// <summary>
    /// 武器情報にロード銃CSVデータ
    /// </summary>
    public static WeapondataInfo GetWeaponInfo(int gunIndex)
    {
        // A linear scan by weapon Id. weapondataInfos is set by LoadGunCsvdata, which must have
        // run first.
        foreach (var item in weapondataInfos)
        {
            if (gunIndex==item.Id)
            {
                return item;
            }
        }
        Debug.LogError("weapondata is null : ");
        return null;
    }
    /// <summary>
    /// ロードしてつ決める
    /// </summary>
    public static void LoadGunCsvdata()
    {
        // Parses the weapon table again on every call, with no load-once flag, and replaces the
        // whole array.
        string data = Resources.Load("GameResource/CSV/weapondata").ToString();
        string[] lines = data.Split(new[] { NewLine }, StringSplitOptions.None);
        List<WeapondataInfo> WeapondataList = new List<WeapondataInfo>();
        var index = 0;
        foreach (string line in lines)
        {
            try
            {
                if (line.StartsWith("#") || line.StartsWith("ID") || string.IsNullOrEmpty(line))
                {
                    continue;
                }
                WeapondataInfo WeapondataInfo = new WeapondataInfo();
                string[] values = line.Split(',');
                int i = 0;
                WeapondataInfo.Id = int.Parse(values[i++]);
                // index holds the Id of the most recent row whose Id parsed, and the error log
                // below prints it. That may be the failing row itself or an earlier row, and it is
                // 0 if no Id has parsed yet.
                index = WeapondataInfo.Id;
                WeapondataInfo.Name = values[i++];
                // Floats are parsed with the invariant culture, so "0.5" reads the same under any
                // system locale; the int columns use the current culture. A row with fewer than 23
                // fields throws and is logged, and extra fields are ignored.
                WeapondataInfo.Sx = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.Sy = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.TimeShootLimit = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.Cx = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.Cy = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.BulletQuantity = int.Parse(values[i++]);
                WeapondataInfo.BulletType = int.Parse(values[i++]);
                WeapondataInfo.BulletPrefTab = int.Parse(values[i++]);
                WeapondataInfo.ShootEffectType = int.Parse(values[i++]);
                WeapondataInfo.ShootSpecialEffectType = int.Parse(values[i++]);
                WeapondataInfo.Damage = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.Force = float.Parse(values[i++], CultureInfo.InvariantCulture);
                // Only the value 1 marks the weapon as a gun; any other integer gives false.
                WeapondataInfo.IsGun = int.Parse(values[i++]) == 1;
                WeapondataInfo.OneShotNumBullet = int.Parse(values[i++]);
                WeapondataInfo.AngleChange = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.DelayEffect = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.BeatDistance = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.WeaponRadius = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.ReloadBulletTime = float.Parse(values[i++], CultureInfo.InvariantCulture);
                WeapondataInfo.BulletRadius = float.Parse(values[i++], CultureInfo.InvariantCulture);
                // SoundId is a suffix; LoadWeaponResource passes it to LoadAudioClip, which
                // prefixes it with "AudioClip/AudioClip_".
                WeapondataInfo.SoundId = values[i++];
                WeapondataList.Add(WeapondataInfo);
            }
            catch (Exception e)
            {
                GameDebug.LogError(string.Format("line:{0},error;{1}", index, e.Message));
                continue;
            }
        }
        weapondataInfos = WeapondataList.ToArray();
    }

    /// <summary>
    /// 銃をロードする
    /// </summary>
    /// <param name="id"></param>
    public static void LoadWeaponResource(int id)
    {
        // Preloads the weapon's sound into the clip cache. For an unknown id GetWeaponInfo logs
        // and this returns without loading.
        WeapondataInfo info = GetWeaponInfo(id);
        if (info == null)
        {
            return;
        }
        LoadAudioClip(GameResource.MAudioClipType.Weapon, info.SoundId);
    }
    /// <summary>
    /// Id of the background last requested; the starting -1 makes the first call load.
    /// </summary>
    static int mapBackGrouid = -1;
    static GameObject _mapBackGround;
    /// <summary>
    /// 背景
    /// </summary>
    public static GameObject LoadMapBackGround(int mapid)
    {
        // Loads only when mapid changes, so mapid 2 loads "GameResource/MapPrefab/Map_2_Obg". The
        // id is recorded even when loading fails, so repeat calls for that map return null without
        // retrying.
        if (mapBackGrouid != mapid)
        {
            _mapBackGround = Resources.Load<GameObject>($@"GameResource/MapPrefab/Map_{mapid}_Obg");
            if (_mapBackGround == null)
            {
                GameDebug.LogError("背景がロードされていません");
            }

            mapBackGrouid = mapid;
        }
        return _mapBackGround;
    }


    /// <summary>
    /// Holds the three most recently parsed maps; mapCacheIndex points at the slot to overwrite
    /// next.
    /// </summary>
    static MapData[] mapCache = new MapData[3];
    static int mapCacheIndex = 0;
    /// <summary>
    /// Both GetMapData and LoadMapData check the cache first, so either can be called repeatedly
    /// for the same map.
    /// </summary>
    public static MapData GetMapData(int id)
    {
        foreach (var item in mapCache)
        {
            if (item != null&&item.MapId==id)
            {
                return item;
            }
        }
        return LoadMapData(id);
    }
    public static MapData LoadMapData(int id)
    {
        foreach (var item in mapCache)
        {
            if (item != null&&item.MapId==id)
            {
                return item;
            }
        }
        // When the map file is absent this logs and returns null without caching anything.
        UnityEngine.Object data = Resources.Load("GameResource/CSV/MapLevelData/map_" + id);
        if (data == null)
        {
            GameDebug.LogError("ない:" + id);
            return null;
        }
        string[] lines = data.ToString().Split(new[] { NewLine }, StringSplitOptions.None);
        // readerType follows the last section header seen: 1 General, 2 Player, 3 Bot, 4 Item, 5
        // Resources. Lines before any header stay at 0 and are ignored. Headers are matched after
        // Trim, but data lines are used untrimmed.
        int readerType = 0;
        MapData mapData = new MapData();
        mapData.BotDataItem = new List<string>();
        mapData.ItemData = new List<string>();
        mapData.ResourceData = new List<string>();
        // i counts the lines that were processed without throwing, not raw lines, and appears in
        // the error log.
        int i = 0;
        //各ローディング
        foreach (string line in lines)
        {
            try
            {
                if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
                    continue;
                switch (line.Trim())
                {
                    case "[General]":
                        readerType = 1;
                        break;
                    case "[Player]":
                        readerType = 2;
                        break;
                    case "[Bot]":
                        readerType = 3;
                        break;
                    case "[Item]":
                        readerType = 4;
                        break;
                    case "[Resources]":
                        readerType = 5;
                        break;
                    default:
                        switch (readerType)
                        {
                            case 1:
                                string[] values = line.Split(',');
                                // The General row is MapId, MapName, MapPath, MapType, MapSound,
                                // in that order.
                                mapData.MapId = int.Parse(values[0]);
                                mapData.MapName = values[1];
                                mapData.MapPath = int.Parse(values[2]);
                                mapData.MapType = int.Parse(values[3]);
                                mapData.MapSound = values[4];
                                break;
                            case 2:
                                int index = 0;
                                string[] hp = line.Split(',');
                                // The Player row has 14 fields: x, y, IsSetWeapon ("1" for true),
                                // primary weapon id with its bullets and stack, second weapon id
                                // with its bullets and stack, max hp, lives, two power timings and
                                // a final string. Floats here use the current culture.
                                mapData.PlayerPos = new Vector2(float.Parse(hp[index++]), float.Parse(hp[index++]));
                                mapData.IsSetWeapon = hp[index++] == "1";
                                mapData.Weaponid = int.Parse(hp[index++]);
                                mapData.WeaponBullet = int.Parse(hp[index++]);
                                mapData.WeaponBulletStack = int.Parse(hp[index++]);
                                mapData.SecondWeaponId = int.Parse(hp[index++]);
                                mapData.SecondWeaponBullet = int.Parse(hp[index++]);
                                mapData.SecondWeaponBulletStack = int.Parse(hp[index++]);
                                mapData.Maxhp = float.Parse(hp[index++]);
                                mapData.Life = int.Parse(hp[index++]);
                                mapData.TimeWaitPower = int.Parse(hp[index++]);
                                mapData.TimeUsePower = int.Parse(hp[index++]);
                                mapData.Playerdata = hp[index++];
                                break;
                            case 3:
                                // Bot, item and resource lines are stored raw for later parsing;
                                // LoadMapResource reads ResourceData.
                                mapData.BotDataItem.Add(line);
                                break;
                            case 4:
                                mapData.ItemData.Add(line);
                                break;
                            case 5:
                                mapData.ResourceData.Add(line);
                                break;
                        }
                        break;
                }
                i++;
            }
            catch (Exception)
            {
                // A failing line is logged and skipped. Parsing continues, and the map is still
                // cached with whatever fields were set.
                GameDebug.LogError($@"map_{id},err:{i}:{line}");
            }
        }
        // Replacement goes round in order: after maps 1, 2 and 3 fill slots 0 to 2, loading map 4
        // overwrites map 1 in slot 0.
        mapCache[mapCacheIndex] = mapData;
        mapCacheIndex++;
        if (mapCacheIndex > 2) mapCacheIndex = 0;
        return mapData;
    }
    public static void LoadMapResource(int id)
    {
        // Returns without loading anything when the map file is missing.
        MapData mapData = LoadMapData(id);
        if (mapData == null)
            return;
        LoadMapResource(mapData);
    }

    public static GameObject GetMapGamePrefab(int id) {
        // The id is a position among the map's "Resources" rows, as built by LoadMapResource; an
        // out-of-range id gives null.
        if (mapGamePrefab.Length > id)
        {
            return mapGamePrefab[id];
        }
        return null;
    }

    static GameObject[] mapGamePrefab;
    public static void LoadMapResource(MapData mapData)
    {
        // The map's sound is cached under the "Speical" folder prefix, the same key that
        // GetAudioClip builds for the Map type.
        LoadAudioClip(MAudioClipType.Map, mapData.MapSound);
        if (mapGamePrefab != null)
        {
            // Nulls the previous map's prefab entries before the array is replaced below.
            Array.Clear(mapGamePrefab, 0, mapGamePrefab.Length);
        }
        List<GameObject> mapGamePrefabs = new List<GameObject>();
        foreach (string data in mapData.ResourceData)
        {
            string[] values = data.Split(',');
            // A row needs at least two comma-separated fields, and the first field picks its kind.
            if (values.Length < 2)
                continue;
            switch (values[0])
            {
                // A row such as "1,3,7" preloads the sounds of weapons 3 and 7; fields that are
                // not integers are skipped.
                case "1":
                    for (int i = 1; i < values.Length; i++)
                    {
                        int weapon;
                        if (int.TryParse(values[i], out weapon))
                        {
                            LoadWeaponResource(weapon);
                        }
                    }
                    break;
                case "Resources":
                    string mestype = values[1];
                    // Only rows of the form Resources,Resources,path load a prefab, with the path
                    // taken from the third field.
                    if (mestype == "Resources")
                    {
                        GameObject gameObjectInList = Resources.Load<GameObject>(values[2]);
                        if (gameObjectInList==null)
                        {
                            GameDebug.LogError(string.Format("mapid:{0},ないアイテム：{1}", mapData.MapId, values[2]));
                        }
                        // A missing prefab is still added as null, so later entries keep their
                        // positions for GetMapGamePrefab.
                        mapGamePrefabs.Add(gameObjectInList);
                    }
                    break;
            }
        }
        mapGamePrefab = mapGamePrefabs.ToArray();
    }
    /// <summary>
    /// Clip cache keyed by the full resource path, shared by GetAudioClip and LoadAudioClip.
    /// </summary>
    static Dictionary<string, AudioClip> auidoClips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// 血の種類：ShootHead (2) はヒットのアニメーションを出す
    /// </summary>
    public enum MGameBloodType
    {
        Shoot = 1,
        ShootHead,
    }
    /// <summary>
    /// 血のエフェクト：Head (2) は頭の血を使う
    /// </summary>
    public enum MGameBloodEffectType
    {
        Normal = 1,
        Head,
    }
    public enum MAudioClipType
    {
        Weapon,
        Map,
    }
    public static AudioClip GetAudioClip(MAudioClipType type, string path)
    {
        string repath;
        switch (type)
        {
            case MAudioClipType.Weapon:
                repath = "AudioClip/AudioClip_" + path;
                break;
            case MAudioClipType.Map:
                repath = "AudioClip/Speical/" + path;
                break;
            default:
                return null;
        }

        // Builds the same key as LoadAudioClip, so Weapon with "5" gives "AudioClip/AudioClip_5".
        // A cached clip is returned directly; otherwise LoadAudioClip rebuilds the key from the
        // raw path.
        if (auidoClips.ContainsKey(repath))
        {
            return auidoClips[repath];
        }
        return LoadAudioClip(type, path);
    }
    public static AudioClip LoadAudioClip(MAudioClipType type, string path)
    {
        switch (type)
        {
            case MAudioClipType.Weapon:
                path = "AudioClip/AudioClip_" + path;
                break;
            case MAudioClipType.Map:
                path = "AudioClip/Speical/" + path;
                break;
            default:
                return null;
        }
        if (auidoClips.ContainsKey(path))
        {
            return auidoClips[path];
        }
        // Only successful loads are cached, so a missing clip is looked up and logged again on
        // each request.
        AudioClip data = Resources.Load<AudioClip>(path);
        if (data == null)
        {
            GameDebug.LogError("AudioClipがない:"+path,1);
            return null;
        }
        auidoClips.Add(path, data);
        return data;
    }
}
