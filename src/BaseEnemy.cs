/*
 * Shared behaviour for pooled enemies: health and damage, death with a respawn delay, and a
 * coroutine-driven idle loop that alternates standing and walking to points supplied by
 * GetPointToWalk. Subclasses override LookForward and StartAttacking to enter combat.
 * Animation-end notifications arrive through EndAnimationClip and are dispatched via
 * EndAnimationStepEvent, to which damage, death and attack steps subscribe and then unsubscribe
 * themselves. Movement completion comes back through MyNavMeshAgent.TargetCompleteEvent, which
 * likewise carries one handler per pending step. Visibility changes pause or resume the idle loop
 * and the animator unless the enemy is engaged in combat (IsActiveMob).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(MyNavMeshAgent))]
public class BaseEnemy : MonoBehaviour, IBattleUnit {

    //current state of enemy AI 
    public StateAI stateAI;
    public List<TypeFauna> FriendEnemy;
    public TypeFauna typeEnemy;
    public MyNavMeshAgent agent;

    public float speed;
    public Animator anim;

    public bool IsActiveMob = false;
    public float DefaultHealthEnemy;
    /// <summary>
    /// Health the enemy.
    /// </summary>
    [HideInInspector]
    public float HealthEnemy;

    /// <summary>
    /// Fires when enemy is idie
    /// </summary>
    public Action<IBattleUnit> IdieEvent;

    protected bool IsDeath = false;
    public Action EndAnimationStepEvent;

    public Func<Vector3> GetPointToWalk;

    public VisibleHandler visibleHandler;

    public IBattleUnit ActiveBattleUnit;

    public EnemySoundsComponent sounds;
    /// <summary>
    /// True once Time.time reaches the moment recorded at death; EnemyController only reuses a
    /// pooled enemy while this holds.
    /// </summary>
    public bool IsReadyToLive { get { return Time.time >= NowTimeForRessuraction; } }
    public float TimeForRessuraction;
    protected float NowTimeForRessuraction;

    public float multiplyVision;
    public float radiusVision;

    float TimeToRaycast = -3;

    /// <summary>
    /// Called each time the enemy is taken from the pool. Unsubscribing before subscribing keeps
    /// VisibleChanged attached once even though the same instance is initialised again on every
    /// respawn.
    /// </summary>
    public virtual void Init() {
        IsDeath = false;
        stateAI = StateAI.None;
        visibleHandler.VisibleChangedEvent -= VisibleChanged;
        visibleHandler.VisibleChangedEvent += VisibleChanged;
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public virtual void Reset() {
        IsDeath = false;
        // Rebind returns the animator to its default state, clearing parameters set during the
        // previous life.
        anim.Rebind();
    }

    /// <summary>
    /// Notification for event
    /// </summary>
    public void EndAnimationClip() {
        if(EndAnimationStepEvent != null) {
            EndAnimationStepEvent();
        }
    }

    #region GetDamage
    /// <summary>
    /// Applies damage received from an attacker
    /// </summary>
    public virtual void Damage(object[] damageParam) {
        if(IsDeath) return;

        // damageParam is expected as {float damage, Transform attacker}, matching the payload
        // BigSpiderEnemy sends through SendMessage.
        float damage = (float)damageParam[0];
        Transform targetTransform = (Transform)damageParam[1];

        if(!IsDeath) {
            HealthEnemy -= damage;
            EndAnimationStepEvent += DamageEnd;
        }  

        // Example: with 25 health, a hit of 10 leaves 15, plays the hurt sound and starts fighting
        // the attacker unless already attacking; a hit of 30 clamps health to 0 and starts death.
        if(HealthEnemy <= 0) {
            HealthEnemy = 0;
            DeathStart();
            sounds.PlayDeath();
        } else {
            sounds.PlayDamage();
            if (stateAI != StateAI.Attack) {
                StartAttacking(targetTransform);
            }
        }
    }

    public virtual void DamageEnd() {
        EndAnimationStepEvent -= DamageEnd;
    }
    #endregion

    #region Death
    public virtual void DeathStart() {
        Debug.Log("DeathStart " + name + " " + Time.time);
        // IdieEvent fires before IsDeath is set; its subscribers include EnemyController, which
        // puts this enemy back in its pool, and any enemy fighting it.
        if(IdieEvent != null) {
            IdieEvent(this);
        }
        // DeathEnd runs when the death animation reports its end through EndAnimationClip. Example
        // for the delay below: with TimeForRessuraction 60 and death at 100 s, IsReadyToLive
        // becomes true at 160 s.
        EndAnimationStepEvent += DeathEnd;
        // The enemy cannot be spawned again until TimeForRessuraction seconds have passed.
        NowTimeForRessuraction = Time.time + TimeForRessuraction;
        agent.AgentDie();
        IsDeath = true;
    }


    /// <summary>
    /// Keeps the corpse in place for five seconds, then hides it and resets the animator so the
    /// pooled instance is ready for reuse.
    /// </summary>
    IEnumerator StartWaitBeforeDie() {
        yield return new WaitForSeconds(5);
        gameObject.SetActive(false);
        Reset();
        IsActiveMob = false;
    }

    public virtual void DeathEnd() {
        DropController.Instance.DropLoot(this);
        EndAnimationStepEvent -= DeathEnd;

        // Started by name, so the string has to match the coroutine method exactly.
        StartCoroutine("StartWaitBeforeDie");
    }
    #endregion

    /// <summary>
    /// Targets are only searched for while the enemy is not already engaged.
    /// </summary>
    public virtual void FixedUpdate() {               
        if(Time.time - TimeToRaycast > 1) {
            if(!IsActiveMob)
                LookForward();
        }
    }

    public virtual void LookForward() {

    }

    #region AI

    public virtual void StartAttacking(Transform target) {
        
    }

    public virtual void StopAttacking() {
        // Routes the agent's lost-target notification into the same cleanup as the target dying.
        EnemyIsDie(ActiveBattleUnit);
    }


    /// <summary>
    /// Reached from the target's IdieEvent or from StopAttacking. It detaches both subscriptions,
    /// then, only if this enemy is itself alive, drops the chase, resets the animator and walks to
    /// a fresh point; EndWinWalk restarts the idle loop on arrival.
    /// </summary>
    public virtual void EnemyIsDie(IBattleUnit enemy) {
        agent.ILostTargetEvent -= StopAttacking;
        enemy.YouDieIDontRememberyou(EnemyIsDie);
        if(ActiveBattleUnit == enemy) ActiveBattleUnit = null;
        stateAI = StateAI.None;
        if(IsDeath) {
            return;
        }
        agent.StopFollowingTransform();
        EndAnimationStepEvent -= EndAttackHanler;
        anim.Rebind();
        IsActiveMob = false;
        agent.CheckLost = false;
        // StartWalk also subscribes EndWalk, so arrival fires both handlers.
        agent.TargetCompleteEvent += EndWinWalk;
        StartWalk();
    }

    public virtual void EndWinWalk() {
        agent.TargetCompleteEvent -= EndWinWalk;

        ContinueAIProcess();

        stateAI = StateAI.None;
    }

    public virtual void EndAttackHanler() {
    }

    public void ChangeActivity(bool activity) {
        gameObject.SetActive (activity);
        // AI resumes only when the object is enabled and visible; every other case stops the loop.
        if(activity && visibleHandler.IsVisible) { 
            ContinueAIProcess();
        }
        else { 
            StopAIProcess();
        }
    }

    public virtual void ContinueAIProcess() {

        // Started by name so StopAIProcess can stop it with the same string.
        StartCoroutine("LifeAI");
    }

    public virtual void StopAIProcess() {
        StopCoroutine("LifeAI");
    }

 
	/// <summary>
	/// Once a second, if no activity is running, Random.Range(1, 3) yields 1 or 2 cast to StateAI;
	/// Stay begins a pause and the other value begins a walk. Each End handler resets stateAI to
	/// None, so the next tick chooses again.
	/// </summary>
	protected virtual IEnumerator LifeAI() {
        WaitForSeconds wait = new WaitForSeconds(1);
        while(true) {
            if(stateAI == StateAI.None) {
                stateAI = (StateAI)UnityEngine.Random.Range(1, 3);
                if(stateAI == StateAI.Stay) StartStay();
                else StartWalk();
            }
            yield return wait;
        }
    }


    /// <summary>
    /// Start Stay Enemy
    /// </summary>
    public virtual void StartStay() {
        agent.TargetCompleteEvent += EndStay;
        agent.StartStay();

        sounds.PlayIdle();

        stateAI = StateAI.Stay;
    }

    public virtual void EndStay() {
        agent.TargetCompleteEvent -= EndStay;

        stateAI = StateAI.None;
    }

    /// <summary>
    /// Start Walk Enemy
    /// </summary>
    public virtual void StartWalk() {
        agent.TargetCompleteEvent += EndWalk;

        // Keeps drawing points until one lies at least 30 units away, so a walk never targets a
        // spot next to the enemy.
        do {
            NextPoint = GetPointToWalk();
        }while (Vector3.Distance(transform.position, NextPoint) < 30);

        agent.StartGoingTo(NextPoint, speed);

        sounds.PlayWalk();

        stateAI = StateAI.Walk;
    }

    public virtual void EndWalk() {
        Debug.Log("EndWalk");

        agent.TargetCompleteEvent -= EndWalk;

        stateAI = StateAI.None;
    }
    #endregion

    /// <summary>
    /// Last walk destination, drawn each frame as a debug line.
    /// </summary>
    Vector3 NextPoint = Vector3.zero;
    public virtual void LateUpdate() {
        Debug.DrawLine(transform.position, NextPoint, Color.black);
    }

    #region IBattleUnit implementation

    public Transform GetTranform() {
        return transform;
    }

    public void SayMeWhenYouDie(Action<IBattleUnit> method) {
        IdieEvent += method;
    }

    public void YouDieIDontRememberyou(Action<IBattleUnit> method) {
        IdieEvent -= method;
    }

    public bool AreYouDie() {
        return IsDeath;
    }

    /// <summary>
    /// Off-screen idle enemies stop their AI and animator, while engaged enemies keep running so a
    /// chase is not interrupted. A dead enemy is not restarted by becoming visible.
    /// </summary>
    void VisibleChanged(bool value) {
        if (value)
        {
            if (!IsActiveMob && !IsDeath)
            {
                ContinueAIProcess();

                anim.enabled = true;
            }
        }
        else
        {
            if (!IsActiveMob)
            {
                StopAIProcess();
                anim.enabled = false;
            }
        }
    }
    #endregion

    #region Drop

    public virtual void StartDropResources() {
    }

    #endregion
}
