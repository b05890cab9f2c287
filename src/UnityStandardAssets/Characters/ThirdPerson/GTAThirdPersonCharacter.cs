using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	/// <summary>
	/// The character that every controller drives: walks and turns by Move, jumps, sits in cars and
	/// hands the seated input to the car, holds and fires the current weapon, and spends and recovers
	/// stamina.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(Animator))]
	public class GTAThirdPersonCharacter : MonoBehaviour
	{
		public float moveSpeed = 3f;
		public float jumpPower = 5f;
		public float stationaryTurnSpeed = 180f;
		public float movingTurnSpeed = 360f;
		public float groundCheckDistance = 0.3f;
		public float staminaParam = 1f;
		public float maxStamina = 1f;
		public float staminaRecovery = 0.1f;
		public float standUpTime = 2f;
		public Transform hand;
		public Weapon currentWeapon;

		private Vector3 _aimTargetPos;
		private Vector3 _aimError;
		private Rigidbody _rigidbody;
		private Animator _animator;
		private RagdollHelper _ragdoll;
		private Inventory _inventory;
		private ThirdPersonalAimController _aimController;
		private CharSitInCarController _sitInCarController;
		private bool _moved;

		public Vector3 AimTargetPos
		{
			get { return _aimTargetPos; }
			set { _aimTargetPos = value; }
		}

		public CharSitInCarController SitInCarController
		{
			get { return _sitInCarController; }
		}

		void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();
			_animator = GetComponent<Animator>();
			_ragdoll = GetComponent<RagdollHelper>();
			_inventory = GetComponent<Inventory>();
			if (_animator.GetBoneTransform(HumanBodyBones.Spine) != null)
				_aimController = new ThirdPersonalAimController(_animator, transform);
			if (hand == null)
				hand = _animator.GetBoneTransform(HumanBodyBones.RightHand) ?? transform;
		}

		void Start()
		{
			if (currentWeapon != null)
				JoinWeapon(currentWeapon);
		}

		void FixedUpdate()
		{
			// A character that nothing moves in a physics step stands still.
			if (!_moved && !_rigidbody.isKinematic)
				_rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, 0);
			_moved = false;
			// Stamina comes back over time up to its maximum.
			if (staminaParam < maxStamina)
				staminaParam = Mathf.Min(maxStamina, staminaParam + staminaRecovery * Time.fixedDeltaTime);
		}

		void Update()
		{
			// Measured while the bones still hold the last frame's aim, so the error settles.
			RangedWeapon ranged = currentWeapon as RangedWeapon;
			if (ranged != null && ranged.rotateSpine)
				_aimError = ranged.InverseTransformPointByFireSpot(_aimTargetPos);
		}

		void LateUpdate()
		{
			RangedWeapon ranged = currentWeapon as RangedWeapon;
			if (ranged != null && ranged.rotateSpine && _aimController != null)
				_aimController.ManualUpdate(_aimError);
		}

		bool Ragdolled
		{
			get { return _ragdoll != null && _ragdoll.ragdolled; }
		}

		public void Move(Vector3 move, bool crouch, bool jump)
		{
			if (_sitInCarController != null)
			{
				// Seated, the raw input drives the car: x steers, z is gas and jump brakes.
				if (_sitInCarController.CurState == CharSitInCarController.StateEnum.Siting && _sitInCarController.Vehicle != null)
				{
					_sitInCarController.Vehicle.HorizontalAxis = move.x;
					_sitInCarController.Vehicle.VerticalAxis = move.z;
					_sitInCarController.Vehicle.BrakeAxis = jump ? 1 : 0;
					return;
				}
				if (_sitInCarController.CurState != CharSitInCarController.StateEnum.GoingToCar)
					return;
			}
			if (Ragdolled)
				return;
			_moved = true;

			if (move.magnitude > 1f)
				move.Normalize();
			Vector3 local = transform.InverseTransformDirection(move);
			float turnAmount = Mathf.Atan2(local.x, local.z);
			float forwardAmount = local.z;
			float turnSpeed = Mathf.Lerp(stationaryTurnSpeed, movingTurnSpeed, forwardAmount);
			if (move != Vector3.zero)
				transform.Rotate(Vector3.up, turnAmount * turnSpeed * Time.fixedDeltaTime, Space.World);

			Vector3 velocity = transform.forward * forwardAmount * moveSpeed;
			velocity.y = _rigidbody.velocity.y;

			RaycastHit hit;
			bool grounded = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out hit, 0.1f + groundCheckDistance);
			if (grounded && velocity.y <= 0)
			{
				velocity.y = 0;
				transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
				if (jump)
					velocity.y = jumpPower;
			}
			else if (!grounded)
			{
				velocity.y += Physics.gravity.y * Time.fixedDeltaTime;
			}
			_rigidbody.velocity = velocity;
			_animator.SetFloat("Forward", forwardAmount);
			_animator.SetFloat("Turn", turnAmount);
		}

		/// <summary>
		/// With a car and no controller, adds one that walks to the car; the controller calls this
		/// again at the door and the body leaves physics. With null, a seated character gets out and,
		/// once out, its body comes back and the controller is dropped.
		/// </summary>
		public CharSitInCarController SitInCar(Transform car)
		{
			if (car != null)
			{
				if (_sitInCarController == null)
				{
					_sitInCarController = gameObject.AddComponent<CharSitInCarController>();
					_sitInCarController.CurrentCar = car.GetComponentInChildren<CarSeatsSystem>();
				}
				else
				{
					SetBodyInPhysics(false);
				}
			}
			else if (_sitInCarController != null)
			{
				if (_sitInCarController.CurState == CharSitInCarController.StateEnum.Siting)
				{
					// The car left behind gets no more gas or steering.
					Move(Vector3.zero, false, false);
					_sitInCarController.Exit();
				}
				else if (_sitInCarController.CurState == CharSitInCarController.StateEnum.Out)
				{
					transform.position = _sitInCarController.CurrentCar.DriverEnterPoint.position;
					SetBodyInPhysics(true);
					_sitInCarController = null;
				}
			}
			return _sitInCarController;
		}

		void SetBodyInPhysics(bool on)
		{
			_rigidbody.isKinematic = !on;
			_rigidbody.velocity = Vector3.zero;
			foreach (var c in GetComponentsInChildren<Collider>())
				c.enabled = on;
		}

		/// <summary>
		/// A character that cannot stand tumbles (ragdoll) and gets up after standUpTime.
		/// </summary>
		public void SetIsStandable(bool standable)
		{
			if (_ragdoll == null)
				return;
			_ragdoll.ragdolled = !standable;
			CancelInvoke("StandUp");
			if (!standable)
				Invoke("StandUp", standUpTime);
		}

		void StandUp()
		{
			SetIsStandable(true);
		}

		public void SetAngles(GTAThirdPersonCharacter other)
		{
			transform.rotation = other.transform.rotation;
			_aimTargetPos = other._aimTargetPos;
		}

		/// <summary>
		/// Takes the next owned weapon from the inventory into the hand and drops the current one,
		/// handing its unspent magazine back.
		/// </summary>
		public void TakeGun()
		{
			Weapon.WeaponID id = currentWeapon != null ? currentWeapon.weaponID : Weapon.WeaponID.noWeapon;
			Weapon next = _inventory.NextWeapon(id);
			if (currentWeapon != null)
			{
				currentWeapon.StopAttack();
				if (_inventory != null)
					_inventory.AddBullets(id, currentWeapon.WeaponAmmo);
				Destroy(currentWeapon.gameObject);
				currentWeapon = null;
			}
			if (next == null)
				return;
			currentWeapon = Instantiate(next, hand);
			currentWeapon.transform.localPosition = Vector3.zero;
			currentWeapon.WeaponAmmo = TakeBullets(currentWeapon, currentWeapon.maxWeaponAmmo);
			JoinWeapon(currentWeapon);
		}

		void JoinWeapon(Weapon weapon)
		{
			weapon.OnReloading += () => StartCoroutine(Reload(weapon));
			weapon.OnStaminaConsuming += () => staminaParam = Mathf.Max(0, staminaParam - weapon.staminaConsuming);
		}

		int TakeBullets(Weapon weapon, int amount)
		{
			return _inventory != null ? _inventory.TakeBullets(weapon.weaponID, amount) : amount;
		}

		IEnumerator Reload(Weapon weapon)
		{
			weapon.reloading = true;
			yield return new WaitForSeconds(weapon.reloadingTime);
			if (weapon != null)
			{
				weapon.WeaponAmmo += TakeBullets(weapon, weapon.maxWeaponAmmo - weapon.WeaponAmmo);
				weapon.reloading = false;
			}
		}

		public void Attake()
		{
			if (currentWeapon == null || currentWeapon.shooting || Ragdolled)
				return;
			currentWeapon.StartAttack(1);
			currentWeapon.StartCoroutine(currentWeapon.Shooting(1));
		}

		public void StopAttake()
		{
			if (currentWeapon != null)
			{
				currentWeapon.StopAttack();
				currentWeapon.StopAllCoroutines();
			}
		}

		/// <summary>
		/// Sets the hand strike flag; with strength above zero a melee weapon strikes once.
		/// </summary>
		public void Attake(float strength)
		{
			_animator.SetBool("KickHand", strength > 0);
			if (strength > 0 && currentWeapon is MeeleeWeapon && !Ragdolled)
				currentWeapon.SingleAttack(strength);
		}
	}
}
