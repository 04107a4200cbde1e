/*
 * Drives the first-person player's survival stats, shooting and pickups, and reports them to
 * PlayerInteractionGUI. Init must run first: it hooks the pickup button, initialises the weapon
 * controller and backpack, and sets food and hp to 100 and radiation to 0. Each frame, Update
 * reads movement and fire input and turns the home arrow, FixedUpdate raycasts from the screen
 * centre to show or hide the pickup button, and LateUpdate drains food and applies starvation and
 * radiation damage. Ammo for the weapon in hand lives in AmmoCount, and a weapon that is put away
 * goes back to the backpack with its remaining ammo as its Value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.Advertisements;

[RequireComponent(typeof(PlayerInteractionGUI))]
[System.Serializable]
public class Player : MonoBehaviour, IBattleUnit{
	public Camera camera;
	public float food, hp, radiation;
	private float deltaHungry;
	private bool IsPause, IDie;
	private int AmmoCount;
	public Transform ArrowHome, Home;


	public Action<IBattleUnit> IDieEvent;

	public Text AmmoTextCount;
	private float TimeRemoveHPSatiety, TimeRemoveHPRadiation;

	public WeaponController weaponController;
	private PlayerInteractionGUI playerGUI;

	public BackpackWindow backPack;

	public Vector3 SeeDirection;

	public BoxCollider boxCollider;

	public Action SaveOnDeath;
	public void Init(){
		IDie = false;
		NowSeeTag = Tags.None;
		playerGUI = GetComponent<PlayerInteractionGUI>();
		playerGUI.PressbGetResourcesEvent += PressbGetResourceHandler;
		weaponController.Init();
		backPack.Init();
		// Food falls by 100 over 300 seconds, so a full stomach empties in five minutes.
		deltaHungry = 100f / 300f;
		food = 100;
		hp = 100;
		radiation = 0f;
		playerGUI.RefreshHP(hp/100);
		playerGUI.RefreshSatiety(food/100);
		playerGUI.RefreshRadiation(radiation/100);
		AmmoCount = 0;
		AmmoTextCount.text = AmmoCount.ToString();

		// Stays off while the player is alive; Death turns it on.
		boxCollider.enabled = false;
	}
	/// <summary>
	/// Redraws the current hp, food, radiation and ammo without resetting them, unlike Init.
	/// </summary>
	public void Loaded(){
		playerGUI.RefreshHP(hp/100);
		playerGUI.RefreshSatiety(food/100);
		playerGUI.RefreshRadiation(radiation/100);
		AmmoTextCount.text = AmmoCount.ToString();
	}
	/// <summary>
	/// Gives a Pistol with 60 ammo and an Ak47 with 90, then equips the Ak47.
	/// </summary>
	public void DefaultStart(){
		var weaponObj = new BackpackObject(StaticData.Backpackobjects.Find(x => x.type == Tags.Pistol));
		weaponObj.Value = 60;
		backPack.AddItem(weaponObj);
		weaponObj = new BackpackObject(StaticData.Backpackobjects.Find(x => x.type == Tags.Ak47));
		weaponObj.Value = 90;
		backPack.AddItem(weaponObj);

		backPack.UseItemFromCode(StaticData.Backpackobjects.Find(x => x.type == Tags.Ak47));
	}

	public void ChangePause(bool value){
		IsPause = value;
		playerGUI.PauseChange(value);
	}
	private void FixedUpdate(){
		PlayerSeeUpdate();
	}
	private void Update(){
		CheckWalkForAnimation();
		CompasRotation();
	}
	private void LateUpdate(){
		LifeUpdate();
		playerGUI.RefreshRadiation(radiation / 100f);
	}


	/// <summary>
	/// damageParam must hold a float amount at index 0, or the cast throws; the attacker's Transform
	/// at index 1 is not used here.
	/// </summary>
	public void Damage(object[] damageParam){
		// A dead player takes no more hits, so his death is handled once.
		if (IDie) return;
		float damage = (float)damageParam[0];
		hp -= damage;
		if (hp <= 0 && IDieEvent!=null){
			hp = 0;
			IDie = true;
			SaveOnDeath();
			Death();
			IDieEvent(this);
		}else{
			// A non-fatal hit shows hp as a fraction: 100 minus a damage of 25 shows 0.75.
			playerGUI.PlayerGetDamage(hp / 100f, false);
		}
	}
	/// <summary>
	/// With no ammo and no weapon, nothing happens. With no ammo but a ready hand, it plays the
	/// empty click and flashes the counter red. A round is spent only when the hand can shoot, so
	/// holding Fire1 fires at the weapon's own rate.
	/// </summary>
	public void Attack(){
		if (AmmoCount == 0 & weaponController.ActiveWeapon == TypeWeapon.None){
			return;
		}else if (AmmoCount == 0 & weaponController.ActiveHand.IsCanShootNow){
			Debug.Log("No Ammo, BITCH!");
			Sounder.Play("NoAmmo");
			weaponController.ShootEmpty();
			playerGUI.NoAmmo();
			return;
		}
		if (weaponController.ActiveHand.IsCanShootNow){
			AmmoCount--;
			AmmoTextCount.text = AmmoCount.ToString();
			weaponController.Shoot();
		}
	}
	/// <summary>
	/// Disables the player controller and makes the parent Rigidbody non-kinematic, so the body
	/// falls under physics.
	/// </summary>
	public void Death(){
		boxCollider.enabled = true;
		weaponController.ActiveHand.gameObject.SetActive(false);
		GetComponentInParent<FirstPersonController>().enabled = false;
		GetComponentInParent<Rigidbody>().isKinematic = false;
	}
	//PRIVATE METHODS
	private void CheckWalkForAnimation(){
		// Any nonzero movement axis counts as walking for the weapon animation. Fire1 is polled
		// every frame, so holding it calls Attack repeatedly.
		if (CrossPlatformInputManager.GetAxis("Horizontal") != 0 ||
		    CrossPlatformInputManager.GetAxis("Vertical") != 0){
			weaponController.PlayerIsWalking(true);
		}else{
			weaponController.PlayerIsWalking(false);
		}
		if (CrossPlatformInputManager.GetButton("Fire1")){
			Attack();
		}
	}
	/// <summary>
	/// Nothing drains while paused or dead. Once food reaches 0, and separately while radiation is
	/// at 100, hp drops by 1 at most once per second for each cause, so both together cost 2 hp a
	/// second.
	/// </summary>
	private void LifeUpdate(){
		if (!IsPause && !IDie){
			float HungryDelta = deltaHungry * Time.deltaTime;
			if (food > 0){
				food -= HungryDelta;
				playerGUI.RefreshSatiety(food/100f);
			}else{
				// The last drain step can push food slightly below 0, and it is clamped here on
				// the next frame.
				food = 0;
				if (Time.time - TimeRemoveHPSatiety > 1){
					TimeRemoveHPSatiety = Time.time;
					DummyPlayerGetDamage();
				}
			}
			if (radiation >= 100 && Time.time - TimeRemoveHPRadiation > 1){
				TimeRemoveHPRadiation = Time.time;
				DummyPlayerGetDamage();
			}
		}
	}

	/// <summary>
	/// Loses one hp per call. Unlike Damage, it handles death whether or not anyone listens, and it
	/// does not call SaveOnDeath.
	/// </summary>
	private void DummyPlayerGetDamage(){
		hp--;
		if (hp <= 0){
			hp = 0;
			IDie = true;
			Death();
			if (IDieEvent != null){
				IDieEvent(this);
			}
		}
		playerGUI.PlayerGetDamage(hp/100,false);
	}
	/// <summary>
	/// Within 5 units of Home, the arrow's Z angle is set to 90. Otherwise Z is 360 minus the
	/// bearing to Home minus 270 plus the player's yaw. For example, Home due north (bearing 0)
	/// with the player facing north (yaw 0) gives 90.
	/// </summary>
	private void CompasRotation(){
		if(Vector3.Distance(transform.position,Home.position) < 5f){
			ArrowHome.eulerAngles = ArrowHome.eulerAngles.SetZ(90f);
		}else{
			ArrowHome.eulerAngles = ArrowHome.eulerAngles.SetZ(360f - Quaternion.LookRotation(Home.position - transform.position).eulerAngles.y - 270 + transform.eulerAngles.y);
		}
	}

	private Tags NowSeeTag;
	/// <summary>
	/// Tracks the tag of whatever lies within 9 units at the screen centre. When the ray misses,
	/// hit stays default and its collider is null. While the same tag stays in view, nothing
	/// changes. A tag that is not a Tags name makes Enum.Parse throw, which is caught and leaves
	/// NowSeeTag at None.
	/// </summary>
	private void PlayerSeeUpdate(){
		RaycastHit hit; 
		Ray ray = camera.ViewportPointToRay(new Vector2(0.5f, 0.5f));
		SeeDirection = ray.direction;
		Physics.Raycast(ray, out hit, 9f);
		if (hit.collider != null){
			if (NowSeeTag != Tags.None){
				if (hit.transform.CompareTag(NowSeeTag.ToString())){
					return;
				}

				playerGUI.PlayerDontSee(NowSeeTag);
			}
			try{
				NowSeeTag = (Tags)Enum.Parse(typeof(Tags), hit.transform.tag);
				playerGUI.PlayerStartSee(NowSeeTag);
			}catch (Exception){
				NowSeeTag = Tags.None;
			}
		}else if (NowSeeTag != Tags.None){
			playerGUI.PlayerDontSee(NowSeeTag);
			NowSeeTag = Tags.None;
		}
	}

	/// <summary>
	/// Repeats the centre ray on a button press and acts only on a collider whose tag is a Tags
	/// name. The amount comes from the resource's Use(). Consumables go into the backpack, while a
	/// weapon of the type already in hand becomes ammo instead of a second copy.
	/// </summary>
	public void PressbGetResourceHandler(){
		RaycastHit hit;
		Ray ray = camera.ViewportPointToRay(new Vector2(0.5f, 0.5f));
		Physics.Raycast(ray, out hit, 9f);
		if (hit.collider != null){
			if (Enum.IsDefined(typeof(Tags), hit.collider.tag)){
				Tags nowtag = (Tags)Enum.Parse(typeof(Tags), hit.collider.tag);
				BackpackObject MyObj =
					new BackpackObject(StaticData.Backpackobjects.Find(x => x.type == nowtag));
				MyObj.Value = hit.collider.GetComponent<GameResource>().Use();
				switch (nowtag){
						case Tags.Conserve:
						case Tags.Aid:
						case Tags.RadiationCure:
						backPack.AddItem(MyObj);
						playerGUI.BackPackRefresh();
						break;
						case Tags.Pistol:
						case Tags.Skorpion:
						case Tags.Granade:
						case Tags.Rocket:
						case Tags.Ak47:
						case Tags.M16:
						case Tags.UMP45:
						case Tags.Shotgun:
						if (weaponController.ThisWeaponIsActive(nowtag)) {
							AddAmmo(MyObj.Value);
							playerGUI.RefreshAmmo();
						}else{
							backPack.AddItem(MyObj);
							playerGUI.BackPackRefresh();
						}
						break;
				}
			}
		}
	}


	//PUBLIC METHODS
	public void AddSatiety(float value){
		food = Mathf.Clamp(food + value,0,100);
		playerGUI.RefreshSatiety(food/100f);
	}
	public void AddAmmo(int value){
		AmmoCount += value;
		AmmoTextCount.text = AmmoCount.ToString();
	}
	public void AddHealth(float value){
		hp = Mathf.Clamp(hp + value, 0, 100);
		playerGUI.RefreshHP(hp / 100f);
	}
	public void AddRadiation(float value){
		radiation = Mathf.Clamp(radiation + value, 0, 100);
		playerGUI.RefreshRadiation(radiation/100f);
	}

	/// <summary>
	/// Switching stores the held weapon in the backpack with its ammo, then takes the new weapon's
	/// Value as AmmoCount. For example, an Ak47 with 12 rounds swapped for a Pistol of Value 60
	/// saves the Ak47 with 12 and shows 60.
	/// </summary>
	public void UseWeapon(BackpackObject obj){
		if (!weaponController.ThisWeaponIsActive(obj.type)){
			if (weaponController.ActiveWeapon != TypeWeapon.None){
				var weaponBack = new BackpackObject(StaticData.Backpackobjects.Find(x=>x.type == weaponController.ActiveWeaponInTags()));
				weaponBack.Value = AmmoCount;
				backPack.AddItem(weaponBack);
			}
			AmmoCount = obj.Value;
			weaponController.GetOutWeaponFromBackPack(obj.type);
		}
		AmmoTextCount.text = AmmoCount.ToString();
	}
	public Transform GetTranform(){
		return transform;
	}
	public void SayMeWhenYouDie(Action<IBattleUnit> method){
		IDieEvent += method;
	}

	public void YouDieIDontRememberyou(Action<IBattleUnit> method){
		IDieEvent -= method;
	}

	public bool AreYouDie(){
		return IDie;
	}
	// For SAVE PLAYER 
	public void LoadBackPack(List<BackpackObjectForSave> items){
		backPack.LoadOldBackPackFromSave(items);
	}
	/// <summary>
	/// The weapon in hand is not kept in the backpack, so it is appended with the current ammo.
	/// </summary>
	public List<BackpackObjectForSave> GetBackPackForSaveList(){
		var list =  backPack.GetBackPackItemsForSave();
		if (weaponController.ActiveWeapon == TypeWeapon.None) return list;
		var objWeapon = new BackpackObject(StaticData.Backpackobjects.Find(x => x.type == weaponController.ConvertTypeWeaponToTags(weaponController.ActiveWeapon)));
		var forSaveWeapon = new BackpackObjectForSave(objWeapon);
		forSaveWeapon.Value = AmmoCount;
		list.Add(forSaveWeapon);
		return list;
	}
	//For Save when PLayer DIE
	public List<BackpackObjectForSave> GetBackPackDeath(){
		var list = new List<BackpackObjectForSave>();
		var weaponObj = new BackpackObject(StaticData.Backpackobjects.Find(x => x.type == Tags.Pistol));
		weaponObj.Value = 60;
		list.Add(new BackpackObjectForSave(weaponObj));
		weaponObj = new BackpackObject(StaticData.Backpackobjects.Find(x => x.type == Tags.Ak47));
		weaponObj.Value = 90;
		list.Add(new BackpackObjectForSave(weaponObj));
		return list;
	}
}
