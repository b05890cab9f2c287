/*
 * Controls a character that flees from the player with spawned escorts. Start caches the player
 * transform from CharParameters_Kostil.inst and instantiates numberOfDefenders copies of
 * defenderPrefab nearby. Every physics step it walks toward target_pos, where Vector3.zero means
 * no destination. Once per second, if it is idle and the player is closer than scareDistance, it
 * orders every defender to attack the player and picks a waypoint away from the player, falling
 * back to random directions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AIPresidentController : MonoBehaviour
{
    public GTAThirdPersonCharacter character { get; private set; }
    private float timer = 0;
    private float interval = 1;
    private Vector3 target_pos;
    private float speed = 0.3f;
    public bool fighting_mode_ai;
    private Transform mainHero;
    public GameObject defenderPrefab;
    public int numberOfDefenders;
    private List<AICharacter> defendersAIs;
    public Transform target_for_attake;

    private float new_target_dist = 25;

    public float scareDistance;

    public bool Fighting_mode_ai
    {
        get { return fighting_mode_ai; }
    }
    // Use this for initialization
    void Start()
    {
        speed = 0.3f;
        character = GetComponent<GTAThirdPersonCharacter>();
        target_pos = Vector3.zero;
        timer = interval * UnityEngine.Random.value;
        // CharParameters_Kostil.inst must already exist when Start runs.
        mainHero = CharParameters_Kostil.inst.gameObject.transform;
        InstantiateDefenders();
    }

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
        if (character != null)
        {
            if (target_pos != Vector3.zero)
            {
                Vector3 dirr = target_pos - transform.position;
                dirr.y = 0;
                // With speed 0.3 the move vector has length 0.9 far out and 0.45 within the last
                // 1.5 units.
                if (dirr.magnitude < 1.5f)
                    character.Move(dirr.normalized * speed * 1.5f, false, false);
                else
                    character.Move(dirr.normalized * speed * 3, false, false);
            }
            else
            {
                character.Move(Vector3.zero, false, false);
            }
        }

        timer += Time.fixedDeltaTime;
        if (timer < interval)
            return;
        timer = 0;
        // Arrival is measured in 3D, unlike the flattened steering vector.
        if ((target_pos - transform.position).magnitude < 1)
        {
            target_pos = Vector3.zero;
        }

        if (target_pos == Vector3.zero)
        {
            // Only an idle character reacts. Each time it flees, every defender is ordered to
            // attack again.
            if ((mainHero.position - transform.position).magnitude < scareDistance)
            {
                SetAttackForDefenders();
                // Points from the player toward this character, so the waypoint lies away from the
                // player. The direction is not flattened, so a height difference tilts it.
                target_pos = GetWayPoint((-mainHero.position + transform.position).normalized, new_target_dist);
                for (int i = 0; i < 10; i++)
                {
                    if (target_pos == Vector3.zero)
                        target_pos = GetWayPoint(new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0, UnityEngine.Random.Range(-1.0f, 1.0f)).normalized, new_target_dist * UnityEngine.Random.Range(0.2f, 1.0f));
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same terrain-point test as the wandering characters use, with a longer default distance; the
    /// call here always passes one.
    /// </summary>
    private Vector3 GetWayPoint(Vector3 dir, float dist = 20)
    {
        if (!Physics.Raycast(transform.position + Vector3.up, dir, dist))
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position + Vector3.up + dir * dist, Vector3.down, out hit, 2) && hit.collider.transform.root == MainTerrain.main)
            {
                return hit.point;
            }
        }
        return Vector3.zero;
    }

    private void SetAttackForDefenders()
    {
        foreach (var defendersAI in defendersAIs)
        {
            defendersAI.Attack(mainHero);
        }
    }

    private void InstantiateDefenders()
    {
        defendersAIs = new List<AICharacter>();
        for (int i = 0; i < numberOfDefenders; i++)
        {
            // The int overload of Random.Range excludes its maximum, so each offset is a whole
            // number from -5 to 4.
            Vector3 spawnPosition = transform.position + new Vector3(UnityEngine.Random.Range(-5, 5), 0, UnityEngine.Random.Range(-5, 5));
            GameObject defender =
                Instantiate(defenderPrefab, spawnPosition,
                    new Quaternion(0, 0, 0, 0));
            // The prefab must carry AICharacter, because SetAttackForDefenders calls Attack on
            // every entry.
            defendersAIs.Add(defender.GetComponent<AICharacter>());
        }
    }
}
