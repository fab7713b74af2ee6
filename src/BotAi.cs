/*
 * Drives a computer-controlled ship or submarine through a small state machine. Start calls
 * SetState with the default state, and each Update runs ManageCurrentState, which dispatches to
 * moving, attacking or sinking, then calls MoveShipForward(0) so the ship slows to a stop when
 * nothing moved it that frame. Detection spheres call EnemyEnteredDetectionSphere and
 * EnemyLeftDetectionSphere to set the seeEnemy, canTorpedo and canBomb flags, and
 * SelectAttackTactics turns those flags into an attack sub-state. Waypoints report arrival through
 * ReachWayPoint, which advances the patrol and re-enters the default state. Die locks the bot into
 * the dead state, which sinks the hull.
 */
using UnityEngine;
using BraroLia;
using UnityEngine.AI;

public class BotAi : MonoBehaviour
{
	/// <summary>
	/// Submarine bots dive in Dive and ask PointsAI for submarine search points.
	/// </summary>
	public BotType botType = BotType.ship;
	public enum BotType
	{
		ship,
		submarine,
	}

	/// <summary>
	/// Reset to stateTimerCheck (300 s) by every SetState call; ManageStateTimer counts it down and
	/// treats expiry as reaching a waypoint target.
	/// </summary>
	float stateTimer;
	public enum State
	{
		idle,
		movingToTarget,
		patrol,
		escort,
		attack,
		thinking,
		lookingForEnemy,
		dead = 666,
	}
	public State currentState;
	public State defaultState;
	public Transform target;
	/// <summary>
	/// Advances on each reached waypoint in movingToTarget or patrol; SetState(patrol) takes it
	/// modulo defaultTargets.Length, so with 3 targets an index of 4 selects defaultTargets[1].
	/// </summary>
	private int patrolIndex = 0;
	public Transform[] defaultTargets;
	public Transform[] myEscortPoints;
	[Header("Attack, my captain!")]
	public AttackState attackState;
	public enum AttackState
	{
		notAttacking,
		movingToEnemy,
		stayAndFire,
		barrelBarrage,
	}
	HitDetector hitDetector;
	public Transform shootingPoint;
	public GameObject torpedePrefab;
	public GameObject bombPrefab;
	/// <summary>
	/// Holds the Time.time of the last launch; starting at 0, the first torpedo can fire only once
	/// Time.time passes the 10 s cooldown.
	/// </summary>
	float torpedeTimer;
	float torpedeCoolDown = 10f;
	float bombTimer;
	float bombCoolDown = 5f;
	/// <summary>
	/// The matching flag is set, the enemy becomes the target, and the state is forced to attack
	/// before tactics are chosen.
	/// </summary>
	public void EnemyEnteredDetectionSphere(Transform enemy, SphereDetector.DetectorType detectorType)
	{
		switch (detectorType)
		{
			case SphereDetector.DetectorType.spot:
				seeEnemy = true;
				// In lookingForEnemy the target is the point obtained from PointsAI in SetState,
				// so it is destroyed before the enemy replaces it.
				if (currentState == State.lookingForEnemy && target)
				{
					Destroy(target.gameObject);
				}
				break;
			case SphereDetector.DetectorType.torpedoAttacks:
				canTorpedo = true;
				break;
			case SphereDetector.DetectorType.bombAttacks:
				canBomb = true;
				break;
		}

		target = enemy;

		SetState(State.attack);
		SelectAttackTactics();
	}
	/// <summary>
	/// The spot case assigns currentState directly and skips SetState's target selection; the
	/// following SelectAttackTactics call picks a new target through SetState only when no flag is
	/// left set.
	/// </summary>
	public void EnemyLeftDetectionSphere(SphereDetector.DetectorType detectorType)
	{
		switch (detectorType)
		{
			case SphereDetector.DetectorType.spot:
				seeEnemy = false;
				currentState = defaultState;
				break;
			case SphereDetector.DetectorType.torpedoAttacks:
				canTorpedo = false;
				break;
			case SphereDetector.DetectorType.bombAttacks:
				canBomb = false;
				break;
		}

		SelectAttackTactics();
	}
	bool seeEnemy;
	bool canTorpedo;
	bool canBomb;
	public Animator animator;
	private Vector3 defaultPosition;
	private Vector3 dieRotat;
	float speed;
	[Header("Stats")]
	public float angleSpeed = 20f;
	public float maxSpeed = 5f;
	float maxDivingSpeed = 2f;
	bool alreadyMoved = false;
	[Header("Stuff")]
	public GameObject explosion;
	/// <summary>
	/// Only arrival at the current target counts: patrol and movingToTarget advance the index,
	/// lookingForEnemy destroys its search point, and SetState(defaultState) then picks the next
	/// target.
	/// </summary>
	public void ReachWayPoint(Transform wayPoint)
	{
		if (wayPoint == target)
		{
			if (currentState == State.movingToTarget || currentState == State.patrol)
			{
				patrolIndex++;
			}
			else if (currentState == State.lookingForEnemy)
			{
				Destroy(target.gameObject);
			}

			SetState(defaultState);
		}

		Debug.Log("Reach waypoint!");
	}
	Vector3 lookToTarget;
	Vector3 lookRot;
	Quaternion targetRotation;
	Vector3 targetDivingPosition;
	/// <summary>
	/// Disables navigation, sets both states to dead so SetState can no longer change them, removes
	/// trigger colliders and escort points, clears the tag, adds 20 to the level score and destroys
	/// the bot after 30 s.
	/// </summary>
	public void Die()
	{
		agent.enabled = false;
		maxSpeed = 0f;
		currentState = State.dead;
		defaultState = State.dead;
		foreach (Collider collider in GetComponentsInChildren<Collider>())
		{
			if (collider.isTrigger)
			{
				// Trigger colliders are lifted 999 units before being destroyed 0.1 s later.
				collider.transform.position += Vector3.up * 999f;
				Destroy(collider.gameObject, 0.1f);
			}
		}
		target = null;
		for (int i = 0; i < myEscortPoints.Length; i++)
		{
			if (myEscortPoints[i])
			{
				Destroy(myEscortPoints[i].gameObject);
			}
		}
		tag = "Untagged";
		if (explosion)
		{
			GameObject go = Instantiate(explosion, transform);
			go.transform.localPosition = Vector3.zero;
		}
		if (animator)
		{
			animator.SetTrigger("Die");
		}

		FindObjectOfType<GameManager>().scoresOnCurrentLevel += 20;

		Destroy(gameObject, 30f);
		// A random axis of length 13, used by ActionSink as a tumble in degrees per second.
		dieRotat = Random.onUnitSphere * 13f;
	}
	public NavMeshAgent agent;
	bool inDeepStuck;
	public LayerMask groundOnly;
	private Transform tempTarget;
	private Vector3 targetPos;

	void Start()
	{
		// Falls back to the NavMeshAgent on this object when none is assigned in the inspector.
		if (!agent)
		{
			agent = GetComponent<NavMeshAgent>();
		}
		hitDetector = GetComponent<HitDetector>();

		SetState(defaultState);
	}
	void Update()
	{
		// Reset each frame so the first MoveShipForward call in the frame wins; the trailing
		// MoveShipForward(0f) only takes effect when no state action moved the ship.
		alreadyMoved = false;
		ManageCurrentState();

		MoveShipForward(0f);
	}
	void ManageStateTimer()
	{
		stateTimer -= Time.deltaTime;

		// Requires a non-null target.
		if (stateTimer < 0f && target.GetComponent<WayPoint>())
		{
			ReachWayPoint(target);
		}
	}
	/// <summary>
	/// Picks a target for the new state: a random default target, the next patrol target, a fresh
	/// PointsAI point, or the first default target for escort. movingToTarget, patrol and escort
	/// need a non-empty defaultTargets.
	/// </summary>
	void SetState(State newCurrentState)
	{
		if (currentState != State.dead)
		{
			switch (newCurrentState)
			{
				case State.movingToTarget:
					target = defaultTargets[Random.Range(0, defaultTargets.Length)];
					break;
				case State.patrol:
					target = defaultTargets[patrolIndex % defaultTargets.Length];
					break;
				case State.lookingForEnemy:
					target = PointsAI.Instance.newRandomTargetPoint(this.botType == BotType.submarine);
					break;
				case State.escort:
					if (defaultTargets[0])
					{
						target = defaultTargets[0];
					}
					else
					{
						// An escort with no first target permanently switches the default to
						// searching, so later returns to default also search.
						defaultState = State.lookingForEnemy;
						SetState(defaultState);
						return;
					}
					break;
			}

			currentState = newCurrentState;
		}
		// Runs even for dead bots.
		stateTimer = stateTimerCheck;
	}
	float stateTimerCheck = 300f;
	void ManageCurrentState()
	{
		switch (currentState)
		{
			case State.idle:
				break;
			case State.movingToTarget:
				ActionMove();
				break;
			case State.patrol:
				ActionMove();
				break;
			case State.escort:
				ActionMove();
				break;
			case State.attack:
				ManageAttack();
				break;
			case State.thinking:
				break;
			case State.lookingForEnemy:
				ActionMove();
				break;
			case State.dead:
				ActionSink();
				break;
		}
	}
	/// <summary>
	/// stayAndFire does not move the ship, so the Update fallback brings it to a halt.
	/// barrelBarrage steers only toward targets roughly ahead, drops bombs on cooldown and runs at
	/// full speed.
	/// </summary>
	void ManageAttack()
	{
		switch (attackState)
		{
			case AttackState.notAttacking:
				break;
			case AttackState.movingToEnemy:
				ActionMove();
				break;
			case AttackState.stayAndFire:
				ActionFireTorpede();
				break;
			case AttackState.barrelBarrage:
				RotateShipTowardsTarget(true);
				ActionDropBomb();
				MoveShipForward(maxSpeed);
				break;
		}
	}
	/// <summary>
	/// Torpedoes take priority over bombs, and bombs over approach; with torpedo and bomb both in
	/// range the result is stayAndFire. With no flags set, attackState is left as it was and the
	/// bot returns to its default state.
	/// </summary>
	void SelectAttackTactics()
	{
		if (canTorpedo)
		{
			attackState = AttackState.stayAndFire;
		}
		else if (canBomb)
		{
			attackState = AttackState.barrelBarrage;
		}
		else if (seeEnemy)
		{
			attackState = AttackState.movingToEnemy;
		}
		else
		{
			SetState(defaultState);
		}
	}
	void ActionMove()
	{
		RotateShipTowardsTarget(false);
		MoveShipForward(maxSpeed);
	}
	void ActionFireTorpede()
	{
		// A launch at Time.time 12 blocks the next one until Time.time exceeds 22.
		if (Time.time > torpedeTimer + torpedeCoolDown)
		{
			torpedeTimer = Time.time;
			LaunchTorpede();
		}
	}
	void ActionDropBomb()
	{
		if (Time.time > bombTimer + bombCoolDown)
		{
			bombTimer = Time.time;
			DropBomb();
		}
	}
	void ActionSink()
	{
		// Sinks 1 unit per second in world space while tumbling.
		transform.Translate(Vector3.down * Time.deltaTime, Space.World);
		transform.Rotate(dieRotat * Time.deltaTime);
	}
	void RotateShipTowardsTarget(bool ifTargetInfrontOnly = false)
	{
		if (agent)
		{
			// The hull's x and z are snapped to the agent transform, keeping its own height so
			// Dive controls depth.
			transform.position = new Vector3(agent.transform.position.x, transform.position.y, agent.transform.position.z);
			
			if (target)
			{
				if (agent.hasPath)
				{
					// corners[1] is the first corner after the start. It is read before the new
					// SetDestination, so it comes from an earlier request; with no path, targetPos
					// keeps its previous value.
					targetPos = agent.path.corners[1];
				}
				agent.SetDestination(target.position);
			}
		}
		else if (target)
		{
			targetPos = target.position;
		}
		

		if (target)
		{
			lookRot = (targetPos - transform.position).normalized;

			// Directions whose dot product with forward is below 0.2 (more than about 78 degrees
			// off) are ignored, and the ship keeps its heading.
			if (ifTargetInfrontOnly && Vector3.Dot(lookRot, transform.forward) < 0.2f)
			{
				lookRot = transform.forward;
			}
		}
		else
		{
			lookRot = transform.forward;
		}
		targetRotation = Quaternion.LookRotation(lookRot);
		// Only yaw is kept so the hull stays level; turning is capped at angleSpeed degrees per
		// second.
		targetRotation = Quaternion.Euler(0f, targetRotation.eulerAngles.y, 0f);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * angleSpeed);
	}
	void MoveShipForward(float targetSpeed)
	{
		if (!alreadyMoved)
		{
			// Speed changes by at most 1 unit per second each second, so going from 0 to a
			// maxSpeed of 5 takes 5 s.
			speed = Mathf.MoveTowards(speed, targetSpeed, Time.deltaTime);
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
			Dive();
			alreadyMoved = true;
		}
	}
	void CheckIfStuck()
	{
		if (target)
		{
			// Casts from the target back toward the bot for up to 400 units on ground layers; any
			// hit marks terrain between them.
			inDeepStuck = Physics.Raycast(target.position, transform.position - target.position, 400f, groundOnly);
			Debug.DrawLine(target.position, transform.position, Color.magenta, 0.1f);
		}
		else
		{
			inDeepStuck = false;
		}
	}
	void Dive()
	{
		// Submarines move toward the target's height but never above -55: a target at y -20 gives
		// a goal of -55, and one at -80 gives -80. When terrain blocks the view, the agent's
		// height is used instead, at 2 units per second.
		if (botType == BotType.submarine)
		{
			CheckIfStuck();
			if (target)
			{
				if (inDeepStuck)
				{
					targetDivingPosition = new Vector3(transform.position.x,
						Mathf.Min(agent.transform.position.y, -55f), transform.position.z);
				}
				else
				{
					targetDivingPosition = new Vector3(transform.position.x,
						Mathf.Min(target.position.y, -55f), transform.position.z);
				}

				transform.position = Vector3.MoveTowards(transform.position,
					targetDivingPosition, maxDivingSpeed * Time.deltaTime);
			}
		}
	}
	void LaunchTorpede()
	{
		// Aimed from the shooting point at the target, so it needs a non-null target; whoShotMe
		// records this bot's HitDetector.
		GameObject torpede = Instantiate(torpedePrefab, shootingPoint.position, Quaternion.identity);
		Torpeda tor = torpede.GetComponent<Torpeda>();
		tor.whoShotMe = hitDetector;
		tor.transform.rotation = Quaternion.LookRotation(target.position - shootingPoint.position);
	}
	void DropBomb()
	{
		// Spawned with identity rotation, unlike the aimed torpedo.
		GameObject bomb = Instantiate(bombPrefab, shootingPoint.position, Quaternion.identity);
		Torpeda tor = bomb.GetComponent<Torpeda>();
		tor.whoShotMe = hitDetector;
	}
}
