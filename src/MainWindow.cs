using UnityEngine;

//Главное меню
public class MainWindow : MonoBehaviour {
	public bSoundMusic bSound;//кнопка звука
	bool MusicOn = true, SoundOn = true;//если включена музыка, если включен звук
	public void Init () {//инициализация
		InitMusicSound();
	}
	void InitMusicSound()//инициализация музыки и звука
	{
		bSound.Init();
		// A saved sound level of 0 flips SoundOn, which starts true, so the game starts muted.
		if(StaticData.Sound == 0 ) Press_bSound();
	}
	public void Press_bSound()//нажатие кнопки звука
	{
		SoundOn = !SoundOn;
		bSound.SetImage(SoundOn);
		// Turning sound on restores the default level, not the level before muting.
		float Sound = SoundOn ? SaveController.GetDefaultSound : 0;
		StaticData.Sound = Sound;
		AudioListener.volume = Sound;
		// The new level is applied to the listener and saved at once.
		SaveController.SetSound = StaticData.Sound;
	}
	public void Press_bClose()//нажатие кнопки выхода из игры
	{
		Application.Quit();//закрыть игру
	}
	public void PressRateUs()
	{
		Application.OpenURL ("market://details?id=com.example.radiationisland");
	}
	public void PressMoreGames()
	{
		Application.OpenURL ("market://search?q=pub:Example+Publisher");
	}
	public void OpenWindow()//открыть окно
	{
		gameObject.SetActive(true);
	}
	public void CloseWindow()//закрыть окно
	{
		gameObject.SetActive(false);
	}
}
