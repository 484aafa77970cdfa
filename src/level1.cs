/*
 * Steps a scripted dialogue one stage per BackClick call, keeping the stage in mode: it rewrites
 * the kadr_ostad text, swaps kadr_ostad for kadr_robi, starts the img_hand animations and finally
 * destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class level1 : MonoBehaviour {
	int mode = 1;
	GameObject kadrostad;
	Text kadrostad_txt;
	GameObject kadrrobi;
	Text kadrrobi_txt;

	void Start () {
		kadrostad = GameObject.Find("kadr_ostad");
		kadrostad_txt = GameObject.Find("txt_ostad").GetComponent<Text>();
		kadrrobi = GameObject.Find("kadr_robi");
		kadrrobi_txt = GameObject.Find("txt_robi").GetComponent<Text>();
	}
	
	void Update () {
	
	}
  
	/// <summary>
	/// Each call runs the step for the current mode, then increments it, so calls after 5 do
	/// nothing; Destroy takes effect at frame end, so mode++ still runs.
	/// </summary>
	public void BackClick() {
		switch (mode) {
			case 1:
				kadrostad_txt.text = ".ﻢﻧﻮﺳﺮﺑ ﺪﺼﻘﻣ ﻪﺑ ﻭﺭ ﯽﺑﻭﺭ ﺎﺗ ﻦﮐ ﻢﮑﻤﮐ";
				kadrostad_txt.fontSize = 40;
			break;
			case 2:
				kadrostad_txt.text = ".ﻩﺪﯿﻣ ﻡﺎﺠﻧﺍ ﯽﮕﺑ ﺶﻬﺑ ﻪﮐ ﻭﺭ ﯼﺭﺎﮐ ﯽﺑﻭﺭ";
				kadrostad_txt.fontSize = 42;
			break;
			case 3:
				// Setting speed to -1 and time to the clip length plays kadr_show in reverse,
				// hiding the frame it showed.
				kadrostad.GetComponent<Animation>()["kadr_show"].speed = -1;
				kadrostad.GetComponent<Animation>()["kadr_show"].time = kadrostad.GetComponent<Animation>()["kadr_show"].length;
				kadrostad.GetComponent<Animation>().Play("kadr_show");
				kadrrobi.GetComponent<Animation>().Play("kadr_show");
			break;
			case 4:
				kadrrobi.GetComponent<Animation>()["kadr_show"].speed = -1;
				kadrrobi.GetComponent<Animation>()["kadr_show"].time = kadrrobi.GetComponent<Animation>()["kadr_show"].length;
				kadrrobi.GetComponent<Animation>().Play("kadr_show");
				GameObject.Find("img_hand").GetComponent<Animation>().Play("hand_drag");
				GameObject.Find("tut_back").transform.localScale = new Vector3(0, 0, 0);
			break;
			case 5:
				kadrostad.GetComponent<Animation>()["kadr_show"].speed = -1;
				kadrostad.GetComponent<Animation>()["kadr_show"].time = kadrostad.GetComponent<Animation>()["kadr_show"].length;
				kadrostad.GetComponent<Animation>().Play("kadr_show");
				GameObject.Find("img_hand").transform.localScale = new Vector3(1, 1, 1);
				GameObject.Find("img_hand").GetComponent<Animation>().Play("hand_tos");
				Destroy(gameObject);
			break;
		}
		mode++;
	}
}
