/*
 * Lets a UI piece be dragged with the mouse in the "main" scene and snaps it to a grid cell when
 * dropped, but only while no program is playing. jesmpress records the cursor offset and the
 * starting anchored position, jesmdrag moves the piece by that offset, and jesmdrop snaps x and y
 * to fixed column and row centres. The 2D trigger callbacks count overlapping players and walls in
 * tedad_maane and raise isonmaane, which makes a drop return the piece to its starting cell.
 * Pieces whose tag contains blink_divar start a blink animation after a random delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class gp_chinesh : MonoBehaviour
{
    /// <summary>
    /// Offset from the cursor's world point to the piece, taken at press, so the piece keeps its
    /// grip point instead of jumping its centre to the cursor.
    /// </summary>
    private Vector3 avalmouse;
    /// <summary>
    /// Anchored position at press; restored when the drop lands on an occupied cell, or when a
    /// PlayerParent piece is dropped outside every column.
    /// </summary>
    private Vector2 lastpos;
    /// <summary>
    /// True while at least one counted occupier overlaps this piece; jesmdrop reads it and clears
    /// it after every drop.
    /// </summary>
    private bool isonmaane;
    private bool iscol;
    /// <summary>
    /// Number of counted occupiers currently overlapping; raised on enter, lowered on exit.
    /// </summary>
    private int tedad_maane;

    // Use this for initialization
    void Start()
    {
        iscol = false;
        isonmaane = false;
        // Contains is a substring test, so any tag that includes blink_divar qualifies.
        if (this.tag.Contains("blink_divar"))
        {
            // The coroutine is started by its name string, so renaming setcheshmak means updating
            // this string as well.
            StartCoroutine("setcheshmak");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void jesmpress()
    {
        // The same guard opens all three drag handlers. GameObject.Find returns null when
        // btn_progstart is absent, and the chained GetComponent call then throws.
        if (SceneManager.GetActiveScene().name == "main" && GameObject.Find("btn_progstart").GetComponent<timeline_clicks>().isplaying == false)
        {
            // A z of 1 makes ScreenToWorldPoint give a point one unit in front of the camera. For
            // example, a piece at x 5 with the cursor at x 4 stores an x offset of 1.
            avalmouse = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f));
            lastpos = gameObject.GetComponent<RectTransform>().anchoredPosition;
        }
    }

    public void jesmdrag()
    {
        if (SceneManager.GetActiveScene().name == "main" && GameObject.Find("btn_progstart").GetComponent<timeline_clicks>().isplaying == false)
        {
            // Adding the stored offset keeps the grip point under the cursor.
            gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f)) + avalmouse;
        }
    }

    public void jesmdrop()
    {
        if (SceneManager.GetActiveScene().name == "main" && GameObject.Find("btn_progstart").GetComponent<timeline_clicks>().isplaying == false)
        {
            #region //X
            // Each x band snaps to one column centre, from (10,155)→83 up to (815,1000)→872; for
            // example, x 200 lies in (155,285) and becomes 216.
            if (gameObject.GetComponent<RectTransform>().anchoredPosition.x > 10f && gameObject.GetComponent<RectTransform>().anchoredPosition.x < 155f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(83f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (GetComponent<RectTransform>().anchoredPosition.x > 155f && gameObject.GetComponent<RectTransform>().anchoredPosition.x < 285f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(216f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (GetComponent<RectTransform>().anchoredPosition.x > 285f && gameObject.GetComponent<RectTransform>().anchoredPosition.x < 415f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(346f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (GetComponent<RectTransform>().anchoredPosition.x > 415f && gameObject.GetComponent<RectTransform>().anchoredPosition.x < 550f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(477f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (GetComponent<RectTransform>().anchoredPosition.x > 550f && gameObject.GetComponent<RectTransform>().anchoredPosition.x < 680f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(609f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (GetComponent<RectTransform>().anchoredPosition.x > 680f && gameObject.GetComponent<RectTransform>().anchoredPosition.x < 815f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(739f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (GetComponent<RectTransform>().anchoredPosition.x > 815f && GetComponent<RectTransform>().anchoredPosition.x < 1000f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(872f, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else
            {
                // Outside every column, PlayerParent pieces go back to lastpos and all other
                // pieces are destroyed. Destroy takes effect at the end of the frame, so the row
                // snapping below still runs on this object.
                if (name.StartsWith("PlayerParent"))
                {
                    gameObject.GetComponent<RectTransform>().anchoredPosition = lastpos;
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            #endregion
            #region //Y
            // Rows follow the same scheme, with open ends: above 699 snaps to 760 and below 170
            // snaps to 98. For example, y 450 lies in (430,565) and becomes 495.
            if (gameObject.GetComponent<RectTransform>().anchoredPosition.y > 699)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 760f);
            }
            else if (gameObject.GetComponent<RectTransform>().anchoredPosition.y > 565f && gameObject.GetComponent<RectTransform>().anchoredPosition.y < 699f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 626f);
            }
            else if (gameObject.GetComponent<RectTransform>().anchoredPosition.y > 430f && gameObject.GetComponent<RectTransform>().anchoredPosition.y < 565f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 495f);
            }
            else if (gameObject.GetComponent<RectTransform>().anchoredPosition.y > 300f && gameObject.GetComponent<RectTransform>().anchoredPosition.y < 430f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 362f);
            }
            else if (gameObject.GetComponent<RectTransform>().anchoredPosition.y > 170f && gameObject.GetComponent<RectTransform>().anchoredPosition.y < 300f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 230f);
            }
            else if (gameObject.GetComponent<RectTransform>().anchoredPosition.y < 170f)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 98f);
            }
            #endregion

            // This runs after both snaps, so a drop onto an occupied cell overrides the snapped
            // position.
            if (isonmaane)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = lastpos;
            }
        }
        // The flags are cleared even when the guard fails, so every drop starts the next drag
        // unflagged.
        isonmaane = false;
        iscol = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Only objects whose names start with these prefixes count as occupying a cell; entering
        // any other trigger leaves the flag to the occupiers still touched.
        if (col.name.StartsWith("obj_player")
                || col.name.StartsWith("divar")
                || col.name.StartsWith("r_divar"))
        {
            // The count rises once per entering occupier, so two overlapping walls need two exits
            // before the cell counts as free.
            tedad_maane++;
            isonmaane = true;
            iscol = true;
        }
        else
        {
            // A trigger from anything else only refreshes the flag from the current count.
            isonmaane = tedad_maane > 0;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.name.StartsWith("obj_player")
                || col.name.StartsWith("divar")
                || col.name.StartsWith("r_divar"))
        {
            // Cleared only when the last occupier still touched is left.
            tedad_maane--;
            isonmaane = tedad_maane > 0;
            iscol = tedad_maane > 0;
        }
        else
        {

        }
    }

    /// <summary>
    /// Waits a random float between 0 and 1.5 seconds so walls that share the tag blink out of
    /// step, then plays divar_cheshmak.
    /// </summary>
    public IEnumerator setcheshmak()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0, 1.5f));
        this.gameObject.GetComponent<Animation>().Play("divar_cheshmak");
    }

}
