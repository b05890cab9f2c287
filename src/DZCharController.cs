/*
 * Holds a root-motion character against the ground by switching its rigidbody's gravity and
 * velocity from the ground state its foot components report. Start gathers the FootPlacementData
 * components, the child Animator and the Rigidbody, and turns root motion on. FixedUpdate then
 * reads the first two feet each physics step, and OnAnimatorMove moves the transform by the
 * animator's per-frame deltas.
 */
using UnityEngine;

public class DZCharController : MonoBehaviour {

    Animator m_Animator;
    Rigidbody m_Rigidbody;
    FootPlacementData[] foots;

    bool bothLegOnGrTrigger;

    float graunDetectOffset = 1f;

    void Start () {
        // FixedUpdate reads indexes 0 and 1, so at least two foot components must exist among the
        // children.
        foots = GetComponentsInChildren<FootPlacementData>();
        m_Animator = GetComponentInChildren<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();

        m_Animator.applyRootMotion = true;
       
    }
	
	void FixedUpdate () {
        // With both feet on something, gravity is off and velocity is zeroed, or set to a slow 0.1
        // upward drift when both report disputes; as soon as either foot reports nothing, gravity
        // comes back.
        if (foots[0].onGraund!=FOOT_GRAUND_OPTION.nothing && foots[1].onGraund!=FOOT_GRAUND_OPTION.nothing)
        {
            if(foots[0].onGraund == FOOT_GRAUND_OPTION.disputes && foots[1].onGraund == FOOT_GRAUND_OPTION.disputes)
            {
                m_Rigidbody.velocity = Vector3.up * 0.1f;
            }
            else
            {
                m_Rigidbody.velocity = Vector3.zero;
            }
            m_Rigidbody.useGravity = false;
        }
        else if(foots[0].onGraund == FOOT_GRAUND_OPTION.nothing || foots[1].onGraund == FOOT_GRAUND_OPTION.nothing)
        {
            m_Rigidbody.useGravity = true;
        }
	}

    void FixedUpdate1() {
        print(foots.Length);
        print(foots[0].GetCurrentFootWeight());
        print(foots[1].GetCurrentFootWeight());
       
        Debug.DrawLine(transform.position + transform.up*graunDetectOffset, transform.position+ transform.up * graunDetectOffset - transform.up*graunDetectOffset);

        RaycastHit hit;
        if (Physics.Raycast(transform.position + transform.up * graunDetectOffset, -transform.up, out hit, graunDetectOffset + 0.05f, 1 << 0))
        {
            Vector3 grPos = hit.point;
            Vector3 dVec = - transform.position + grPos;

            float velK = 3f;

            // Snaps only when the remaining step is tiny: with fixedDeltaTime 0.02 and velK 3, the
            // distance to the hit point must be at most about 0.0067.
            if (dVec.magnitude*velK > Time.fixedDeltaTime)
            {
                m_Rigidbody.velocity = (dVec)* velK;
            }
            else
            {
                transform.position = grPos;
                m_Rigidbody.velocity = Vector3.zero;
            }
          
            
            m_Rigidbody.useGravity = false;
        }
        else
        {
            m_Rigidbody.useGravity = true;
        }
    }

    public void OnAnimatorMove()
    {
        transform.position += m_Animator.deltaPosition;
        transform.rotation *= m_Animator.deltaRotation;
    }
}
