/*
 * Runs the level-complete screen and moves the player on from it. handle plays the vic_backshow
 * clip and then brings vic_btns into view. The button methods load the next, the same, or the
 * level-select scene, writing showIntro and showFasl to PlayerPrefs before loading levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class victory_handle : MonoBehaviour
{
    public GameObject vic_btns;
    void Start()
    {

    }
    void Update()
    {
        
    }
    /// <summary>
    /// Must be run with StartCoroutine, because calling an iterator method directly runs none of
    /// its body. It needs an Animation component holding a clip named vic_backshow.
    /// </summary>
    public IEnumerator handle()
    {
        GetComponent<Animation>().Play("vic_backshow");
        yield return new WaitForSeconds(1.2f);
        // Vector2.zero converts to the world origin, placing the buttons there once the 1.2 s wait
        // ends.
        vic_btns.transform.position = Vector2.zero;
    }
    public void BtnNxt(int marhale)
    {
        // Any marhale from 1 to 19 loads the scene "level" plus marhale + 1, e.g. 7 → level8. 20
        // returns to levels with showFasl 3, and any other value does nothing.
        switch (marhale)
        {
            case 1:
                SceneManager.LoadScene("level2");
                break;
            case 2:
                SceneManager.LoadScene("level3");
                break;
            case 3:
                SceneManager.LoadScene("level4");
                break;
            case 4:
                SceneManager.LoadScene("level5");
                break;
            case 5:
                SceneManager.LoadScene("level6");
                break;
            case 6:
                SceneManager.LoadScene("level7");
                break;
            case 7:
                SceneManager.LoadScene("level8");
                break;
            case 8:
                SceneManager.LoadScene("level9");
                break;
            case 9:
                SceneManager.LoadScene("level10");
                break;
            case 10:
                SceneManager.LoadScene("level11");
                break;
            case 11:
                SceneManager.LoadScene("level12");
                break;
            case 12:
                SceneManager.LoadScene("level13");
                break;
            case 13:
                SceneManager.LoadScene("level14");
                break;
            case 14:
                SceneManager.LoadScene("level15");
                break;
            case 15:
                SceneManager.LoadScene("level16");
                break;
            case 16:
                SceneManager.LoadScene("level17");
                break;
            case 17:
                SceneManager.LoadScene("level18");
                break;
            case 18:
                SceneManager.LoadScene("level19");
                break;
            case 19:
                SceneManager.LoadScene("level20");
                break;
            case 20:
                PlayerPrefs.SetInt("showIntro", 2);
                PlayerPrefs.SetInt("showFasl", 3);
                SceneManager.LoadScene("levels");
                break;
        }
    }
    public void BtnRep()
    {
        // Reloads the current scene by its name, restarting the level from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void BtnMenu()
    {
        // Reads the number after the first five characters of the scene name, e.g. "level14" →
        // "14" → 14. A shorter name makes Substring throw, and a non-numeric rest makes int.Parse
        // throw.
        int lvl = int.Parse(SceneManager.GetActiveScene().name.Substring(5, SceneManager.GetActiveScene().name.Length - 5));
        // Up to 6 → showFasl 1, 7–12 → 2, 13–20 → 3, above 20 → 0. The first test also catches 0
        // and negatives, and every branch sets showIntro to 2.
        if (lvl <= 6)
        {
            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 1);
            SceneManager.LoadScene("levels");
        }
        else if (lvl <= 12)
        {
            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 2);
            SceneManager.LoadScene("levels");
        }
        else if (lvl <= 20)
        {
            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 3);
            SceneManager.LoadScene("levels");
        }
        else{
            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 0);
            SceneManager.LoadScene("levels");
        }
    }
}
