/*
 * A melee enemy built on BaseEnemy: it scans a sphere in front of itself for the player or hostile
 * enemy types, then chases the target through MyNavMeshAgent and strikes on arrival. Walk
 * animation flags follow the base stay and walk transitions. Combat runs as a loop: arrival
 * triggers the Attack animation, the animation's end deals 10 damage via SendMessage, and the
 * arrival handler is re-armed while the target remains.
 */
using System;
using UnityEngine;

public class BigSpiderEnemy : BaseEnemy {

    public override void LookForward() {
        if(!visibleHandler.IsVisible) {
            return;
        }
        // The sphere sits multiplyVision ahead and 1.5 up; with a cast distance of zero only
        // colliders overlapping that sphere are reported.
        RaycastHit[] hits = Physics.SphereCastAll(transform.position + transform.forward * multiplyVision + transform.up * 1.5f,  radiusVision,  transform.forward, 0);
        foreach(var hit in hits) {
            if(hit.transform == transform) continue;
            if(hit.transform.CompareTag("Player")) {
                if (stateAI != StateAI.Attack) {
                    StartAttacking(hit.transform);
                }
            } else if(hit.transform.CompareTag("Enemy")) {
                // Enemies whose type is listed in FriendEnemy are ignored.
                if(FriendEnemy.Contains(hit.transform.GetComponent<BaseEnemy>().typeEnemy)) continue;
    
                if (stateAI != StateAI.Attack) {
                    StartAttacking(hit.transform);
                }
            }
        }
    }

    public override void Init() {
        base.Init();
        // Health is restored from DefaultHealthEnemy on every respawn, after the base setup.
        HealthEnemy = DefaultHealthEnemy;
    }

    #region Life cycle

    public override void DeathStart () {
        base.DeathStart();
        anim.SetBool ("Dead", true);
    }

    #endregion

    #region AI implementation

    /// <summary>
    /// Start Stay Enemy
    /// </summary>
    public override void StartStay() {
        base.StartStay();
        anim.SetBool("Walk", false);
    }

    public override void EndStay() {
        base.EndStay ();
        anim.SetBool ("Walk", false);
    }

    /// <summary>
    /// Start Walk Enemy
    /// </summary>
    public override void StartWalk() {
        base.StartWalk ();
        anim.SetBool ("Walk", true);
    }

    public override void EndWalk() {
        base.EndWalk ();
        anim.SetBool ("Walk", false);
    }

    public override void StartAttacking(Transform target) {
        if(stateAI != StateAI.Attack) {
            ActiveBattleUnit = target.GetComponent<IBattleUnit>();
            // Nothing starts if the target already reports itself dead.
            if (!ActiveBattleUnit.AreYouDie()) {
                ActiveBattleUnit.SayMeWhenYouDie(EnemyIsDie);
                // The idle loop stops and IsActiveMob is set, so LookForward and visibility
                // changes leave the chase alone.
                StopAIProcess();
                stateAI = StateAI.Attack;
                IsActiveMob = true;
                anim.enabled = true;
                anim.SetBool("Walk", true);
                agent.TimeWait = 0;
                agent.CheckLost = true;
                agent.ILostTargetEvent += StopAttacking;
                agent.StartFollowingTransform(target, 8.5f, 12);
                agent.TargetCompleteEvent += EndWalkToTargetHandler;
            }
        }
    }

    public void EndWalkToTargetHandler() {
        agent.TargetCompleteEvent -= EndWalkToTargetHandler;

        EndAnimationStepEvent += EndAttackHanler;
        anim.SetTrigger("Attack");

        sounds.PlayAttack();
    }

    public override void EndAttackHanler() {
        EndAnimationStepEvent -= EndAttackHanler;
        if(agent.TargetTransform == null) return;
        agent.TargetTransform.SendMessage("Damage", new object[] {10f, transform}, SendMessageOptions.DontRequireReceiver);
        // Subscribing again makes the next arrival strike again, looping the attack, unless the blow
        // killed the target and so ended the fight.
        if(agent.TargetTransform != null) agent.TargetCompleteEvent += EndWalkToTargetHandler;
    }

    /// <summary>
    /// Overrides the base EnemyIsDie without clearing ActiveBattleUnit.
    /// </summary>
    public override void EnemyIsDie(IBattleUnit enemy) {
        // Unsubscribes through ActiveBattleUnit rather than the argument, and unlike the base
        // leaves agent.CheckLost unchanged.
        agent.ILostTargetEvent -= StopAttacking;
        ActiveBattleUnit.YouDieIDontRememberyou(EnemyIsDie);
        stateAI = StateAI.None;
        if(IsDeath) {
            return;
        }
        agent.StopFollowingTransform();
        EndAnimationStepEvent -= EndAttackHanler;
        anim.Rebind();
        IsActiveMob = false;
        agent.TargetCompleteEvent += EndWinWalk;
        StartWalk();
    }
    #endregion
}
