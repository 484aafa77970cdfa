/*
 * Shows or hides one timeline scroll button every frame from action_creator state: the object
 * named btn_previous is live only while act_faselefasele is below 0, and btn_next only while
 * act_tool is above 1000, the same limits Update in timeline_clicks uses. Any other object name is
 * left alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class tml_btn_handle : MonoBehaviour
{
    action_creator myactioncreator;

    Image myimg;
    Button mybtn;
    Color hideclr;

    void Start()
    {
        myactioncreator = GameObject.Find("timeline_panel").GetComponent<action_creator>();

        myimg = gameObject.GetComponent<Image>();
        mybtn = gameObject.GetComponent<Button>();
        // Transparent white; hiding also turns off raycastTarget and the Button, so the invisible
        // button takes no clicks.
        hideclr = new Color(1f, 1f, 1f, 0f);
    }

    void Update()
    {
        if (gameObject.name == "btn_previous") {
            if (myactioncreator.act_faselefasele < 0f)
            {
                myimg.color = Color.white;
                myimg.raycastTarget = true;
                mybtn.enabled = true;
            }
            else
            {
                myimg.color = hideclr;
                myimg.raycastTarget = false;
                mybtn.enabled = false;
            }
        }
        else if (gameObject.name == "btn_next") {
            if (myactioncreator.act_tool > 1000f)
            {
                myimg.color = Color.white;
                myimg.raycastTarget = true;
                mybtn.enabled = true;
            }
            else
            {
                myimg.color = hideclr;
                myimg.raycastTarget = false;
                mybtn.enabled = false;
            }
        }
        
    }
    
}
