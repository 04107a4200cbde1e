/*
 * Drives zombie perception, the attack loop and animation. LookForward finds a target, and
 * StartAttacking enters the attack state, subscribes to the target's death and the agent's
 * lost-target event, and sets the agent following. Each time the agent reaches the target,
 * EndWalkToTargetHandler triggers an attack. When the attack animation ends, the handler
 * re-subscribes, so attacks repeat while a target remains. EnemyIsDie unwinds those subscriptions
 * and sends the zombie walking.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class ZombieEnemy : BaseEnemy
{
    public CapsuleCollider collider;
    public override void LookForward()
    {
        if (!visibleHandler.IsVisible) return;
        // A zero-distance sphere cast works as an overlap test centred multiplyVision ahead of the
        // zombie and 1.5 units up.
        RaycastHit[] results = Physics.SphereCastAll(transform.position + transform.forward * multiplyVision + transform.up * 1.5f, radiusVision, transform.forward, 0);
        for (int i = 0; i < results.Length; i++)
        {
            if (results[i].transform == transform) continue;
            if (results[i].transform.CompareTag("Player")) 
            {
                if(stateAI != StateAI.Attack) StartAttacking(results[i].transform);
            }else if (results[i].transform.CompareTag("Enemy"))
            {
                // Enemies whose type is in FriendEnemy are skipped, and any other enemy is
                // attacked like the player.
                if (FriendEnemy.Contains(results[i].transform.GetComponent<BaseEnemy>().typeEnemy)) continue;
                if (stateAI != StateAI.Attack) StartAttacking(results[i].transform);
            }
        }
    }
    public override void Init()
    {
        base.Init();
        HealthEnemy = DefaultHealthEnemy;
        collider.isTrigger = false;
    }
    public override void DeathStart()
    {
        base.DeathStart();
        collider.isTrigger = true;
        anim.SetBool("Death",true);
    }
    public override void StartStay()
    {
        base.StartStay();
        anim.SetBool("Walk", false);
    }

    public override void EndStay()
    {
        base.EndStay();
        anim.SetBool("Walk", false);
    }

    public override void StartWalk()
    {
        base.StartWalk();
        anim.SetBool("Walk", true);
        anim.SetFloat("SpeedWalk", 1);
    }

    public override void EndWalk()
    {
        base.EndWalk();
        anim.SetBool("Walk", false);
    }
    public override void StartAttacking(Transform target)
    {
        if (stateAI != StateAI.Attack)
        {
            ActiveBattleUnit = target.GetComponent<IBattleUnit>();
            if (!ActiveBattleUnit.AreYouDie())
            {
                ActiveBattleUnit.SayMeWhenYouDie(EnemyIsDie);
                StopAIProcess();
                stateAI = StateAI.Attack;
                IsActiveMob = true;
                anim.enabled = true;
                anim.SetBool("Walk", true);
                anim.SetFloat("SpeedWalk", 3);
                agent.TimeWait = 0;
                agent.CheckLost = true;
                agent.ILostTargetEvent += StopAttacking;
                agent.StartFollowingTransform(target, 3, 4);//параметры дистанция напрвления дистанция для возможности атаковать
                agent.TargetCompleteEvent += EndWalkToTargetHandler;
            }
        }
    }
    public void EndWalkToTargetHandler()
    {
        // Unsubscribes before attacking, so reaching the target again does nothing until the
        // animation end runs EndAttackHanler and re-adds this handler.
        agent.TargetCompleteEvent -= EndWalkToTargetHandler;
        EndAnimationStepEvent += EndAttackHanler;
        anim.SetTrigger("Attack");
        sounds.PlayAttack();
    }
    public void AttackingStep(float damage)
    {
        agent.TargetTransform.SendMessage("Damage", new object[] { damage, transform }, SendMessageOptions.DontRequireReceiver);
    }
    public override void EndAttackHanler()
    {
        EndAnimationStepEvent -= EndAttackHanler;
        // With no target left the loop stops here, and TargetCompleteEvent stays unsubscribed.
        if(agent.TargetTransform == null) return;
        agent.TargetCompleteEvent += EndWalkToTargetHandler;
    }
    public override void EnemyIsDie(IBattleUnit enemy)
    {
        agent.ILostTargetEvent -= StopAttacking;
        ActiveBattleUnit.YouDieIDontRememberyou(EnemyIsDie);
        stateAI = StateAI.None;
        // Subscriptions and state are cleared first, so a zombie that is already dead still stops
        // listening but skips the walk away.
        if (IsDeath) return;
        agent.StopFollowingTransform();
        EndAnimationStepEvent -= EndAttackHanler;
        anim.Rebind();
        IsActiveMob = false;
        agent.TargetCompleteEvent += EndWinWalk;
        StartWalk();
    }
}
