/*
 * Drives the level-select screen shown once the intro is collapsed. Start reads the unlocked level
 * count openlvl from the level preference, locks the twenty btn_m buttons above it and fills the
 * three fasl progress labels. BtnF opens a fasl panel by moving it into view and shifting Content
 * by 4000 units, recording the open panel in isins; BtnBack, or Escape in intro_handle, undoes it.
 * ShowRobot waits for the intro to collapse, then plays random robot animations forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class sl_handle : MonoBehaviour {
	public GameObject ObjIntro;
	public Animation anim_robot;
	public Sprite circle_lock;
	/// <summary>
	/// openlvl is the highest playable level; isins is 0 with no fasl panel open, otherwise the
	/// number of the open panel.
	/// </summary>
	public int openlvl, isins;
    int rnd;
    GameObject mylvlbtn;
	void Start () {
		ObjIntro = GameObject.Find("intro_back");
		anim_robot = GameObject.Find("img_robot").GetComponent<Animation>();
		StartCoroutine("ShowRobot");
		openlvl = PlayerPrefs.GetInt("level", 1);
		for (int i=1; i<=20; i++) {
			mylvlbtn = GameObject.Find("btn_m"+i);
			// With openlvl 3, buttons 4 to 20 get the lock sprite and lose their label text.
			if (i>openlvl) {
				mylvlbtn.GetComponent<Image>().sprite = circle_lock;
				mylvlbtn.transform.Find("Text").GetComponent<Text>().text = string.Empty;
			}
		}
		// The threshold blocks are cumulative, and later ones overwrite earlier labels: with
		// openlvl 14 the second block writes 8/6 on fasl2, then the third rewrites it to 6/6 and
		// sets fasl3 to 2/8.
		if (openlvl<=6) {
			GameObject.Find("btn_fasl1").transform.Find("txt_tedad").GetComponent<Text>().text = openlvl+"/6";
			GameObject.Find("img_islockf2").GetComponent<Image>().enabled = true;
			GameObject.Find("img_islockf3").GetComponent<Image>().enabled = true;
		}
		if (openlvl>=6) {
			GameObject.Find("btn_fasl2").GetComponent<Button>().enabled = true;
			GameObject.Find("btn_fasl1").transform.Find("txt_tedad").GetComponent<Text>().text = "6/6";
			// With openlvl 9 this label reads 3/6. At exactly 6 it reads 0/6.
			GameObject.Find("btn_fasl2").transform.Find("txt_tedad").GetComponent<Text>().text = (openlvl-6)+"/6";
			GameObject.Find("img_islockf2").GetComponent<Image>().enabled = false;
			GameObject.Find("img_islockf3").GetComponent<Image>().enabled = true;
		}
		if (openlvl>=12) {
			GameObject.Find("btn_fasl3").GetComponent<Button>().enabled = true;
			GameObject.Find("btn_fasl1").transform.Find("txt_tedad").GetComponent<Text>().text = "6/6";
			GameObject.Find("btn_fasl2").transform.Find("txt_tedad").GetComponent<Text>().text = "6/6";
			// With openlvl 15 this label reads 3/8.
			GameObject.Find("btn_fasl3").transform.Find("txt_tedad").GetComponent<Text>().text = (openlvl-12)+"/8";
			GameObject.Find("img_islockf3").GetComponent<Image>().enabled = false;
		}
		if (openlvl>=20) {
			GameObject.Find("btn_fasl1").transform.Find("txt_tedad").GetComponent<Text>().text = "6/6";
			GameObject.Find("btn_fasl2").transform.Find("txt_tedad").GetComponent<Text>().text = "6/6";
			GameObject.Find("btn_fasl3").transform.Find("txt_tedad").GetComponent<Text>().text = "8/8";
		}
	}
	void Update () {}
	public void BtnM(int marhale) {
		// Locked levels are ignored: BtnM(3) with openlvl 2 loads nothing.
		if (marhale<=openlvl) {
			SceneManager.LoadScene("level"+marhale);
		}
	}
	public void BtnF(int fasl) {
        // The number is stored before the unlock check, so intro_handle.ShowFasl can reopen this
        // panel when showIntro is 2; ShowFasl then clears it.
        PlayerPrefs.SetInt("showFasl", fasl);
		switch (fasl) {
		case 1:
			isins = 1;
			// The panel is brought to the origin and both Content offsets are set to 4000 on y,
			// moving the whole list by that amount; BtnBack and intro_handle's Escape restore both
			// to 0.
			GameObject.Find("fasl1_place").transform.position = new Vector2(0, 0);
			GameObject.Find("Content").GetComponent<RectTransform>().offsetMin = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMin.x, 4000);
			GameObject.Find("Content").GetComponent<RectTransform>().offsetMax = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMax.x, 4000);
			break;
		case 2:
			// Chapter 2 opens from openlvl 6 onward, as the Start method enables its button.
			if (openlvl>=6) {
				isins = 2;
				GameObject.Find("fasl2_place").transform.position = new Vector2(0, 0);
				GameObject.Find("Content").GetComponent<RectTransform>().offsetMin = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMin.x, 4000);
				GameObject.Find("Content").GetComponent<RectTransform>().offsetMax = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMax.x, 4000);
			}
			break;
		case 3:
			if (openlvl>=12) {
				isins = 3;
				GameObject.Find("fasl3_place").transform.position = new Vector2(0, 0);
				GameObject.Find("Content").GetComponent<RectTransform>().offsetMin = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMin.x, 4000);
				GameObject.Find("Content").GetComponent<RectTransform>().offsetMax = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMax.x, 4000);
			}
			break;
		case 4:
			if (openlvl>20) {
				isins = 4;
				GameObject.Find("fasl4_place").transform.position = new Vector2(0, 0);
				GameObject.Find("Content").GetComponent<RectTransform>().offsetMin = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMin.x, 4000);
				GameObject.Find("Content").GetComponent<RectTransform>().offsetMax = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMax.x, 4000);
			}
			break;
		}
	}
	public void BtnBack() {
		if (isins!=0) {
			isins = 0;
			// All four chapter panels are moved back, whichever BtnF placed.
			for (int i=1; i<=4; i++) {
				GameObject.Find("fasl"+i+"_place").transform.position = new Vector2(0, 100);
			}
			GameObject.Find("Content").GetComponent<RectTransform>().offsetMin = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMin.x, 0);
			GameObject.Find("Content").GetComponent<RectTransform>().offsetMax = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMax.x, 0);
		} else {
			// With no panel open, Back reopens the intro at full height and makes it and its play
			// button take touches again.
			ObjIntro.transform.localScale = new Vector3(1, 1, 1);
			GameObject.Find("intro_MPlay").GetComponent<RawImage>().raycastTarget = true;
			ObjIntro.GetComponent<Image>().raycastTarget = true;
		}
	}
	public void taghalob() {
		// Stores 30 as the level, so on the next Start every btn_m is unlocked and all labels show
		// full counts.
		PlayerPrefs.SetInt("level", 30);
	}
	public void sandbox() {
		SceneManager.LoadScene("main");
	}
	IEnumerator ShowRobot() {
		// Polls every 0.1 s until intro_handle.MPPressed has collapsed the intro to zero height.
		while (ObjIntro.transform.localScale.y>0) {
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(2);
		// Playing show1 backward from its end reverses it; the loop below uses the same step after
		// each forward play.
		anim_robot["anim_robi_show1"].speed = -1;
		anim_robot["anim_robi_show1"].time = anim_robot["anim_robi_show1"].length;
		anim_robot.Play("anim_robi_show1");
		yield return new WaitForSeconds(2);
		while (true) {
            // Random.value*2 lies in 0 to 2, so rounding gives 0 below 0.5, 2 from 1.5 up and 1 in
            // between; 1 comes up about half the time, and 0 and 2 about a quarter each.
            rnd = (int)Mathf.Round(Random.value*2);
			switch (rnd) {
			case 0:
				anim_robot["anim_robi_show1"].speed = 1;
				anim_robot.Play("anim_robi_show1");
				yield return new WaitForSeconds(2);
				anim_robot["anim_robi_show1"].speed = -1;
				anim_robot["anim_robi_show1"].time = anim_robot["anim_robi_show1"].length;
				anim_robot.Play("anim_robi_show1");
				break;
			case 1:
				anim_robot["anim_robi_show2"].speed = 1;
				anim_robot.Play("anim_robi_show2");
				yield return new WaitForSeconds(2);
				anim_robot["anim_robi_show2"].speed = -1;
				anim_robot["anim_robi_show2"].time = anim_robot["anim_robi_show2"].length;
				anim_robot.Play("anim_robi_show2");
				break;
			case 2:
				anim_robot["anim_robi_show3"].speed = 1;
				anim_robot.Play("anim_robi_show3");
				yield return new WaitForSeconds(2);
				anim_robot["anim_robi_show3"].speed = -1;
				anim_robot["anim_robi_show3"].time = anim_robot["anim_robi_show3"].length;
				anim_robot.Play("anim_robi_show3");
				break;
			}
			// Each cycle plays forward, waits 2 s, plays in reverse, then pauses 2 s.
			yield return new WaitForSeconds(2);
		}
	}
	public void showsite(string siteaddress) {
		// Hands the given address to Application.OpenURL unchanged.
		Application.OpenURL(siteaddress);
	}
}
