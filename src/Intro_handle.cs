/*
 * Runs the opening sequence and main menu. Start either plays the timed ShowIntro coroutine or,
 * depending on the showIntro preference, jumps straight to the menu state through CPressed. Mode
 * goes from 0 (presses ignored) to 1 (a press skips ahead) to 2 (menu shown), and Pressed, called
 * from Update on any key, acts only in mode 1. MPPressed collapses this object to zero height so
 * sl_handle's level-select screen takes touches, and Escape or sl_handle.BtnBack restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class intro_handle : MonoBehaviour {
	public GameObject IntroPanel, MPlay, MSnd, MAbout, MExit, AldetixLogo, DalvemexLogo, DalvemexText, About_kadr, About_back;
    public Text TouchMe;
	public Color AldetixC, MajC;
	public Texture RobiTexture;
	public int Mode, FaslMode;
	bool isabout, issnd = true;
	void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The preference holds the strings True or False as written by MSndPressed, and bool.Parse
        // throws on any other stored text.
        issnd = bool.Parse(PlayerPrefs.GetString("issnd", "True"));
        if (!issnd) {
            GameObject.Find("EventSystem").GetComponent<AudioSource>().Pause();
            // When muted, snd_mute is placed at its last frame with forward speed, so the button
            // shows at once the same look MSndPressed leaves after muting.
            MSnd.GetComponent<Animation>() ["snd_mute"].speed = 1;
            MSnd.GetComponent<Animation>() ["snd_mute"].time = MSnd.GetComponent<Animation>()["snd_mute"].length;
            MSnd.GetComponent<Animation>().Play("snd_mute");
        }
        // showIntro 1 skips the splash to the menu and is cleared here; showIntro 2 also collapses
        // the intro and reopens a fasl panel, and is cleared later by ShowFasl.
        if (PlayerPrefs.GetInt("showIntro", 0) == 1) {
            StartCoroutine("CPressed");
            PlayerPrefs.SetInt("showIntro", 0);
            return;
        }
        if (PlayerPrefs.GetInt("showIntro", 0) == 2) {
            StartCoroutine("CPressed");
            MPPressed();
            StartCoroutine("ShowFasl");
            return;
        }
		Mode = 0;
		AldetixC = new Color(0f, 0.49f, 0.78f);
		MajC = new Color(1f, 0.643f, 0f);
		IntroPanel.GetComponent<Image>().color = AldetixC;
		DalvemexLogo.GetComponent<RawImage>().enabled = false;
		MPlay.GetComponent<RawImage>().enabled = false;
		MSnd.GetComponent<RawImage>().enabled = false;
		MAbout.GetComponent<RawImage>().enabled = false;
		MExit.GetComponent<RawImage>().enabled = false;
		TouchMe.color = new Color(0f, 0f, 0f, 0);
		StartCoroutine("ShowIntro");
	}
	
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            // Escape first closes an open fasl panel with the same steps as sl_handle.BtnBack,
            // then reopens a collapsed intro, and quits only when the intro is at full height;
            // keep both copies in step.
            if (GameObject.Find("EventSystem").GetComponent<sl_handle>().isins != 0) {
                GameObject.Find("EventSystem").GetComponent<sl_handle>().isins = 0;
                for (int i = 1; i <= 4; i++) {
                    GameObject.Find("fasl" + i + "_place").transform.position = new Vector2(0, 100);
                }
                GameObject.Find("Content").GetComponent<RectTransform>().offsetMin = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMin.x, 0);
                GameObject.Find("Content").GetComponent<RectTransform>().offsetMax = new Vector2(GameObject.Find("Content").GetComponent<RectTransform>().offsetMax.x, 0);
            } else if (transform.localScale.y == 1) {
                Application.Quit();
            } else {
                transform.localScale = new Vector3(1, 1, 1);
                GetComponent<Image>().raycastTarget = true;
                GameObject.Find("intro_MPlay").GetComponent<RawImage>().raycastTarget = true;
            }
        }
        if (Input.anyKeyDown) {
            Pressed();
        }
	}
    IEnumerator ShowFasl() {
        // The short wait defers BtnF to a later frame, after sl_handle.Start has read openlvl,
        // which BtnF checks before opening fasl 2 and 3.
        yield return new WaitForSeconds(0.001f);
        GameObject.Find("EventSystem").GetComponent<sl_handle>().BtnF(PlayerPrefs.GetInt("showFasl", 0));
        PlayerPrefs.SetInt("showIntro", 0);
        PlayerPrefs.SetInt("showFasl", 0);
    }
    IEnumerator ShowIntro() {
		IntroPanel.GetComponent<Button>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		AldetixLogo.GetComponent<Animation>().Play("intro_showAldetix");
		yield return new WaitForSeconds(2);
		// From here a press ends the intro early through Pressed; before this the panel button is
		// disabled and mode 0 presses do nothing.
		Mode = 1;
		IntroPanel.GetComponent<Button>().enabled = true;
		yield return new WaitForSeconds(1.5f);
		// Fades the panel colour over 40 steps. With i/40 the last step reaches 39/40; the colour is
		// set to white once the logo has shown, below.
		for (int i=0; i<40; i++) {
			IntroPanel.GetComponent<Image>().color = Color.Lerp(AldetixC, MajC, i/40f);
			yield return new WaitForSecondsRealtime(0.00001f*Time.deltaTime);
		}
		yield return new WaitForSeconds(0.7f);
		DalvemexLogo.GetComponent<RawImage>().enabled = true;
		DalvemexLogo.GetComponent<Animation>().Play("intro_showMaj");
		yield return new WaitForSeconds(3);
		IntroPanel.GetComponent<Image>().color = new Color(1, 1, 1);
		DalvemexLogo.GetComponent<RawImage>().texture = RobiTexture;
		yield return new WaitForSeconds(1.1f);
		StartCoroutine("blinktext");
	}
	IEnumerator blinktext() {
		// Alpha rises 0, 0.06 ... 0.84 over 15 steps, then falls from 0.9 to 0.06. The routine
		// restarts itself, so at most one copy runs and StopCoroutine by name ends it.
		for (int i=0; i<15; i++) {
			TouchMe.color = new Color(1f, 0f, 0.643f, 0.06f*i);
			yield return new WaitForSecondsRealtime(0.05f*Time.deltaTime);
		}
		yield return new WaitForSecondsRealtime(0.7f*Time.deltaTime);
		for (int i=15; i>0; i--) {
			TouchMe.color = new Color(1f, 0f, 0.643f, 0.06f*i);
			yield return new WaitForSecondsRealtime(0.05f*Time.deltaTime);
		}
		yield return new WaitForSecondsRealtime(0.7f*Time.deltaTime);
		StartCoroutine("blinktext");
	}
	public void Pressed() {
		if (Mode==1) {
			// Stopping ShowIntro keeps its later steps from overwriting the menu state CPressed
			// sets.
			StopCoroutine("ShowIntro");
			StartCoroutine("CPressed");
		} else if (Mode == 0) {
        }
	}
	IEnumerator CPressed() {
		Mode=2;
		StopCoroutine("blinktext");
        if (issnd) {
            GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
        }
		
        IntroPanel.GetComponent<Image>().color = new Color(1, 1, 1);
	    IntroPanel.GetComponent<Button>().enabled = false;
		TouchMe.color = new Color(0f, 0f, 0f, 0);
		DalvemexLogo.GetComponent<RawImage>().enabled = true;
		DalvemexLogo.GetComponent<RawImage>().texture = RobiTexture;
		DalvemexLogo.GetComponent<Animation>().Play("intro_showMaj2");
		DalvemexText.GetComponent<Animation>().Play("intro_showMajtext");
		// ShowBtn fades the other buttons in parallel while this routine waits 0.4 s of real time
		// before enabling MPlay.
		StartCoroutine("ShowBtn");
		yield return new WaitForSecondsRealtime(0.4f);
		MPlay.GetComponent<RawImage>().enabled = true;
	}
	IEnumerator ShowBtn() {
		MSnd.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 0f);
		MAbout.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 0f);
		MExit.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 0f);
		MSnd.GetComponent<RawImage>().enabled = true;
		MAbout.GetComponent<RawImage>().enabled = true;
		MExit.GetComponent<RawImage>().enabled = true;
		// Alpha climbs by 0.1 every 0.025 s of real time, so the fade takes about a quarter
		// second.
		for (float i=0; i<1; i+=0.1f) {
			MSnd.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, i);
			MAbout.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, i);
			MExit.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, i);
			yield return new WaitForSecondsRealtime(0.025f);
		}
	}
    public void MPPressed() {
        // Zero y scale hides the intro while keeping it active; sl_handle.ShowRobot waits for this
        // y scale to reach zero before animating the robot.
        transform.localScale = new Vector3(1, 0, 1);
        GetComponent<Image>().raycastTarget = false;
        GameObject.Find("intro_MPlay").GetComponent<RawImage>().raycastTarget = false;
    }
	public void MSndPressed() {
        // Muting plays snd_mute forward from its start; unmuting plays it backward from its end,
        // so the button animates between its two looks. Start reads the stored string back.
        if (issnd) {
            GameObject.Find("EventSystem").GetComponent<AudioSource>().Pause();
            MSnd.GetComponent<Animation>() ["snd_mute"].speed = 1;
            MSnd.GetComponent<Animation>() ["snd_mute"].time = 0;
            MSnd.GetComponent<Animation>().Play("snd_mute");
            PlayerPrefs.SetString("issnd", "False");
        } else {
            GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            MSnd.GetComponent<Animation>() ["snd_mute"].speed = -1;
            MSnd.GetComponent<Animation>() ["snd_mute"].time = MSnd.GetComponent<Animation>()["snd_mute"].length;
            MSnd.GetComponent<Animation>().Play("snd_mute");
            PlayerPrefs.SetString("issnd", "True");
        }
        issnd = !issnd;
	}
	public void MAPressed() {
		if (!isabout) {
			About_back.GetComponent<Image>().enabled = true;
			About_kadr.GetComponent<Animation>().Play("about_show");
			isabout = true;
		}
	}
	public void MABPressed() {
		// Hiding is refused while about_show or about_hide still plays, so a quick tap cannot cut
		// the show animation short.
		if (isabout && !About_kadr.GetComponent<Animation>().isPlaying) {
			About_back.GetComponent<Image>().enabled = false;
			About_kadr.GetComponent<Animation>().Play("about_hide");
			isabout = false;
		}
	}
	public void MExitPressed() {
		Application.Quit();
	}
}
