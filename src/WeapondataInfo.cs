/// <summary>
/// One weapon of GameResource/CSV/weapondata, as GameResource.LoadGunCsvdata reads it.
/// </summary>
public class WeapondataInfo
{
    /// <summary>
    /// Only public fields, with no initialisers or logic, so any field left unset keeps its type's
    /// default: 0 for the numbers, false for IsGun, and null for Name and SoundId.
    /// </summary>
    public int Id;
    public string Name;
    public float Sx;
    public float Sy;
    public float TimeShootLimit;
    public float Cx;
    public float Cy;
    public int BulletQuantity;
    public int BulletType;
    public int BulletPrefTab;
    public int ShootEffectType;
    public int ShootSpecialEffectType;
    public float Damage;
    public float Force;
    public bool IsGun;
    public int OneShotNumBullet;
    public float AngleChange;
    public float DelayEffect;
    public float BeatDistance;
    public float WeaponRadius;
    public float ReloadBulletTime;
    public float BulletRadius;
    public string SoundId;
}
