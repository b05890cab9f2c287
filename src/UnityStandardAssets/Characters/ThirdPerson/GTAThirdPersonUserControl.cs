/*
 * Turns player input into commands for the GTAThirdPersonCharacter on the same object. Update sets
 * AimTargetPos from a camera ray and handles the car, jump, fire, weapon and debug buttons.
 * FixedUpdate reads the movement axes and passes them to Move, relative to the character's facing
 * on foot or raw while seated in a car. _charSitInCarController, returned by SitInCar, carries the
 * car state between these paths.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
namespace UnityStandardAssets.Characters.ThirdPerson {
    [RequireComponent(typeof (GTAThirdPersonCharacter))]
    public class GTAThirdPersonUserControl : MonoBehaviour {
        private GTAThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam;                  // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward;             // The current forward direction of the camera
        private Vector3 m_Move;
        private bool m_Jump;
        private CharSitInCarController _charSitInCarController;
        private float timer = 0;
        private float interval = 1f;
        private Vector3 last_pos = new Vector3();

        private const string _jump = "Jump";
        private const string _fire1 = "Fire1";
        private const string _nextWeapon = "NextWeapon";
        private const string _horizontal = "Horizontal";
        private const string _vertical = "Vertical";
        private const string _mouseX = "Mouse X";
        private const string _enterBtn = "Submit";

        private void Start()
        {
            // get the transform of the main camera
            if (Camera.main != null)
            {
                m_Cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
                // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
            }

            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<GTAThirdPersonCharacter>();

            last_pos = Vector3.zero;
        }

        private void OnEnable()
        {
            last_pos = Vector3.zero;
        }

        private void OnDisable()
        {
        }

        /// <summary>
        /// While seated, the button calls SitInCar(null); in other car states it does nothing. On
        /// foot it picks a car within 3.5 units that moves slower than 1 unit per second and has a
        /// CarSeatsSystem under its root. The car needs a Rigidbody on or above the returned
        /// transform.
        /// </summary>
        private void OnPressCarEnterBtn()
        {
            if (_charSitInCarController != null)
            {
                if (_charSitInCarController.CurState == CharSitInCarController.StateEnum.Siting)
                {
                    m_Character.SitInCar(null);
                }
            }
            else
            {
                var trans = RCC_CarControllerV3.CompareDistanceToCar(transform.position, 3.5f);

                if (trans)
                {
                    if (trans.GetComponentInParent<Rigidbody>().velocity.magnitude < 1)
                    {
                        if (trans.transform.root.GetComponentInChildren<CarSeatsSystem>())
                        {
                            _charSitInCarController = m_Character.SitInCar(trans.transform.root);
                        }
                        
                    }
                }
            }
        }

        private void Update()
        {
            UpdateAimTargetPos();

            timer += Time.deltaTime;

            if (timer > interval)
            {
                timer = 0;

                if (last_pos != Vector3.zero)
                {
                    last_pos = transform.position;
                }
                else
                {
                    last_pos = transform.position;
                }

            }

            if (CrossPlatformInputManager.GetButtonDown(_enterBtn))
            {
                OnPressCarEnterBtn();
            }

            // Jump is latched in Update because button-down lasts one frame, while FixedUpdate may
            // skip frames. It starts only when not ragdolled and stamina is above 0.05, and it
            // clears on release or when stamina falls below 0.05.
            if (CrossPlatformInputManager.GetButtonDown(_jump) && !GetComponent<RagdollHelper>().ragdolled && m_Character.staminaParam > 0.05)
            {
                m_Jump = true;
            }
            if (m_Character.staminaParam < 0.05)
            {
                m_Jump = false;
            }
            if (CrossPlatformInputManager.GetButtonUp(_jump))
            {
                m_Jump = false;
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                // E toggles the ragdoll directly, and M below adds 5000 gold on each press.
                GetComponent<RagdollHelper>().ragdolled = !GetComponent<RagdollHelper>().ragdolled;
            }

            // Press and release map to Attake and StopAttake, so holding the button keeps the
            // attack going.
            if (CrossPlatformInputManager.GetButtonDown(_fire1))
            {
                m_Character.Attake();
            }
            if (CrossPlatformInputManager.GetButtonUp(_fire1))
            {
                m_Character.StopAttake();
            }
            if (CrossPlatformInputManager.GetButtonDown(_nextWeapon))
            {
                NextWeapon();
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                AchievementsManager.AddGold(5000);
            }
        }

        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            // read inputs
            float h = CrossPlatformInputManager.GetAxis(_horizontal);
            // Mouse X adds 70% of its value to turning; an axis of 0.6 plus a mouse value of 1
            // gives 1.3, clamped to 1.
            h += CrossPlatformInputManager.GetAxis(_mouseX) * 0.7f;
            h = Mathf.Clamp(h, -1, 1);
            float v = CrossPlatformInputManager.GetAxis(_vertical);
            bool crouch = false;

            if (_charSitInCarController != null)
            {
                // Any forward or back input while walking to a car cancels it. Destroy is deferred
                // to the end of the frame, so CurState can still be read below; from the next step
                // the reference compares equal to null and on-foot movement resumes.
                if (v != 0)
                {
                    if (_charSitInCarController.CurState == CharSitInCarController.StateEnum.GoingToCar)
                    {
                        Destroy(_charSitInCarController);
                    }
                    
                }

                if (_charSitInCarController.CurState == CharSitInCarController.StateEnum.Siting)
                {
                    // While seated the raw axes go to Move without using the character's
                    // orientation.
                    m_Character.Move(new Vector3(h, 0, v), crouch, m_Jump);
                }

            }
            else
            {
                // Built from the character's own forward and right, so the camera direction does
                // not affect walking.
                m_Move = v*transform.forward + h*transform.right;
                
                m_Character.Move(m_Move, crouch, m_Jump);
            }
        }

        public void NextWeapon()
        {
            m_Character.TakeGun();
        }

        private int groundMask;

        private void UpdateAimTargetPos()
        {
            if (groundMask == -1)
            {
                groundMask = LayerMask.GetMask("Default", "Vehicles", "Water");
            }

            RaycastHit hit;
            if (Camera.main == null)
                return;
            Transform cT = Camera.main.transform;
            // The ray starts 3 units in front of the camera, so colliders within that range are
            // skipped. It reaches 100 units on the raycast's default layers, and a miss aims at a
            // point 1000 units ahead.
            if (Physics.Raycast(cT.position + cT.forward * 3, cT.forward, out hit, 100))
            {
                m_Character.AimTargetPos = hit.point;
            }
            else
            {
                m_Character.AimTargetPos = cT.position + cT.forward * 1000;
            }
        }

        public void SetAngles(GTAThirdPersonUserControl switchGTAThirdPersonUserControl)
        {
            // Applies another control's move vector at once. It fetches the character itself,
            // because this may run before Start has cached it.
            m_Move = switchGTAThirdPersonUserControl.m_Move;
            if (!m_Character)
                m_Character = GetComponent<GTAThirdPersonCharacter>();
            m_Character.Move(m_Move, false, m_Jump);
        }
    }
}
