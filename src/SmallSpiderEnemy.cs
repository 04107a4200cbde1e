/*
 * Drives a melee spider. Detection works as in the other enemies. An attack chases the target
 * until the spider is within 9 units and facing it, then plays one of three attack animations;
 * when the animation step ends, 5 damage is sent, and this repeats on each arrival. When the
 * target dies, the spider drops the fight and walks on.
 */
using UnityEngine;

public class SmallSpiderEnemy : BaseEnemy {
	
	public override void LookForward()
	{
		if(!visibleHandler.IsVisible)
			return;
		
		RaycastHit[] rayHits = Physics.SphereCastAll(transform.position + transform.forward*multiplyVision + transform.up * 1.5f, radiusVision, transform.forward, 0);
		foreach(RaycastHit rayHit in rayHits)
		{
			if(rayHit.transform == transform) continue;
			
			if(rayHit.transform.CompareTag("Player")){
				if(this.stateAI != StateAI.Attack)
					StartAttacking(rayHit.transform);
			}else if(rayHit.transform.CompareTag("Enemy")){
				
				BaseEnemy enemyLocal = rayHit.transform.GetComponent<BaseEnemy>();
				
				if(FriendEnemy.Contains(enemyLocal.typeEnemy))
				{
					if(this.stateAI == StateAI.Attack && enemyLocal.stateAI != StateAI.Attack)
						enemyLocal.StartAttacking(this.ActiveBattleUnit.GetTranform());
				}else if(this.stateAI != StateAI.Attack){
					StartAttacking(rayHit.transform);
				}
			}
		}
	}

	public override void Init ()
	{
		base.Init ();
		
		this.HealthEnemy = this.DefaultHealthEnemy;
	}

	public override void DeathStart ()
	{
		base.DeathStart ();

		anim.SetInteger("Attack", 0);
		anim.SetBool("Death", true);
	}

	public override void StartStay ()
	{
		base.StartStay ();
		this.anim.SetBool("Walk" , false);
	}

	public override void EndStay ()
	{
		base.EndStay ();
		this.anim.SetBool("Walk", false);
	}
	
	public override void StartWalk ()
	{
		base.StartWalk ();
		
		this.anim.SetBool("Walk", true);
	}
	
	public override void EndWalk ()
	{
		base.EndWalk ();
		
		this.anim.SetBool("Walk", false);
	}
	
	public override void StartAttacking (Transform target)
	{
		if(stateAI != StateAI.Attack)
		{
			this.ActiveBattleUnit = target.GetComponent<IBattleUnit>();
			// A dead target starts no fight, though ActiveBattleUnit has already been overwritten.
			if(!ActiveBattleUnit.AreYouDie())
			{
				ActiveBattleUnit.SayMeWhenYouDie(EnemyIsDie);
				
				StopAIProcess();
				stateAI = StateAI.Attack;
				IsActiveMob = true;
				
				anim.enabled = true;
				this.anim.SetBool("Walk", true);
				this.agent.TimeWait = 0;
				
				this.agent.CheckLost = true;
				this.agent.ILostTargetEvent += StopAttacking;
				
				this.agent.StartFollowingTransform(target, 4, 8);
				this.agent.TargetCompleteEvent += EndWalkToTargetHandler;
			}
		}
	}
	
	public void EndWalkToTargetHandler()
	{
		this.agent.TargetCompleteEvent -= EndWalkToTargetHandler;
		this.EndAnimationStepEvent += EndAttackHanler;
		// Integer range, so the parameter is 1, 2 or 3; EndAttackHanler sets it back to 0.
		this.anim.SetInteger("Attack",Random.Range(1,4));
		this.sounds.PlayAttack();
	}
	
	public override void EndAttackHanler()
	{
		this.EndAnimationStepEvent -= EndAttackHanler;
		this.anim.SetInteger("Attack",0);
		
		if(this.agent.TargetTransform == null)
			return;
		
		// Sent by SendMessage with 5 and this transform packed into one object array; targets
		// without a Damage method ignore it.
		agent.TargetTransform.SendMessage("Damage", new object[]{5f, this.transform}, SendMessageOptions.DontRequireReceiver);
		
		// A blow that killed the target has ended the fight.
		if(this.agent.TargetTransform != null)
			this.agent.TargetCompleteEvent += EndWalkToTargetHandler;
	}

	public override void EnemyIsDie(IBattleUnit enemy)
	{
		this.agent.ILostTargetEvent -= StopAttacking;
		// Unregisters from the dead target before clearing the state.
		ActiveBattleUnit.YouDieIDontRememberyou(EnemyIsDie);
		stateAI = StateAI.None;
		// If IsDeath is set, the recovery below is skipped.
		if(IsDeath)
			return;
		
		this.agent.StopFollowingTransform();
		
		this.EndAnimationStepEvent -= EndAttackHanler;
		// Rebind returns the animator to its default state, dropping any attack pose.
		anim.Rebind();
		IsActiveMob = false;
		
		agent.TargetCompleteEvent += EndWinWalk;
		
		StartWalk();
	}




}
