/*
 * Damaging area that destroys itself once lifeTime has elapsed. While a collider with an IFire
 * component stays in its trigger, it deals damage every physics step. Once that target's fire
 * resistance is at or below zero, a copy of this object is parented at the target's origin.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Fire : MonoBehaviour
{
    public float damage;
    public float lifeTime;
    private float currentLifeTime;

    private void Start()
    {
        
    }

    private void Update()
    {
        currentLifeTime += Time.deltaTime;
        if (lifeTime < currentLifeTime)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.GetComponent<IFire>() != null)
        {
            other.gameObject.GetComponent<IFire>().DealFireDamage(damage);
            // The child check allows one attached copy per target, although each copy can spread
            // in turn.
            if(other.gameObject.GetComponent<IFire>().FireResistance <= 0 && other.transform.GetComponentsInChildren<Fire>().Length == 0)
            {
                GameObject fire = GameObject.Instantiate(this.gameObject, Vector3.zero, default(Quaternion));
                fire.transform.SetParent(other.gameObject.transform);
                fire.transform.localPosition = Vector3.zero;
                
            }
        }
    }
}
