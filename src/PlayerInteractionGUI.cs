/*
 * Presents player state on the HUD: the bars are filled from values between 0 and 1, and Animator
 * triggers make them pulse at warning levels. It also shows the pickup button while a collectable
 * tag is in view and relays presses through PressbGetResourcesEvent, which Player subscribes to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Player))]
public class PlayerInteractionGUI : MonoBehaviour{

	public NiceFillBar HP;
	public Image Satiety;
	public Image Radiation;
	public Animator HPpulsar,SatietyPulsar, RadiationPulsar;
	public Animator TextFoodPulsar, TextEnergyPulsar;
	public Animator Ammo;
	public Animator backPackAnim;
	public EffectWindow effectWindow;
	public Button bGetResources;

	public Action PressbGetResourcesEvent;

	public void Init(){

	}
	public void PauseChange(bool pause){
		effectWindow.PauseChanged(pause);
	}

	 public void RefreshHP(float value){
		// Pulses under 0.3 or on any drop. Going from 0.8 to 0.75 pulses, and so does rising from
		// 0.2 to 0.25.
		if (value < 0.3f || value<HP.Value){
			HPpulsar.SetTrigger("Pulsar");
		}
		HP.Value = value;
	}
	public void PlayerGetDamage(float value, bool IsLargeDamage){
		RefreshHP(value);
		// At zero health only the bar updates, with no hit effect.
		if (value>0)
			ShowDamagePlayer(IsLargeDamage);
	}
	public void RefreshSatiety(float value){
		if (value < 0.3f){
			TextFoodPulsar.SetTrigger("Pulsar");
			SatietyPulsar.SetTrigger("Pulsar");
		}
		Satiety.fillAmount = value;
	}
	public void RefreshRadiation(float value){
		// Radiation warns above half, while satiety warns below 0.3.
		if (value > 0.5f ){
			TextEnergyPulsar.SetTrigger("Pulsar");
			RadiationPulsar.SetTrigger("Pulsar");
		}
		Radiation.fillAmount = value;
	}
	public void ShowDamagePlayer(bool IsLargeDamage){
		effectWindow.ShowDamage(IsLargeDamage);
	}
	public void ShowDeathPlayer(){
		effectWindow.ShowDeath();
	}
	public void RefreshAmmo(){
		Ammo.SetTrigger("PulsarGreen");
	}
	public void NoAmmo(){
		Ammo.SetTrigger("PulsarRed");
	}
	public void BackPackRefresh(){
		backPackAnim.SetTrigger("Pulsar");
	}


	#region Get Resource Button

	/// <summary>
	/// Every collectable tag maps to the same bGetResources button. Any other tag gives null, which
	/// RefreshActiveButton ignores.
	/// </summary>
	public Button GetNeedButton(Tags tag){
		Button button = null;
		switch (tag){
				case Tags.Pistol:
				case Tags.Skorpion:
				case Tags.Granade:
				case Tags.Rocket:
				case Tags.Ak47:
				case Tags.M16:
				case Tags.UMP45:
				case Tags.Shotgun:
				case Tags.Conserve:
				case Tags.Aid:
				case Tags.RadiationCure:
				button = bGetResources;
				break;
		}
		return button;
	}
	public void PressButtonGetResources(){
		if (PressbGetResourcesEvent != null){
			PressbGetResourcesEvent();
		}
	}
	public void PlayerStartSee(Tags tag){
		RefreshActiveButton(GetNeedButton(tag),true);
	}
	public void PlayerDontSee(Tags tag) {
		RefreshActiveButton(GetNeedButton(tag),false);
	}
	public void RefreshActiveButton(Button button,bool value){
		if (button == null){
			return;
		}
		button.gameObject.SetActive(value);
	}
	#endregion
}
