/*
 * Drives a ranged enemy through detection, a shooting loop and death. An attack makes the agent
 * chase the target. Each time the agent reports it is in range and facing the target, a shot
 * animation plays, and the end of its animation step fires one bullet, until a burst of 5 to 9
 * shots is spent. The soldier then walks to a navmesh point beside itself, goes back to the chase
 * and gets a new burst. On death the live model is swapped for a die model posed from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FutureSoldierEnemy : BaseEnemy {

	public BulletController bulletController;
	public Transform RunAwayTarget;
	public Transform StartBulletPosition;
	/// <summary>
	/// Muzzle position cached in each LateUpdate, after animation has posed the model; bullets
	/// start from this cached point.
	/// </summary>
	public Vector3 LateUpdateStartBulletPosition;
	/// <summary>
	/// Shots left in the current burst; at zero, the next arrival starts a retreat instead of a
	/// shot.
	/// </summary>
	int Shoots;

	new public Collider collider;
	public GameObject LiveEnemy;
	public GameObject DieEnemy;
	AnimatorHelper LiveEnemyAnimator;

	NavMeshPath PathHelper;

	public override void LookForward()
	{
		if(!visibleHandler.IsVisible)
			return;

		// A sweep of length 0, so it only finds colliders overlapping a sphere of radiusVision
		// placed multiplyVision ahead and 1.5 up.
		RaycastHit[] rayHits = Physics.SphereCastAll(transform.position + transform.forward*multiplyVision + transform.up * 1.5f, radiusVision, transform.forward, 0);
		foreach(RaycastHit rayHit in rayHits)
		{
			if(rayHit.transform == transform) continue;
			
			if(rayHit.transform.CompareTag("Player")){
				if(this.stateAI != StateAI.Attack)
					StartAttacking(rayHit.transform);
			}else if(rayHit.transform.CompareTag("Enemy")){
				
				BaseEnemy enemyLocal = rayHit.transform.GetComponent<BaseEnemy>();
				
				// A friendly enemy is pulled into this soldier's fight; any other enemy becomes
				// this soldier's own target.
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
		this.collider.isTrigger =  false;

		if(LiveEnemyAnimator == null)
			LiveEnemyAnimator = LiveEnemy.GetComponent<AnimatorHelper>();

		if(PathHelper == null)
			PathHelper = new NavMeshPath();

		// Removing first keeps repeated Init calls from stacking duplicate subscriptions.
		LiveEnemyAnimator.EndAnimationStepEvent -= EndAnimationClip;
		LiveEnemyAnimator.EndAnimationStepEvent += EndAnimationClip;

		LiveEnemy.SetActive(true);
		DieEnemy.SetActive(false);
	}

	public override void DeathStart ()
	{
		base.DeathStart ();

		anim.enabled = false;
		this.collider.isTrigger = true;

		// The retreat marker is detached during a retreat; reparenting it here keeps it with this
		// object.
		RunAwayTarget.SetParent(this.transform);
		CopyPositionsLiveToDieObjects();
		LiveEnemy.SetActive(false);
		DieEnemy.SetActive(true);

		this.DeathEnd();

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
		this.anim.SetFloat("SpeedWalk", 1);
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
			if(!ActiveBattleUnit.AreYouDie())
			{
				ActiveBattleUnit.SayMeWhenYouDie(EnemyIsDie);

				StopAIProcess();
				stateAI = StateAI.Attack;
				IsActiveMob = true;

				anim.enabled = true;
				this.anim.SetBool("AttackState", true);
				this.agent.TimeWait = 0;
				this.Shoots = Random.Range(5, 10);
				
				this.agent.CheckLost = true;
				this.agent.ILostTargetEvent += StopAttacking;
				
				this.agent.StartFollowingTransform(target, 5, 30);
				this.agent.TargetCompleteEvent += EndWalkToTargetHandler;
			}
		}
	}
	
	public void EndWalkToTargetHandler()
	{
		this.agent.TargetCompleteEvent -= EndWalkToTargetHandler;
		if(this.Shoots <= 0)
		{
			int tries = 0;
			do
			{
				// Integer Random.Range excludes its maximum, so the side test sees -1 or 0 (left
				// or right) and the distance is 5 to 9 units.
				this.RunAwayTarget.position = this.transform.position + ((Random.Range(-1, 1) < 0 ? -this.transform.right : this.transform.right) * Random.Range(5, 10));
				// Retries until the navmesh returns at least one corner, ten times at most: a soldier
				// off the navmesh or boxed in gets no path at all.
				NavMesh.CalculatePath(this.transform.position, this.RunAwayTarget.position, 1, PathHelper);
			}while(PathHelper.corners.Length < 1 && ++tries < 10);
			
			// The last corner is the nearest reachable point to the requested spot; without a path
			// the spot itself is kept.
			if(PathHelper.corners.Length > 0)
				this.RunAwayTarget.position = PathHelper.corners[PathHelper.corners.Length-1];
			// Detached so the marker stays put while the soldier walks to it.
			this.RunAwayTarget.SetParent(null);
			this.agent.StopFollowingTransform();
			// StartFollowingTransform clears TargetCompleteEvent, so each handler is subscribed
			// after it; stop distance 1 means arrival within 2 units.
			this.agent.StartFollowingTransform(RunAwayTarget, 5, 1);
			this.anim.SetBool("Walk", true);
			
			this.agent.TargetCompleteEvent += EndWalkToRunAwayTargetHandler;
		}else
		{
			// The bullet is fired in EndAttackHanler when the animation step ends. Example: Shoots
			// 5 gives shots at 5, 4, 3, 2 and 1, then a retreat at 0.
			this.EndAnimationStepEvent += EndAttackHanler;
			this.anim.SetTrigger("Attack");
			this.sounds.PlayAttack();
			this.Shoots--;
		}
	}
	
	public override void EndAttackHanler()
	{
		this.EndAnimationStepEvent -= EndAttackHanler;
		
		// A missing followed transform means the chase was dropped; returning without
		// resubscribing ends the shot loop.
		if(agent.TargetTransform == null)
			return;

		BulletInfo bInfo = new BulletInfo();
		bInfo.parent = null;
		bInfo.StartBulletPosition = this.LateUpdateStartBulletPosition;
		bInfo.StartFlyBulletPosition = this.LateUpdateStartBulletPosition;
		// Aims from the soldier's position to 2 units below the target's pivot, then adds up to
		// 0.05 of jitter on each axis to the unit vector.
		bInfo.Direction = (this.agent.TargetTransform.position - this.transform.position - Vector3.up * 2).normalized + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f));

		this.bulletController.GetBullet(TypeWeapon.Ak47, this.transform).StartShow(bInfo, this.transform);

		// Resubscribing ties the next shot to the agent's next in-range, facing report.
		this.agent.TargetCompleteEvent += EndWalkToTargetHandler;
	}
	
	public void EndWalkToRunAwayTargetHandler()
	{
		this.agent.TargetCompleteEvent -= EndWalkToRunAwayTargetHandler;
		
		this.RunAwayTarget.SetParent(this.transform);
		
		if(this.ActiveBattleUnit != null)
		{
			this.anim.SetBool("Walk", false);
			this.agent.StopFollowingTransform();
			// Resumes the chase at stop distance 30, and the refill below starts a fresh burst of
			// 5 to 9 shots.
			this.agent.StartFollowingTransform(ActiveBattleUnit.GetTranform(), 5, 30);
			this.agent.TargetCompleteEvent += EndWalkToTargetHandler;
			
			this.Shoots = Random.Range(5, 10);
		}
	}

	public override void EnemyIsDie(IBattleUnit enemy)
	{
		RunAwayTarget.SetParent(this.transform);
		base.EnemyIsDie(enemy);
	}

	public override void LateUpdate()
	{
		base.LateUpdate();
		LateUpdateStartBulletPosition = StartBulletPosition.position;
	}

	public void CopyPositionsLiveToDieObjects()
	{
		List<Transform> LTransformsLive = new List<Transform>();
		List<Transform> LTransformsDie = new List<Transform>();

		LiveEnemy.GetComponentsInChildren<Transform>(true, LTransformsLive);
		DieEnemy.GetComponentsInChildren<Transform>(true, LTransformsDie);

		// Transforms are paired by hierarchy order, inactive ones included, so both models need
		// the same structure; if the counts differ nothing is copied, and only positions are
		// copied.
		if(LTransformsLive.Count == LTransformsDie.Count)
			for(int i = 0; i < LTransformsDie.Count; i++)
				LTransformsDie[i].position = LTransformsLive[i].position;
	}
}
