/*
 * Counts how many target markers named "inja" the player reaches during playback and ends the
 * level once the count for the current scene is met. Start maps the scene name to a required count
 * and a level number. A trigger hit plays the marker's destroy animation, records the marker, and
 * starts isend, which moves it off-screen and bumps inja_p. When inja_p meets the count, isend
 * shows victory, raises the saved unlocked level, and stops the action runner. btp resets the
 * counter and returns each collected marker to its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class inja_checker : MonoBehaviour
{
    /// <summary>
    /// Markers counted so far in this run; only btp resets it.
    /// </summary>
    public int inja_p;
    /// <summary>
    /// Markers required for victory; this and lvl_int stay 0 in any scene not listed in Start.
    /// </summary>
    public int inja_tedad;
    public int lvl_int;

    private GameObject lastinja;
    public List<GameObject> _injas;

    /// <summary>
    /// Position applied to a reached marker's parent to move it out of view.
    /// </summary>
    private Vector2 outofcadr = new Vector2(0, -5000);

    action_creator myactioncreator;

    // Use this for initialization
    void Start()
    {
        _injas = new List<GameObject>();
        // timeline_panel must exist when Start runs, because its action_creator is needed later to
        // stop the run.
        myactioncreator = GameObject.Find("timeline_panel").GetComponent<action_creator>();

        // For example, "level6" requires 4 markers and "level21" requires 8.
        if (SceneManager.GetActiveScene().name == "level1")
        {
            inja_tedad = 1;
            lvl_int = 1;
        }
        else if (SceneManager.GetActiveScene().name == "level2")
        {
            inja_tedad = 1;
            lvl_int = 2;
        }
        else if (SceneManager.GetActiveScene().name == "level3")
        {
            inja_tedad = 2;
            lvl_int = 3;
        }
        else if (SceneManager.GetActiveScene().name == "level4")
        {
            inja_tedad = 1;
            lvl_int = 4;
        }
        else if (SceneManager.GetActiveScene().name == "level5")
        {
            inja_tedad = 2;
            lvl_int = 5;
        }
        else if (SceneManager.GetActiveScene().name == "level6")
        {
            inja_tedad = 4;
            lvl_int = 6;
        }
        else if (SceneManager.GetActiveScene().name == "level7")
        {
            inja_tedad = 1;
            lvl_int = 7;
        }
        else if (SceneManager.GetActiveScene().name == "level8")
        {
            inja_tedad = 1;
            lvl_int = 8;
        }
        else if (SceneManager.GetActiveScene().name == "level9")
        {
            inja_tedad = 1;
            lvl_int = 9;
        }
        else if (SceneManager.GetActiveScene().name == "level10")
        {
            inja_tedad = 1;
            lvl_int = 10;
        }
        else if (SceneManager.GetActiveScene().name == "level11")
        {
            inja_tedad = 1;
            lvl_int = 11;
        }
        else if (SceneManager.GetActiveScene().name == "level12")
        {
            inja_tedad = 4;
            lvl_int = 12;
        }
        else if (SceneManager.GetActiveScene().name == "level13")
        {
            inja_tedad = 1;
            lvl_int = 13;
        }
        else if (SceneManager.GetActiveScene().name == "level14")
        {
            inja_tedad = 1;
            lvl_int = 14;
        }
        else if (SceneManager.GetActiveScene().name == "level15")
        {
            inja_tedad = 1;
            lvl_int = 15;
        }
        else if (SceneManager.GetActiveScene().name == "level16")
        {
            inja_tedad = 2;
            lvl_int = 16;
        }
        else if (SceneManager.GetActiveScene().name == "level17")
        {
            inja_tedad = 1;
            lvl_int = 17;
        }
        else if (SceneManager.GetActiveScene().name == "level18")
        {
            inja_tedad = 1;
            lvl_int = 18;
        }
        else if (SceneManager.GetActiveScene().name == "level19")
        {
            inja_tedad = 1;
            lvl_int = 19;
        }
        else if (SceneManager.GetActiveScene().name == "level20")
        {
            inja_tedad = 2;
            lvl_int = 20;
        }
        else if (SceneManager.GetActiveScene().name == "level21")
        {
            inja_tedad = 8;
            lvl_int = 21;
        }
        else if (SceneManager.GetActiveScene().name == "level22")
        {
            inja_tedad = 6;
            lvl_int = 22;
        }
        else if (SceneManager.GetActiveScene().name == "level23")
        {
            inja_tedad = 6;
            lvl_int = 23;
        }
        else if (SceneManager.GetActiveScene().name == "level24")
        {
            inja_tedad = 6;
            lvl_int = 24;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sends every collected marker back to its parent's start position and idle animation, then
    /// empties the list so the next run begins with no markers recorded.
    /// </summary>
    public void btp()
    {
        inja_p = 0;
        foreach (var inja in _injas)
        {
            inja.GetComponent<inja_handle>().GoToFirst();
        }
        _injas.Clear();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // A marker counts only while timeline_clicks on EventSystem reports playback.
        if (col.name == "inja" && GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying)
        {
            col.GetComponent<Animation>().Play("inja_destroy");
            // The marker is stored before isend starts, which takes it as its own before its
            // first wait, so markers hit within 0.75 s each go off-screen.
            this.lastinja = col.gameObject;
            StartCoroutine("isend");
            // The marker is listed at once, so btp can restore it even if isend has not finished.
            _injas.Add(col.gameObject);
        }
    }

    public IEnumerator isend()
    {
        GameObject inja = this.lastinja;
        // 0.75 s lets the destroy animation play before the marker moves; counting follows 0.25 s
        // later, about 1 s after the hit.
        yield return new WaitForSeconds(0.75f);
        inja.transform.parent.GetComponent<RectTransform>().anchoredPosition = outofcadr;
        yield return new WaitForSeconds(0.25f);
        inja_p++;

        // The test uses >=, so every marker counted after the target is reached also enters this
        // block.
        if (inja_p >= inja_tedad)
        {
            GameObject.Find("Victory_back").GetComponent<victory_handle>().StartCoroutine("handle");

            // The saved level only ever rises. For example, with 10 stored, finishing level 5
            // leaves 10, while finishing level 10 stores 11.
            if (PlayerPrefs.GetInt("level", 1) < this.lvl_int + 1)
            {
                PlayerPrefs.SetInt("level", (this.lvl_int + 1));
            }

            // The runner is stopped by name, then ActionStopper starts after a further second.
            myactioncreator.StopCoroutine("ActionRunner");

            yield return new WaitForSeconds(1);

            myactioncreator.StartCoroutine("ActionStopper");
        }
    }
}
