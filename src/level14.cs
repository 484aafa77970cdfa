/*
 * Runs a two-step back-button sequence. Start caches kadr_ostad and the txt_ostad Text, and each
 * BackClick acts on mode and then increments it.
 */
using UnityEngine;
using UnityEngine.UI;

public class level14 : MonoBehaviour {
	GameObject kadrostad;
	Text kadrostad_txt;
	GameObject kadrrobi;
	Text kadrrobi_txt;
	int mode=1;
	// Use this for initialization
	void Start () {
		kadrostad = GameObject.Find ("kadr_ostad");
		kadrostad_txt = GameObject.Find ("txt_ostad").GetComponent<Text> ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void BackClick()
	{
		switch (mode) {
		case 1:
			try{
				Destroy(GameObject.Find("img_chkf"));
				Destroy(GameObject.Find("img_rep"));
				
			}catch(System.Exception e){
				
			}
			
			
			kadrostad_txt.text="!؟ﺩﺍﺩ ﻡﺎﺠﻧﺍ ﯽﺒﻟﺎﺟ ﯼﺍﺭﺎﮐ ﻪﺸﯿﻣ";
			break;
		case 2:
			// A speed of -1, with time set to the clip length, plays kadr_show from its end back
			// to its start.
			kadrostad.GetComponent<Animation>()["kadr_show"].speed=-1;
			kadrostad.GetComponent<Animation>()["kadr_show"].time=kadrostad.GetComponent<Animation>()["kadr_show"].length;
			kadrostad.GetComponent<Animation>().Play("kadr_show");
			Destroy(this.gameObject);

			break;
		}
		// This still runs after Destroy, because Unity defers destruction to the end of the frame.
		mode++;
	}
}
