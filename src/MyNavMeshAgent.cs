/*
 * Wraps a NavMeshAgent as a mover with three states: idle with an optional countdown, going to a
 * fixed point, or chasing a transform. Each FixedUpdate runs the current state's completion test
 * and raises TargetCompleteEvent. The chase also raises ILostTargetEvent when no arrival has
 * happened for secondBeforLostTarget seconds. Destinations pass through GetVector3Target, so the
 * agent is sent to a point the navmesh can reach.
 */
using UnityEngine;

public class MyNavMeshAgent : MonoBehaviour {

	#region INIT

	Vector3 TargetVector3;
	public Transform TargetTransform;
	float Speed;
	public StateNavMeshAgent stateAgent;
	public NavMeshAgent agent;

	public System.Action TargetCompleteEvent;
	public System.Action ILostTargetEvent;
	public float DistanceToTarget;

	NavMeshPath PathHelper;

	public enum StateNavMeshAgent
	{
		WithoutTarget,
		HasTargetVector3,
		HasTargetTransform
	}


	#endregion

	#region Public Methods
	/// <summary>
	/// Idle countdown in seconds; only values above 0 count down, so 0 or -1 never raise
	/// completion.
	/// </summary>
	public float TimeWait = -1;
	public float secondBeforLostTarget;
	[HideInInspector]
	public bool CheckLost;
	float nowLostSecond;
	
	public void Start()
	{
		PathHelper = new NavMeshPath();
	}

	public void AgentDie()
	{
		// Only the completion event is dropped here; ILostTargetEvent and CheckLost keep their
		// values.
		TargetCompleteEvent = null;
		TargetVector3 = Vector3.zero;
		TargetTransform = null;
		Speed = 0;
		stateAgent = StateNavMeshAgent.WithoutTarget;
		TimeWait = -1;
		
		agent.stoppingDistance = 0;
		agent.speed = 0;
		agent.SetDestination(this.transform.position);
		agent.ResetPath();
	}

	public void StartFollowingTransform(Transform target, float speed, float stopDistance)
	{
		agent.autoBraking = false;
		agent.speed = Speed = speed;
		agent.stoppingDistance = stopDistance;
		TargetTransform = target;

		// Clears any earlier subscriber, so callers subscribe after calling this.
		TargetCompleteEvent = null;
		
		stateAgent = StateNavMeshAgent.HasTargetTransform;

		nowLostSecond = Time.time;
	}
	public void StopFollowingTransform()
	{
		agent.autoBraking = true;
		agent.speed = 0;
		agent.stoppingDistance = 0;
		
		// ResetPath needs an active agent, which is why this guard is here.
		if(this.gameObject.activeInHierarchy)
			agent.ResetPath();

		TargetCompleteEvent = null;
		TargetTransform = null;
		stateAgent = StateNavMeshAgent.WithoutTarget;
	}
	
	public void StartGoingTo(Vector3 target, float speed)
	{
		agent.autoBraking = false;
		agent.speed = Speed = speed;
		
		if(this.gameObject.activeInHierarchy)
			agent.SetDestination(GetVector3Target(target));
		
		stateAgent = StateNavMeshAgent.HasTargetVector3;
	}
	
	public void StartStay()
	{
		agent.autoBraking = true;
		agent.speed = Speed = 0;
		stateAgent = StateNavMeshAgent.WithoutTarget;
		
		// Integer range, so the pause is 2, 3 or 4 seconds.
		TimeWait = Random.Range(2, 5);
	}
	#endregion
	#region Private Methods
	void FixedUpdate()
	{
		if(stateAgent == StateNavMeshAgent.HasTargetVector3)
		{
			// The reset below runs after the event, so any path or state a handler sets here is
			// cleared.
			if((DistanceToTarget = Vector3.Distance(transform.position, agent.destination)) < 5)
			{
				if(TargetCompleteEvent != null)
					TargetCompleteEvent();
				
				agent.autoBraking = true;
				agent.speed = 0;
				agent.ResetPath();
				stateAgent = StateNavMeshAgent.WithoutTarget;
			}
		}else if(stateAgent == StateNavMeshAgent.WithoutTarget)
		{
			if(TimeWait > 0)
			{
				TimeWait -= Time.deltaTime;
				
				if(TimeWait <= 0)
				{
					TimeWait = -1;
					stateAgent = StateNavMeshAgent.WithoutTarget;
					if(TargetCompleteEvent != null)
						TargetCompleteEvent();
				}
			}
		}else if(stateAgent == StateNavMeshAgent.HasTargetTransform)
		{
			// Completes within stoppingDistance + 1, and only once facing within 13 degrees on the
			// level plane; for example, stop distance 30 completes at 31 units or nearer. When in
			// range but turned away, nothing changes until the turning in LateUpdate closes the
			// angle.
			if((DistanceToTarget = Vector3.Distance(transform.position, TargetTransform.position)) <= agent.stoppingDistance+1 ){
				
				if(Quaternion.Angle(this.transform.rotation, Quaternion.LookRotation(TargetTransform.position.SetY(this.transform.position.y) - this.transform.position)) < 13)
				{
					if(TargetCompleteEvent != null)
						TargetCompleteEvent();

					agent.autoBraking = true;
					agent.speed = 0;
					agent.ResetPath();
					
					// Arrival restarts the lost-target timer.
					nowLostSecond = Time.time;
				}
				
			}else{
				
				this.agent.autoBraking = false;
				this.agent.speed = Speed;
				
				agent.SetDestination(GetVector3Target(TargetTransform.position.SetY(transform.position.y)));
				
				// Raised on every fixed step while the condition holds, not just once.
				if(CheckLost && Time.time - nowLostSecond > secondBeforLostTarget)
					if(ILostTargetEvent != null)
						ILostTargetEvent();
			}
		}
	}
	
	void LateUpdate()
	{
		if(stateAgent == StateNavMeshAgent.WithoutTarget){
			return;
		}else if(stateAgent == StateNavMeshAgent.HasTargetTransform){
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(TargetTransform.position - transform.position), Time.deltaTime * 5);
		}
	}

	Vector3 GetVector3Target(Vector3 target)
	{
		if(PathHelper == null)
			PathHelper = new NavMeshPath();
		
		NavMesh.CalculatePath(transform.position, target, 1, PathHelper);
		if(PathHelper.corners.Length > 0)
		{
			return PathHelper.corners[PathHelper.corners.Length-1];
		}else
		{
			// With no path at all, the raw target is shifted by 1 or 2 units on x and on z.
			return target + new Vector3(Random.Range(1, 3), 0, Random.Range(1, 3));
		}
	}

	#endregion
}
