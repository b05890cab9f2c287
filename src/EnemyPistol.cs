/*
 * Fires a hitscan shot every half second while the root Animator's KickHand bool is true, with
 * sound, a short muzzle flash, and either blood on a character or sparks on anything else.
 */
using UnityEngine;

public class EnemyPistol : MonoBehaviour
{
	public Transform fire;
	public Transform sparks;
	public Transform blood;
	private float timer;
	private AudioSource aud;

	private Animator antr;

	private bool is_on;
	private float intr = 0.5f;

	void Start ()
	{
		antr = transform.root.GetComponent<Animator>();
		aud = GetComponent<AudioSource>();
	}
	
	void Update () {
		Switch(antr.GetBool("KickHand"));

		
		// timer keeps counting while off, so the first shot after switching on comes at once if
		// more than intr has passed.
		timer += Time.deltaTime;
		if (!is_on) return;
		
		if (timer>intr)
		{
			timer = 0;
			aud.Stop();
			aud.Play();
			fire.gameObject.SetActive(true);
			Invoke("FireOff", 0.1f);
			Transform spark = null;
			RaycastHit hit;
			Vector3 firevec = transform.position;
			if (transform.root.GetComponent<Rigidbody>())
				firevec -= transform.right + transform.right * transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5;
			
			Debug.DrawRay(firevec, -transform.right*100);
			if (Physics.Raycast(firevec, -transform.right, out hit, 100))
			{
				if (hit.rigidbody!=null)
				{
					if (hit.rigidbody.transform.root.GetComponent<CharLife>())
					{
						hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(50);
						spark = Instantiate(blood, hit.point, new Quaternion());
						Destroy(spark.gameObject, 0.5f);
						
					}
					if (hit.rigidbody != null)
					{
						hit.rigidbody.AddForce((-transform.right * 1f).normalized * 10000);
					}
					
					
					print("Udar");

				}

				// Sparks appear only where no blood was spawned, including hits on rigidbodies
				// without CharLife.
				if (spark == null)
				{
					spark = Instantiate(sparks, hit.point, new Quaternion());
					Destroy(spark.gameObject, 0.3f);
				}

				
			}
		}		
	}

	void FireOff()
	{
		fire.gameObject.SetActive(false);
	}

	void Switch(bool bv)
	{
		if (bv == is_on)
			return;
		
		if (bv)
			On();
		else
			Off();
	}
	
	void On()
	{
		is_on = true;
	}

	void Off()
	{
		is_on = false;
	}
}
