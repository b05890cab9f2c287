/*
 * Burnable object. Fire damage first wears down a fire resistance, which Start and
 * RenewFireResistance refill to its maximum. Once resistance is gone, damage reduces health, marks
 * the parent BaseQuest completed on each such hit, and destroys the object when health drops below
 * zero.
 */
using UnityEngine;

public class FlameObject : MonoBehaviour, IFire
{
    [SerializeField] float health;
    float fireResistance;
    [SerializeField] private float maxFireResistance;

    public float MaxFireResistance
    {
        get { return maxFireResistance; }
    }

    public float FireResistance
    {
        get { return fireResistance; }
        set { fireResistance = value; }
    }

    private void Start()
    {
        RenewFireResistance();
    }

    public void DealFireDamage(float damage)
    {
        // Overshoot is not carried over: with resistance 5, a hit of 8 leaves resistance at -3 and
        // health untouched.
        if (fireResistance > 0)
        {
            fireResistance -= damage;
        }
        else
        {
            health -= damage;
			
            // Requires a BaseQuest on this object or a parent.
            GetComponentInParent<BaseQuest>().Completed(true);
            if (health < 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public void RenewFireResistance()
    {
        fireResistance = maxFireResistance;
    }
}
