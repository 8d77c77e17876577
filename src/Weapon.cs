/*
 * Sets up a weapon from WeaponInfo: Awake finds the shootPoint, effectsPoint and weapon children
 * and the Animator, then InitWeapon loads the sprite by id, places the muzzle point, the effects
 * point and the weapon itself, and fills cBullet from BulletQuantity. InitWeapon needs WeaponInfo
 * assigned first.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public int cBullet;
	public int cBulletStack;
	//初始化信息
	public WeapondataInfo WeaponInfo;
	//各种渲染的物体
	public Transform bulletPretab;
	//发射出来子弹的原点
	public Transform shootpoint;
	//效果原点
	public Transform effectspoint;
	//效果玩法对象
	public Animator WeaponAnimator;
	//武器的表情

	private SpriteRenderer WeaponSprite;

	private bool IsAwaked = false;
	// Use this for initialization
	void Awake () {
		shootpoint = transform.Find("shootPoint");
		effectspoint = transform.Find("effectsPoint");
		WeaponSprite = transform.Find ("weapon").GetComponent<SpriteRenderer> ();
		WeaponAnimator = GetComponent<Animator> ();

		effectspoint.localScale = new Vector3 (1, 1,1);
		IsAwaked = true;
	}

	//请求武器Sprite
	void InitSprite(int ids)	{
		WeaponSprite.sprite = GameResource.GetWeaponSprite (ids);

	}

	public void SetWeaponLayer(int sortindex)	{
		WeaponSprite.sortingLayerName = LayerType.Weapon;
		// Adds to the current order rather than setting it, so repeated calls keep raising it.
		WeaponSprite.sortingOrder += sortindex;
	}

	public void InitWeapon(){
		//加载图片资源
		if (!IsAwaked) {		//如果是生成的武器，那么可能在未初始化的情况下就调用了
			Awake ();
		}

		InitSprite (WeaponInfo.Id);
		//初始化枪口原点
		shootpoint.localPosition = new Vector3(WeaponInfo.Sx,WeaponInfo.Sy);  
		//初始化效果玩法原点
		effectspoint.localPosition = new Vector3 (WeaponInfo.Sx,WeaponInfo.Sy);
		cBullet = WeaponInfo.BulletQuantity;

		transform.localPosition = new Vector3(WeaponInfo.Cx, WeaponInfo.Cy);

	}

}
