/*
 * Switches which group of program-block buttons is shown in list_view. Each click method turns the
 * RawImage of its own group on and the rest off, then tints list_view with that group's colour.
 * Button references are found by name in Start. The divar, r_divar and start buttons are touched
 * only when the active scene is "main". In "level7", croshesclick also removes img_hand.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class list_clicks : MonoBehaviour
{
    /// <summary>
    /// These public references are overwritten in Start by GameObject.Find, which returns only
    /// active objects, so the buttons must be active at that time.
    /// </summary>
    public GameObject BtnPTurn;
    public GameObject BtnPForward;
    public GameObject BtnPCheckforward;
    public GameObject BtnPCheckbackward;
    public GameObject BtnPCheckupside;
    public GameObject BtnPCheckdownside;
    public GameObject BtnPRepeat;

    public GameObject BtnPDivar;
    public GameObject BtnPRDivar;
    public GameObject BtnPStart;

    // Use this for initialization
    void Start()
    {
        BtnPTurn = GameObject.Find("btn_pturn");
        BtnPForward = GameObject.Find("btn_pforward");
        BtnPCheckforward = GameObject.Find("btn_pcheckforward");
        BtnPCheckbackward = GameObject.Find("btn_pcheckbackward");
        BtnPCheckupside = GameObject.Find("btn_pcheckupside");
        BtnPCheckdownside = GameObject.Find("btn_pcheckdownside");
        BtnPRepeat = GameObject.Find("btn_prepeat");
        BtnPDivar = GameObject.Find("btn_pdivar");
        BtnPRDivar = GameObject.Find("btn_pr_divar");
        BtnPStart = GameObject.Find("btn_pstart");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows only the turn and forward buttons. The three-argument Color takes channels from 0 to
    /// 1, and alpha defaults to 1.
    /// </summary>
    public void moveclick()
    {
        BtnPTurn.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        BtnPForward.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        BtnPCheckforward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckbackward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckupside.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckdownside.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPRepeat.GetComponent<UnityEngine.UI.RawImage>().enabled = false;

        if (SceneManager.GetActiveScene().name == "main")
        {
            BtnPDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
            BtnPRDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
            BtnPStart.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        }

        GameObject.Find("list_view").GetComponent<UnityEngine.UI.Image>().color = new Color(0.654f, 0.858f, 0.839f);
    }

    /// <summary>
    /// Shows only the repeat button.
    /// </summary>
    public void croshesclick()
    {
        BtnPTurn.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPForward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckforward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckbackward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckupside.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckdownside.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPRepeat.GetComponent<UnityEngine.UI.RawImage>().enabled = true;

        if (SceneManager.GetActiveScene().name == "main")
        {
            BtnPDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
            BtnPRDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
            BtnPStart.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        }

        // img_hand is removed the first time the repeat group is opened in "level7". The empty
        // catch lets the list_view tint below run even if this step throws.
        if (SceneManager.GetActiveScene().name == "level7")
        {
            try
            {
                Destroy(GameObject.Find("img_hand"));
            }
            catch (Exception)
            {
            }
        }

        GameObject.Find("list_view").GetComponent<UnityEngine.UI.Image>().color = new Color(0.576f, 0.349f, 0.635f);
    }

    /// <summary>
    /// Hides every block button; in "main" this group shows the divar, r_divar and start buttons
    /// instead.
    /// </summary>
    public void startclick()
    {
        BtnPTurn.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPForward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckforward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckbackward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckupside.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckdownside.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPRepeat.GetComponent<UnityEngine.UI.RawImage>().enabled = false;

        if (SceneManager.GetActiveScene().name == "main")
        {
            BtnPDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
            BtnPRDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
            BtnPStart.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        }

        GameObject.Find("list_view").GetComponent<UnityEngine.UI.Image>().color = new Color(0.647f, 0.811f, 0.341f);
    }

    /// <summary>
    /// Shows the four check buttons and hides all the others.
    /// </summary>
    public void ifsclick()
    {
        BtnPTurn.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPForward.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        BtnPCheckforward.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        BtnPCheckbackward.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        BtnPCheckupside.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        BtnPCheckdownside.GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        BtnPRepeat.GetComponent<UnityEngine.UI.RawImage>().enabled = false;

        if (SceneManager.GetActiveScene().name == "main")
        {
            BtnPDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
            BtnPRDivar.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
            BtnPStart.GetComponent<UnityEngine.UI.RawImage>().enabled = false;
        }

        GameObject.Find("list_view").GetComponent<UnityEngine.UI.Image>().color = new Color(0.921f, 0.737f, 0.266f);
    }

}
