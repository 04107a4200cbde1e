using System;
using UnityEngine;

// Anything that fights: others target it and ask to be told when it dies.
public interface IBattleUnit {
	Transform GetTranform();
	void SayMeWhenYouDie(Action<IBattleUnit> method);
	void YouDieIDontRememberyou(Action<IBattleUnit> method);
	bool AreYouDie();
}
