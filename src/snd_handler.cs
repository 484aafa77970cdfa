using UnityEngine;
using UnityEngine.SceneManagement;

public class snd_handler : MonoBehaviour
{
    private bool issnd = true;

    // Use this for initialization
    void Start()
    {
        // The setting is stored as the text of a bool and defaults to sound on.
        issnd = bool.Parse(PlayerPrefs.GetString("issnd", "True"));

        if (issnd == false)
        {
            // Music plays from the EventSystem's audio source, which is paused when the setting is
            // off.
            GameObject.Find("EventSystem").GetComponent<AudioSource>().Pause();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
