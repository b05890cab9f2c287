/*
 * Tracks health between zero and maxHealth, raising OnHealthChanged with current and max after
 * every change and calling DestroyObject when damage drops it to zero, which can schedule the
 * GameObject's removal.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class DestroyableObject : MonoBehaviour
{
    public event Action<float,float> OnHealthChanged;

    public float currentHealth;
    [SerializeField]
    private float maxHealth;

    public float CurrentHealth
    {
        get { return currentHealth; }
    }

    public float MaxHealth
    {
        get { return maxHealth; }
        set { this.maxHealth = value; }
    }

    protected virtual void Start()
    {
        RestoreHealth();
    }

    public virtual void RestoreHealth()
    {
        currentHealth = maxHealth;
        currentHealth = Mathf.Clamp(currentHealth, 0, MaxHealth);
        if (OnHealthChanged != null)
            OnHealthChanged(currentHealth, maxHealth);
    }

    public virtual void RestoreHealth(float count)
    {
        currentHealth += count;
        currentHealth = Mathf.Clamp(currentHealth, 0, MaxHealth);
        if (OnHealthChanged != null)
            OnHealthChanged(currentHealth, maxHealth);
    }

    public virtual void RestoreHealthPercentage(float p)
    {
        // p is a fraction of maxHealth: p 0.25 with maxHealth 200 adds 50 before clamping.
        RestoreHealth(maxHealth*p);
    }

    public virtual void TakeDamage(float damage)
    {
        currentHealth -= damage;
        // Health stops at zero, and any further damage while at zero calls DestroyObject again;
        // listeners are told after DestroyObject runs.
        if (currentHealth <=0)
        {
            currentHealth = 0;
            DestroyObject();
        }

        if (OnHealthChanged != null)
            OnHealthChanged(currentHealth, maxHealth);
    }

    public virtual void TakeDamage(float damage, GameObject damageSource)
    {
        TakeDamage(damage);
    }

    public bool destroyGOAfterDeath;
    public float destroyTime;

    public virtual void DestroyObject()
    {
        // Destroy waits destroyTime seconds, so a value of 0 removes the object at the end of the
        // current frame.
        if (destroyGOAfterDeath)
        {
            Destroy(gameObject, destroyTime);
        }
    }

}
