using UnityEngine;

public class MExit : MonoBehaviour {

	public MButton accessBtn, cancelBtn;
	public MLabel text;
	public GameObject back;

	// Use this for initialization
	void Start () {
		text.text = "Are you sure?";
		accessBtn.onClick = (a) => {
			// Set before showing, so the advert ends the game.
			AdsManager.Instance.exitAds = true;
			AdsManager.Instance.ShowInterstitial ();
		};
		cancelBtn.onClick = (a) => {
			// Start won't rerun when reshown.
			gameObject.SetActive(false);
		};

		back.GetComponent<MSprite>().alpha = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
