using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-step prompt: the first tap replaces the hint text, the second removes this prompt.
/// </summary>
public class level4 : MonoBehaviour {
	GameObject kadrostad;
	Text kadrostad_txt;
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
			kadrostad_txt.text="؟ﻢﯿﺧﺮﭽﺑ ﺖﺳﺍﺭ ﺖﻤﺳ ﻪﺑ ﯼﺭﻮﺠﭼ";
			break;
		case 2:
			Destroy(this.gameObject);
			break;
		}
		mode++;
	}
}
