using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class MolotovBottle : MonoBehaviour {

    public GameObject firePrefab;
    AudioSource audioSource;

    // Use this for initialization
    void Start () {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update () {
		
	}

    void OnCollisionEnter(Collision other)
    {
        // Contact with anything not tagged Player spawns the fire at the bottle's position and
        // removes the bottle.
        if (other.gameObject.tag != "Player")
        {
            Instantiate(firePrefab, transform.position, new Quaternion());
            // The bottle goes at once, so the sound plays from its own object.
            AudioSource.PlayClipAtPoint(audioSource.clip, transform.position);
            Destroy(gameObject);
        }
    }
}
