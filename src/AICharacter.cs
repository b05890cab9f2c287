/*
 * Drives an NPC as a state machine that advances in FixedUpdate, where the current state steers
 * the character through MoveToPoint and triggers attacks on the character controller. States
 * change through the public commands and through damage events from NPCEventMaster, which are
 * subscribed in Start and removed in OnDestroy. ChangeState records the previous state so Attack
 * and Escape can fall back to it, and it clears the attack target for every state except Attack.
 * Wandering and fleeing share followPoint and GetWayPoint, where a zero vector means no point is
 * chosen.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.SceneManagement;

public class AICharacter : MonoBehaviour
{
	[SerializeField]
	private AICharacterState startingState = AICharacterState.Neutral;
	[SerializeField]
	private NPCFraction fraction = NPCFraction.StandartNPC;

	[Header("Base Parameters")]
	public float runSpeed = 0.95f;
	public float walkSpeed = 0.5f;
	public float visionRadius = 20;
	public float attackDelay = 2f;		
	public float meleeAttackDistance = 1;
	public float rangeAttackDistance = 10;
	public float escapeDistance = 30;

	/// <summary>
	/// Ranged shots land up to this many units off the target on world X and Z.
	/// </summary>
	private const float _aimAccurancy = 2;

    /// <summary>
    /// Seconds the NPC must stay within 4 units of a car before it pulls the occupants out.
    /// </summary>
    private float getoutDelay = 3;

	private AICharacterState currentState;
	/// <summary>
	/// The state that Attack and Escape return to; it changes only when ChangeState moves to a
	/// different state.
	/// </summary>
	private AICharacterState previousState;

	private GTAThirdPersonCharacter tpc;
	private CharLife charLife;
	private RagdollHelper ragdoll;
	private Coroutine aiCoroutine;

	/// <summary>
	/// Counts up in fixed steps until it reaches attackDelay, and each attack resets it to 0.
	/// </summary>
	private float attackTimer;
	private float distanceToTarget;
	private Transform attackTarget;
	private Transform followTarget;
	private Vector3 followPoint;
	private Transform tform;
	private Transform[] patrolPoints;

	private float getoutTimer;

	public AICharacterState CurrentState
	{
		get
		{
			return currentState;
		}
	}

	public Transform AttackTarget {
		get {
			return attackTarget;
		}
		set {
			attackTarget = value;
		}
	}

	private bool canAttack
	{
		get
		{	
			// Needs both the cooldown and stamina above 0.1, the same threshold at which
			// FixedUpdate freezes the NPC; with attackDelay 2 and a fixed step of 0.02, that is
			// 100 steps between hits.
			return attackTimer >= attackDelay && tpc.staminaParam > 0.1f;
		}
	}

	bool HasWeapon
	{
		get {
			if(!tpc) {
				return false;
			}
			return tpc.currentWeapon != null;
		}
	}

	bool RangedWeapon
	{
		get {
			if(!tpc) {
				return false;
			}
			// True only for a RangedWeapon, and any other weapon takes the melee branches.
			return tpc.currentWeapon as RangedWeapon != null;
		}
	}

	void Awake()
	{
		// Because currentState already equals startingState here, the ChangeState call in Start
		// leaves previousState at its default value.
		currentState = startingState;
		InitComponents();
	}

	void InitComponents()
	{
		tpc = GetComponent<GTAThirdPersonCharacter>();
		charLife = GetComponent<CharLife>();
		tform = transform;
		ragdoll = GetComponent<RagdollHelper> ();
	}

	void Start()
	{
		SubscribeOnEvents();
		ChangeState(startingState);
	}

	void OnDestroy()
	{
		UnsubscribeFromEvents();
	}

	void Update()
	{
	}

	void FixedUpdate()
    {
		// Game over
		if(tpc && tpc.staminaParam < 0.1f) {
			// Once stamina is spent the NPC stands still and stops attacking every step, and no
			// state logic runs.
			tpc.Move(Vector3.zero, false, false);
			tpc.Attake(0);
			return;
		}
			
        switch (currentState)
        {
            case AICharacterState.None:
                break;
            case AICharacterState.Neutral:

				// Zero marks no point chosen; GetWayPoint also returns zero when blocked, so a
				// blocked pick is retried next step, and the NPC waits until then.
				if (followPoint == Vector3.zero) {
					// The direction is flattened and normalized, so GetWayPoint probes exactly 10
					// units along the ground plane.
					Vector3 dir = Random.insideUnitSphere;
					dir.y = 0;
					followPoint = GetWayPoint (dir.normalized, 10);
				} else if ((tform.position - followPoint).magnitude < 1) {
					// When the NPC arrives within 1 unit it probes straight ahead; if that is
					// blocked, the zero result makes the next step pick a random direction.
					followPoint = GetWayPoint (tform.forward, 10);
				}

				if (followPoint != Vector3.zero)
					MoveToPoint (followPoint, walkSpeed);
                break;
            case AICharacterState.Patrol:
				if (patrolPoints.Length > 0) {
					
				}
                break;
            case AICharacterState.Follow:
				if (followTarget) {
					MoveToPoint(followTarget.position, walkSpeed);
				} else {
					MoveToPoint(followPoint, walkSpeed);
				}
                break;
            case AICharacterState.Attack:
				// FindGameObjectWithTag returns only active objects, so an inactive Player-tagged
				// target is replaced by whichever active object carries the tag.
				if (attackTarget != null && attackTarget.gameObject.activeSelf == false && attackTarget.gameObject.tag == "Player") {
					GameObject tmp = GameObject.FindGameObjectWithTag ("Player");
					if (tmp) {
						attackTarget = tmp.transform;
					}
				}
				// When there is no target, the NPC stops firing and falls back to the state it
				// came from.
				if (attackTarget == null) {
					if (RangedWeapon) {
						tpc.StopAttake ();
					}
					ChangeState (previousState);
					return;
				}

				if (attackTimer < attackDelay) {
					attackTimer += Time.fixedDeltaTime;
				}
				// ****************** GTA *******************
				if (attackTarget.GetComponent<GTAThirdPersonCharacter> () 
					&& attackTarget.GetComponent<GTAThirdPersonCharacter> ().SitInCarController 
					&& attackTarget.GetComponent<GTAThirdPersonCharacter> ().SitInCarController.Vehicle) {
					// When the target is driving, the NPC switches to GetOutFromCar for that
					// vehicle. ChangeState clears attackTarget, and the occupants are attacked
					// again once they are pulled out.
					GetOutFromCar (attackTarget.GetComponent<GTAThirdPersonCharacter> ().SitInCarController.Vehicle.transform.GetComponent<RCC_CarControllerV3> ());
					return;
				}

				distanceToTarget = Vector3.Distance(tform.position, attackTarget.position);

				if(RangedWeapon == false) {
					if(distanceToTarget <= meleeAttackDistance) {
						// In melee range the NPC creeps at 0.2 to keep facing the target, and
						// Attake(1) fires only when canAttack allows it.
						MoveToPoint(attackTarget.position, 0.2f);

						if(canAttack)
						{
							tpc.Attake (1);
							attackTimer = 0;
						} else {
							tpc.Attake(0);
						}
					}
					else
					{
						MoveToPoint(attackTarget.position, runSpeed);
					}
				} else {
					if (distanceToTarget <= rangeAttackDistance) {
						MoveToPoint(attackTarget.position, 0.2f);

						if(canAttack) {
							// The aim point is 1 unit above the target plus random X and Z
							// offsets; for example, a target at (10,0,5) could give (11.3,1,3.8).
							tpc.AimTargetPos = attackTarget.position + Vector3.up + Vector3.right * Random.Range(-_aimAccurancy, _aimAccurancy) + Vector3.forward * Random.Range(-_aimAccurancy, _aimAccurancy);
							tpc.Attake ();
							attackTimer = 0;
						}
					} else {
						// Out of range the NPC stops firing and runs to close the distance.
						tpc.StopAttake ();
						MoveToPoint (attackTarget.position, runSpeed);
					}
				}

                break;
            case AICharacterState.GetOutFromCar:
				if (followTarget != null && followTarget.gameObject.activeSelf == false && followTarget.gameObject.tag == "Player") {
					GameObject tmp = GameObject.FindGameObjectWithTag ("Player");
					if (tmp) {
						followTarget = tmp.transform;
					}
				}
				if (followTarget == null) {
					return;
				}
				distanceToTarget = Vector3.Distance(tform.position, followTarget.position);
				if(distanceToTarget <= 4) {
					if(getoutTimer < getoutDelay) {
						getoutTimer += Time.fixedDeltaTime;
					}
					if (!ragdoll.ragdolled) {
						// The NPC acts only when it is not ragdolled, the car is slower than 5 and
						// the timer has reached getoutDelay. It then ejects every character whose
						// vehicle is this car and attacks it, so with several occupants the last
						// one becomes the target.
						if (followTarget.GetComponent<Rigidbody> ().velocity.magnitude < 5 && getoutTimer >=  getoutDelay) {
							foreach (GTAThirdPersonCharacter character in FindObjectsOfType<GTAThirdPersonCharacter> ()) {
								if (character.SitInCarController != null && character.SitInCarController.Vehicle && character.SitInCarController.Vehicle.transform.GetInstanceID () == followTarget.GetInstanceID ()) {
									character.SitInCar (null);
									Attack (character.transform);
								}
							}
							getoutTimer = 0;
						}
					} 
				} else {
					// Moving away resets the timer, so the 3 seconds must be spent within 4 units
					// without a break.
					getoutTimer = 0;
					MoveToPoint(followTarget.position, runSpeed);
				}
                break;
            case AICharacterState.Escape:
				
				if (attackTarget != null && attackTarget.gameObject.activeSelf == false && attackTarget.gameObject.tag == "Player") {
					GameObject tmp = GameObject.FindGameObjectWithTag ("Player");
					if (tmp) {
						attackTarget = tmp.transform;
					}
				}
				if (attackTarget == null) {
					return;
				}

				distanceToTarget = Vector3.Distance(tform.position, attackTarget.position);
				// The NPC flees to fresh waypoints while closer than escapeDistance, then returns
				// to the previous state.
				if (distanceToTarget < escapeDistance) {
					if (followPoint == Vector3.zero) {
						Vector3 dir = Random.insideUnitSphere;
						dir.y = 0;
						followPoint = GetWayPoint (dir.normalized, 10);
					} else if ((tform.position - followPoint).magnitude < 1) {
						followPoint = GetWayPoint (tform.forward, 10);
					}

					if (followPoint != Vector3.zero)
						MoveToPoint (followPoint, runSpeed);
				} else {
					ChangeState(previousState);
				}
				
                break;
        }
			
       
    }

	void MoveToPoint(Vector3 point, float speed)
	{
		Vector3 trgPos = point - tform.position;

		// The speed scales the unit direction passed to Move; it is not a distance, so the NPC
		// keeps moving until the state changes the point.
		tpc.Move(trgPos.normalized * speed, false, false);
	}

	void SubscribeOnEvents()
	{
		NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
		NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
	}

	void UnsubscribeFromEvents()
	{
        // The null check lets the NPC be destroyed after the event master is gone.
        if (NPCEventMaster.Instance != null)
        {
		    NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
		    NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        }
	}

	void OnNPCDied(CharLife charLife)
	{
	}

	void OnNPCDamaged(CharLife charLife, GameObject source)
	{
		// Runs for every damaged NPC: the parameter charLife is the victim and shadows the field,
		// which is reached as this.charLife. Reactions run in order, so a later Attack or Escape
		// replaces an earlier one.
		CharLife sourceChar = source.GetComponent<CharLife>();
		AICharacter sourceAI = source.GetComponent<AICharacter>();

		// Проверяем фракцию на случай попадания в своего напарника
		if (sourceAI && fraction == sourceAI.fraction) {
			return;
		}

		if (source.GetComponentInParent<CharLife> () == this.charLife) {
			return;
		}

		CarLife carLife = source.GetComponentInParent<CarLife>();
		RCC_CarControllerV3 carController = source.GetComponentInParent<RCC_CarControllerV3>();

        // Получаем оружие
        Weapon weapon = source.GetComponent<Weapon>();

		// When the victim is this NPC it always reacts; any other victim matters only if the
		// source is within visionRadius.
		if (charLife == this.charLife) {
			if (sourceChar) {
				if (fraction == NPCFraction.StandartNPC) {
					// Random.Range(0,1) above 0.1 gives about a 90% chance of attacking and 10% of
					// fleeing.
					if (Random.Range (0f, 1f) > 0.1f) {		// с вероятностю 90% нападают, с вероятностью 10% убегают
						Attack (sourceChar.transform);
					} else {
						Escape (sourceChar.transform);
					}
				} else {
					Attack (sourceChar.transform);	
				}
			}
			// Only cars without an AI controller are attacked or emptied here; melee NPCs drag the
			// driver out.
			if(carLife && !carController.AIController) {
				//Атакуем или выкидываем из машины.
				if(RangedWeapon) {
					Attack(carLife.transform);
				} else {
					GetOutFromCar(carController);
				}
			}

            if(weapon)
            {
                CharLife weaponOwner = weapon.GetComponentInParent<CharLife>();
                if (weaponOwner && charLife != weaponOwner)
                {
                    Attack(weaponOwner.transform);
                }
            }
		}
		else
		{
			distanceToTarget = Vector3.Distance(tform.position, source.transform.position);

			if(distanceToTarget <= visionRadius)
			{
                if (sourceChar)
                {
					Attack(sourceChar.transform);
				}

				if(carLife) {
					if(RangedWeapon) {
						Attack(carLife.transform);
					} else {
						// A melee NPC flees from an AI-driven car instead of trying to empty it.
						if (carController.AIController) {
							Escape (carLife.transform);
						} else {
							GetOutFromCar(carController);
						}
					}
				}

                if (weapon)
                {
                    CharLife weaponOwner = weapon.GetComponentInParent<CharLife>();
                    if (weaponOwner && charLife != weaponOwner)
                    {
                        Attack(weaponOwner.transform);
                    }
                }
			}
		}
	}
		
	// We call this function if we want to stop all actions and stay still
	public void Stop()
	{
		ChangeState(AICharacterState.None);
	}

	// We call this function if we want to walk randomly
	public void Walk()
	{
		// Clearing followPoint makes the Neutral state choose a new random point on its next step.
		followPoint = Vector3.zero;
		ChangeState(AICharacterState.Neutral);
	}

	// We call this function if we want to attack a target
	public void Attack(Transform target)
	{
		attackTarget = target;
		ChangeState(AICharacterState.Attack);
	}

	// We call this function if we want to follow a target
	public void Follow(Transform target)
	{
		followPoint = Vector3.zero;
		followTarget = target;
		ChangeState(AICharacterState.Follow);
	}

	public void Follow(Vector3 point)
	{
		followPoint = point;
		followTarget = null;
		ChangeState(AICharacterState.Follow);
	}

	// We call this function if we want to patrol on waypoints
	public void Patrol(Transform[] points)
	{
		followPoint = Vector3.zero;
		patrolPoints = points;
		ChangeState(AICharacterState.Patrol);
	}

	public void GetOutFromCar (RCC_CarControllerV3 target) {
		followTarget = target.transform;
		ChangeState (AICharacterState.GetOutFromCar);
	}

	public void Escape(Transform target) {
		followPoint = Vector3.zero;
		// ChangeState clears attackTarget for any state but Attack, so the target must be set
		// after the call.
		ChangeState(AICharacterState.Escape);
		attackTarget = target;
	}


	void ChangeState(AICharacterState state)
	{
		// Re-entering the current state keeps the older return state.
		if (currentState != state) {
			previousState = currentState;
		}

		// Leaving Attack drops the target and stops ranged fire.
		if (state != AICharacterState.Attack) {
			attackTarget = null;
			if (RangedWeapon) {
				tpc.StopAttake ();
			}
		}

		currentState = state;

		switch (currentState)
		{
		case AICharacterState.None:
			break;
		case AICharacterState.Neutral:
			break;
		case AICharacterState.Patrol:
			break;
		case AICharacterState.Follow:
			break;
		case AICharacterState.Attack:
			// AI character only stays in Attack state when attackTarget != null
			// other parts of code should set attack target and change state to Attack if we want to attack
			break;
		case AICharacterState.GetOutFromCar:
			break;
		case AICharacterState.Escape:
			break;
		}
	}
		
	// This function return nearest waypoint if the dir is free and zero vector in another case
	Vector3 GetWayPoint(Vector3 dir, float dist = 10) {

		// Raycast and find free point
		Ray ray = new Ray ();
		// The ray starts 1 unit above the feet, and any collider within dist along it blocks the
		// direction.
		ray.origin = tform.position + Vector3.up;
		ray.direction = dir;

		// Проверяем есть ли преграда на растоянии [dist]
		if (Physics.Raycast (ray, dist)) {
			return Vector3.zero;
		}

		// Запускаем луч вниз из точки на расстоянии [dist],
		// для того, чтобы определить есть ли земля.
		RaycastHit hit;
		// A 2-unit downward ray from the far end must hit the main terrain. From (0,0,0) toward +X
		// with dist 10, it probes down from (10,1,0) and needs ground between heights 1 and -1.
		if (Physics.Raycast (ray.origin + ray.direction * dist, Vector3.down, out hit, 2f) && hit.collider.transform.root == MainTerrain.main) {
			return hit.point;
		}

		return Vector3.zero;
	}
}
