using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class AttackControllAI : MonoBehaviour {
		private Animator anim;
		private ThirdPersonCharacter linkThirdPersonCharacter;


		void Awake()
		{
			linkThirdPersonCharacter  = GetComponent<ThirdPersonCharacter>();
			anim = GetComponent<Animator>();
		}



		// Use this for initialization
		void Start () 
		{

		}




		// Update is called once per frame
		void Update () 
		{
	        // Sets MachineGunMode to true on every frame, keeping this enemy in the machine-gun
	        // pose.
	        anim.SetBool("MachineGunMode", true);
		}

	}
}
