/*
 * Drives a non-player character. Every physics step it steers the GTAThirdPersonCharacter toward
 * target_pos, where Vector3.zero means "no destination". Once per interval it makes decisions. In
 * fighting mode the destination follows target_for_attake. A melee character alternates attack
 * bursts and pauses when within 1 unit, a ranged one toggles shooting within stopDistance, and
 * with no target it picks the nearest CharLife root within 100 units. Outside fighting mode it
 * joins any fighting AIChar within 50 units, or else wanders between waypoints from GetWayPoint.
 * While stamina is below 0.1 it neither moves nor decides.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AIChar : MonoBehaviour {
    /// <summary>
    /// Set in Start and used by FixedUpdate without a null check, so a GTAThirdPersonCharacter must
    /// sit on the same object.
    /// </summary>
    public GTAThirdPersonCharacter character { get; private set; }
    private float timer = 0;
    private float interval = 1;
    private Vector3 target_pos;

    private float speed = 0.3f;
    public bool fighting_mode_ai;
    public bool rangedWeapon;

    public Transform target_for_attake;

    /// <summary>
    /// Full length of a wander step; random retries use 20% to 100% of it.
    /// </summary>
    private float new_target_dist = 25;
    const float pauseBetweenAtacke = 3;
    /// <summary>
    /// Signed counter read once per decision tick. A positive value is attack time left and a
    /// negative value is pause time left. From 3 it attacks on three ticks (3, 2, 1, then 0 becomes
    /// -3), then pauses on four ticks (-3, -2, -1, 0) before going back to 3.
    /// </summary>
    float timeBetweenAtacke = pauseBetweenAtacke;
    bool attacking;
    public float stopDistance;
    public bool Fighting_mode_ai
    {
        get { return fighting_mode_ai; }
    }
	// Use this for initialization
	void Start () 
    {
        speed = 0.3f;
        character = GetComponent<GTAThirdPersonCharacter>();
        target_pos = Vector3.zero;
        // The first decision comes after a random fraction of the interval, so characters do not
        // all decide on the same step.
        timer = interval*UnityEngine.Random.value;
	}

    public void SetAttakedTarged(Transform t)
    {
        target_for_attake = t;
        FigthingOn();
    }

    /// <summary>
    /// Raises speed from 0.3 to 1 and re-randomises the decision phase. It keeps target_for_attake,
    /// which may still be null until the next search.
    /// </summary>
    public void FigthingOn()
    {
        fighting_mode_ai = true;
        timer = interval*UnityEngine.Random.value;
        speed = 1f;
    }

    /// <summary>
    /// Copies the position once, so the destination does not follow the transform afterwards.
    /// </summary>
    public void SetTarget(Transform t)
    {
        target_pos = t.position;
    }
    public void SetTarget(Vector3 t)
    {
        target_pos = t;
    }

    void FixedUpdate()
    {
        // Returning here also skips the timer, so decisions stop until stamina recovers.
        if (character.staminaParam < 0.1f)
        {
            character.Move(Vector3.zero, false, false);
            character.Attake(0);
            return;
        }
        {
            if (fighting_mode_ai)
            {
                // In fighting mode the destination is overwritten every step; with no target it
                // becomes zero and the character stands still.
                if (target_for_attake == null)
                {
                    target_pos = Vector3.zero;
                }
                else
                {
                    target_pos = target_for_attake.position;
                }

                if (target_for_attake != null)
                {
                    // A target that has lost its Rigidbody is dropped, but target_pos was already
                    // set from it, so the drop only takes effect next step.
                    if (target_for_attake.GetComponent<Rigidbody>() == null)
                    {
                        target_for_attake = null;
                    }
                }
            }


            if (target_pos != Vector3.zero)
            {
                Vector3 dirr = target_pos - transform.position;
                // Flattened so height differences neither tilt the move nor count toward the
                // distances below.
                dirr.y = 0;
                if (!rangedWeapon)
                {
                    // Melee characters walk at half speed for the last unit.
                    if (dirr.magnitude < 1)
                        character.Move(dirr.normalized*speed/2, false, false);
                    else
                        character.Move(dirr.normalized*speed, false, false);
                }
                else
                {
                    if (dirr.magnitude < stopDistance)
                    {
                        // Inside stopDistance the vector is not normalised, so the character slows
                        // as it closes in. At 8 units with speed 1 the vector passed to Move has
                        // length 2.
                        character.Move(new Vector3(dirr.x / 4 * speed, dirr.y / 4 * speed, dirr.z / 4 * speed), false, false);
                    }
                    else
                    {
                        character.Move(dirr.normalized*speed, false, false);
                    }
                }
            }
            else
            {
                character.Move(Vector3.zero, false, false);
            }
        }
        // Inside FixedUpdate Unity's Time.deltaTime returns the fixed step, so the timer counts
        // physics time.
        timer += Time.deltaTime;
        if (timer < interval)
            return;
        timer = 0;
        if (fighting_mode_ai)
        {
            if (!rangedWeapon)
            {
                // Strikes only within 1 unit (measured in 3D) of a target that still has a
                // Rigidbody.
                if (Vector3.Distance(target_pos, transform.position) < 1 && target_for_attake != null &&
                    target_for_attake.GetComponent<Rigidbody>() != null)
                {
                    if (timeBetweenAtacke > 0)
                    {
                        character.Attake(1);

                        timeBetweenAtacke -= interval;
                        if (timeBetweenAtacke <= 0)
                        {
                            timeBetweenAtacke = -pauseBetweenAtacke;
                        }
                    }
                    else
                    {
                        character.Attake(0);

                        timeBetweenAtacke += interval;
                        if (timeBetweenAtacke > 0)
                        {
                            timeBetweenAtacke = pauseBetweenAtacke;
                        }
                    }
                }
                else
                {
                    character.Attake(0);
                    // Out of reach, each tick moves the counter up by one, capped at a full 3-tick
                    // burst.
                    timeBetweenAtacke = Mathf.Min(timeBetweenAtacke + interval, pauseBetweenAtacke);
                }
            }
            else
            {
                if (Vector3.Distance(target_pos, transform.position) < stopDistance && target_for_attake != null && target_for_attake.GetComponent<Rigidbody>() != null)
                {
                    // Chooses between starting and stopping the attack from currentWeapon.shooting
                    // on each tick.
                    if (character.currentWeapon.shooting == false)
                    {
                        character.Attake();
                    }
                    else
                    {
                        character.StopAttake();
                    }
                }
            }

            if (target_for_attake == null)
            {
                // Keeps the nearest collider root that has CharLife, skipping colliders whose root
                // is this transform. The chosen target drives movement from the next step.
                foreach (var h in Physics.OverlapSphere(transform.position, 100))
                {
                    if (h.transform.root.GetInstanceID() != transform.GetInstanceID())
                    {
                        if (h.transform.root.GetComponent<CharLife>())
                        {
                            if (target_for_attake == null)
                            {
                                target_for_attake = h.transform.root;
                            }
                            else
                            {
                                if (Vector3.Distance(target_for_attake.position, transform.position) >
                                    Vector3.Distance(h.transform.root.position, transform.position))
                                {
                                    target_for_attake = h.transform.root;
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            foreach (var h in Physics.OverlapSphere(transform.position, 50))
            {
                if (h.transform.root.GetInstanceID() != transform.GetInstanceID())
                {
                    // Enters fighting mode without a target; the next tick's search in the branch
                    // above picks one.
                    if (h.transform.root.GetComponent<AIChar>() && h.transform.root.GetComponent<AIChar>().Fighting_mode_ai)
                    {
                        FigthingOn();
                    }
                }
            }

            if ((target_pos - transform.position).magnitude < 1)
            {
                target_pos = Vector3.zero;
            }

            // Tries straight ahead first, then up to ten random flat directions at shorter random
            // distances. If all fail, the character stands until the next tick.
            if (target_pos == Vector3.zero)
            {
                target_pos = GetWayPoint(transform.forward, new_target_dist);
                for (int i = 0; i < 10; i++)
                {
                    if (target_pos == Vector3.zero)
                        target_pos = GetWayPoint(new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0,
                                UnityEngine.Random.Range(-1.0f, 1.0f)).normalized,
                            new_target_dist*UnityEngine.Random.Range(0.2f, 1.0f));
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a terrain point dist along dir when a ray from 1 unit above the character reaches it
    /// unobstructed. A 2-unit downward ray from there must hit a collider whose root is
    /// MainTerrain.main, so the ground has to lie within about 1 unit of the character's height.
    /// Otherwise it returns zero, which callers read as "no waypoint".
    /// </summary>
    private Vector3 GetWayPoint(Vector3 dir, float dist = 10)
    {
        if (!Physics.Raycast(transform.position + Vector3.up, dir, dist))
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position + Vector3.up + dir*dist, Vector3.down, out hit, 2) &&
                hit.collider.transform.root == MainTerrain.main)
            {
                return hit.point;
            }
        }
        return Vector3.zero;
    }
}
