using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MolotovBottle : MonoBehaviour
{
    public GameObject firePrefab;

    private AudioSource audioSource;

    private void Start()
    {
		audioSource = GetComponent<AudioSource> ();
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Any collision spawns the fire at the bottle's position and destroys the bottle in the same
    /// call; the sound plays on at that point.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        Instantiate(firePrefab, transform.position, default(Quaternion));
		AudioSource.PlayClipAtPoint (audioSource.clip, transform.position, audioSource.volume);
        Destroy(this.gameObject);
    }
}
