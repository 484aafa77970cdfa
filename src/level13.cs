/*
 * Uses the same stepping scheme as level1 with four stages: new kadr_ostad text, a swap to
 * kadr_robi, removal of three images with new kadr_robi text, then hiding kadr_robi and destroying
 * its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class level13 : MonoBehaviour {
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

	public void BackClick() {
		switch (mode) {
			case 1:
				kadrostad_txt.text = ".ﻪﻨﮑﺑ ﺭﺎﮑﯿﭼ ﺩﺭﻮﺧ ﻊﻧﺎﻣ ﻪﺑ ﯽﺘﻗﻭ ﯽﮕﺑ ﺶﻬﺑ ﻪﯿﻓﺎﮐ ﻂﻘﻓ";
				kadrostad_txt.fontSize = 31;
				kadrostad_txt.alignment = TextAnchor.MiddleCenter;
			break;
			case 2:
				kadrostad.GetComponent<Animation>()["kadr_show"].speed = -1;
				kadrostad.GetComponent<Animation>()["kadr_show"].time = kadrostad.GetComponent<Animation>()["kadr_show"].length;
				kadrostad.GetComponent<Animation>().Play("kadr_show");
				kadrrobi.GetComponent<Animation>().Play("kadr_show");
			break;
			case 3:
				// Any exception from the three Destroy calls is swallowed, so the step still
				// rewrites the kadr_robi text.
				try {
					Destroy(GameObject.Find("img_chkf"));
					Destroy(GameObject.Find("img_trn"));
					Destroy(GameObject.Find("img_frw"));
				} catch (System.Exception) {}
				kadrrobi_txt.text = "...ﻡﺪﺑ ﻥﻮﺸﻣﺎﺠﻧﺍ ﻡﺩﺭﻮﺧ ﻊﻧﺎﻣ ﻪﺑ ﯽﺘﻗﻭ ﺎﺗ";
			break;
			case 4:
				kadrrobi.GetComponent<Animation>()["kadr_show"].speed = -1;
				kadrrobi.GetComponent<Animation>()["kadr_show"].time = kadrrobi.GetComponent<Animation>()["kadr_show"].length;
				kadrrobi.GetComponent<Animation>().Play("kadr_show");
				// Once the object is destroyed, no further BackClick runs on this component.
				Destroy(gameObject);
			break;
		}
		mode++;
	}
}
