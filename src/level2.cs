/*
 * Moves through two frames with BackClick presses. Start finds kadr_ostad, kadr_robi and their
 * texts, and each press acts on mode and then increments it. The first press plays kadr_ostad's
 * show animation in reverse and plays kadr_robi's forward. The second press reverses kadr_robi's
 * animation and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class level2 : MonoBehaviour {
	GameObject kadrostad;
	Text kadrostad_txt;
	GameObject kadrrobi;
	Text kadrrobi_txt;
	int mode=1;
	// Use this for initialization
	void Start () {
		kadrostad = GameObject.Find ("kadr_ostad");
		kadrostad_txt = GameObject.Find ("txt_ostad").GetComponent<Text> ();
		kadrrobi = GameObject.Find ("kadr_robi");
		kadrrobi_txt = GameObject.Find ("txt_robi").GetComponent<Text> ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void BackClick()
	{
		switch (mode) {
		case 1:
			kadrostad.GetComponent<Animation>()["kadr_show"].speed=-1;
			// Starting at the clip's end gives the reversed speed frames to play back through.
			kadrostad.GetComponent<Animation>()["kadr_show"].time=kadrostad.GetComponent<Animation>()["kadr_show"].length;
			kadrostad.GetComponent<Animation>().Play("kadr_show");
			kadrrobi.GetComponent<Animation>().Play("kadr_show");
			break;
		case 2:
			kadrrobi.GetComponent<Animation>()["kadr_show"].speed=-1;
			kadrrobi.GetComponent<Animation>()["kadr_show"].time=kadrrobi.GetComponent<Animation>()["kadr_show"].length;
			kadrrobi.GetComponent<Animation>().Play("kadr_show");
			Destroy(this.gameObject);
			break;
		}
		mode++;
	}
}
