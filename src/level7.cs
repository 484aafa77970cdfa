/*
 * Drives a three-press back-button sequence over the kadr_ostad and kadr_robi frames, with mode
 * counting presses from 1. The first press reverses kadr_ostad's show animation and plays
 * kadr_robi's. The second removes three images, sets kadr_robi's text and enables
 * img_repadadshower's Image. The third reverses kadr_robi's animation, plays hand_toc on img_hand
 * and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class level7 : MonoBehaviour {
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
			kadrostad.GetComponent<Animation>()["kadr_show"].time=kadrostad.GetComponent<Animation>()["kadr_show"].length;
			kadrostad.GetComponent<Animation>().Play("kadr_show");
			kadrrobi.GetComponent<Animation>().Play("kadr_show");
			break;
		case 2:
			try{
				Destroy(GameObject.Find("img_rep"));
				Destroy(GameObject.Find("img_trn"));
				Destroy(GameObject.Find("img_frw"));
			}catch(System.Exception e){

			}


			kadrrobi_txt.text="...ﻡﺪﺑ ﻥﻮﺸﻣﺎﺠﻧﺍ ﺵﺮﯾﺯ ِﺩﺪﻋ ِﺩﺍﺪﻌﺗ ﻪﺑ ﺎﺗ";
			// GameObject.Find only returns active objects, so img_repadadshower must stay active,
			// with only its Image component disabled.
			GameObject.Find("img_repadadshower").GetComponent<Image>().enabled=true;
			break;
		case 3:
			kadrrobi.GetComponent<Animation>()["kadr_show"].speed=-1;
			kadrrobi.GetComponent<Animation>()["kadr_show"].time=kadrrobi.GetComponent<Animation>()["kadr_show"].length;
			kadrrobi.GetComponent<Animation>().Play("kadr_show");
			GameObject.Find("img_hand").GetComponent<Animation>().Play("hand_toc");
			Destroy(this.gameObject);
			break;
		}
		mode++;
	}
}
