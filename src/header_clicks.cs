/*
 * Sends the player from a level scene back to the "levels" scene, recording in PlayerPrefs which
 * level group to show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class header_clicks : MonoBehaviour
{
    public Animation anim_side;
    public AnimationClip dopen;
    public AnimationClip dclose;
    public Texture img_side;
    public Texture img_back;

    private bool isside;

    // Use this for initialization
    void Start()
    {
        // The inspector value of anim_side is replaced with this object's own Animation component.
        anim_side = gameObject.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void b2mclick()
    {
        // Drops the first five characters of the scene name, so "level14" gives 14. int.Parse
        // throws when the remainder is not an integer.
        int level_int = int.Parse(SceneManager.GetActiveScene().name.Substring(5, SceneManager.GetActiveScene().name.Length - 5));


        // The groups are: 6 and below → 1, 7–12 → 2, 13–20 → 3, and anything higher → 0. For
        // example, level 14 stores showFasl 3.
        if (level_int <= 6)
        {
            // Every branch stores showIntro 2; only showFasl differs.
            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 1);
            SceneManager.LoadScene("levels");
        }
        else if (level_int <= 12)
        {

            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 2);
            SceneManager.LoadScene("levels");
        }
        else if (level_int <= 20)
        {

            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 3);
            SceneManager.LoadScene("levels");
        }
        else
        {
            PlayerPrefs.SetInt("showIntro", 2);
            PlayerPrefs.SetInt("showFasl", 0);
            SceneManager.LoadScene("levels");
        }

    }

}
