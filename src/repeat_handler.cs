/*
 * Keeps a list of timeline blocks nested inside this repeat block, lays them out in a row, and
 * plays them back a user-typed number of times. Each frame Update copies the selected block type
 * from timeline_clicks. On a left mouse release while isinrepeat is set, it instantiates the
 * matching prefab into _myActions. ActionChin places the children left to right and moves
 * repeatline after them, recursing into nested repeat and checkforward blocks. ActionRunner moves
 * or turns the player for each child and waits on nested blocks through their isstop flag.
 * ActionStopper then restores colours, writes the direction back to action_creator and clears
 * isstop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class repeat_handler : MonoBehaviour
{
    /// <summary>
    /// Set by repeatenter and cleared by repeatexit and by every left mouse release, so a release
    /// adds a block only if repeatenter was called since the previous release.
    /// </summary>
    private bool isinrepeat = false;
    /// <summary>
    /// Copies of the timeline_clicks selection flags, refreshed every frame; the first true one in
    /// Update's order picks the prefab.
    /// </summary>
    private bool ispt = false;
    private bool ispf = false;
    private bool ispr = false;
    private bool ispcf = false;
    private bool ispcb = false;
    private bool ispcu = false;
    private bool ispcd = false;

    /// <summary>
    /// True from the start of ActionRunner until ActionStopper finishes; a parent repeat block
    /// polls this to know when this block is done.
    /// </summary>
    public bool isstop = false;
    /// <summary>
    /// Loop flag for the frame-by-frame wait on a nested block.
    /// </summary>
    public bool childisstop = false;

    /// <summary>
    /// Direction index 0 to 3: 0 lowers y, 1 raises x, 2 raises y, 3 lowers x; each turn adds one
    /// and wraps from 3 to 0.
    /// </summary>
    private int playerdir;
    /// <summary>
    /// Filled from repeattext each time the loop condition is checked, so edits to the field take
    /// effect between passes.
    /// </summary>
    private int repeatbar;

    public List<GameObject> _myActions;
    /// <summary>
    /// X position for the next child; after ActionChin it holds the end of this block's row, which
    /// a parent reads to place what follows.
    /// </summary>
    public float act_fasele;

    public GameObject act_turn;
    public GameObject act_forward;
    public GameObject act_repeat;
    public GameObject act_chkforward;

    private action_creator myactioncreator;

    public GameObject repeatline;
    public GameObject repeattext;

    public GameObject PlayerParent;
    public GameObject objPlayer;
    public GameObject obj_gamepad;

    public Animation anim_player;
    public AnimationClip player_move;
    public AnimationClip player_turn;

    // Use this for initialization
    void Start()
    {
        // action_creator holds the player direction shared by all blocks.
        myactioncreator = GameObject.Find("timeline_panel").GetComponent<action_creator>();

        _myActions = new List<GameObject>();

        isinrepeat = false;
        ispt = false;

        PlayerParent = GameObject.Find("PlayerParent");
        objPlayer = GameObject.Find("obj_player");
        obj_gamepad = GameObject.Find("game_pad");
        anim_player = objPlayer.GetComponent<Animation>();

        playerdir = myactioncreator.playerdir;

        // The count field accepts at most two characters.
        repeattext.GetComponent<InputField>().characterLimit = 2;
    }

    void Update()
    {
        // Read every frame so the release in the same frame uses the current selection.
        ispt = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispt;
        ispf = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispf;
        ispr = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispr;
        ispcf = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcf;
        ispcb = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcb;
        ispcu = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcu;
        ispcd = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcd;

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            if (isinrepeat)
            {
                // Checked in this order; the last three flags all create a plain forward block.
                if (ispt)
                {
                    turncr();
                }
                else if (ispf)
                {
                    forwardcr();
                }
                else if (ispr)
                {
                    repeatcr();
                }
                else if (ispcf)
                {
                    chkforwardcr();
                }
                else if (ispcb)
                {
                    forwardcr();
                }
                else if (ispcu)
                {
                    forwardcr();
                }
                else if (ispcd)
                {
                    forwardcr();
                }
            }
            // Cleared on every release, even outside a drop.
            isinrepeat = false;
        }
    }

    public void repeatenter()
    {
        isinrepeat = true;
    }

    public void repeatexit()
    {
        isinrepeat = false;
    }

    // Delete this object and all it is children
    public void kill()
    {
        // Nested repeat and checkforward blocks are killed recursively so their own children go
        // too; other blocks are destroyed directly.
        foreach (var item in _myActions)
        {
            if (item != null && item.name.StartsWith("repeat(Clone)"))
            {
                item.GetComponent<repeat_handler>().kill();
            }
            else if (item != null && item.name.StartsWith("checkforward(Clone)"))
            {
                item.GetComponent<chkforward_handler>().kill();
            }
            else if (item != null)
            {
                Destroy(item);
            }

            // Errors from this lookup, such as on blocks without a repeat_handler, are caught and
            // ignored so the loop carries on.
            try
            {
                Destroy(item.GetComponent<repeat_handler>().repeatline);
            }
            catch (System.Exception)
            {
            }
        }

        _myActions.Clear();
        // The list is cleared first, then this block itself is destroyed.
        Destroy(gameObject);
    }

    public void turncr()
    {
        // Created as a sibling under this block's parent; its position is provisional until
        // ActionChin sets its anchored position.
        _myActions.Add(Instantiate(act_turn, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void forwardcr()
    {
        _myActions.Add(Instantiate(act_forward, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void repeatcr()
    {
        _myActions.Add(Instantiate(act_repeat, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void chkforwardcr()
    {
        _myActions.Add(Instantiate(act_chkforward, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void ActionChin()
    {
        // The row starts just over half this block's width past its left anchor: x 100 and width
        // 200 give 209.
        act_fasele = GetComponent<RectTransform>().anchoredPosition.x + GetComponent<RectTransform>().rect.width * 0.545f;

        // Remove returns true while it finds a null entry, so this strips them one at a time until
        // none remain.
        while (_myActions.Remove(null)) { }

        foreach (var item in _myActions)
        {
            if (item != null)
            {
                // Every child goes on the same fixed row height of 70.
                item.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, 70);

                if (item.name.StartsWith("repeat(Clone)"))
                {
                    item.GetComponent<repeat_handler>().ActionChin();
                    // A nested repeat lays out its own children first, and the row resumes after
                    // its line: end 500 plus 0.38 of a 100-wide line gives 538.
                    act_fasele = item.GetComponent<repeat_handler>().act_fasele + item.GetComponent<repeat_handler>().repeatline.GetComponent<RectTransform>().rect.width * 0.38f;
                }
                else if (item.name.StartsWith("checkforward(Clone)"))
                {
                    item.GetComponent<chkforward_handler>().ActionChin();
                    act_fasele = item.GetComponent<chkforward_handler>().act_fasele + item.GetComponent<chkforward_handler>().chkline.GetComponent<RectTransform>().rect.width * 0.38f;
                }
                else
                {
                    // A plain block advances the row by 0.545 of its width: width 80 adds 43.6.
                    act_fasele += item.GetComponent<RectTransform>().rect.width * 0.545f;
                }
            }
            else
            {
                _myActions.Remove(item);
            }
        }

        // Moved to this block's parent so its anchored x is in the same space as the children's;
        // then put back under this block so it moves and is destroyed with it.
        repeatline.transform.SetParent(transform.parent);
        repeatline.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, repeatline.GetComponent<RectTransform>().anchoredPosition.y);
        repeatline.transform.SetParent(transform);
    }

    public IEnumerator ActionRunner()
    {
        Debug.Log("Start Of Repeating...");

        // Set before the first yield, so a parent that starts this coroutine sees it as running at
        // once.
        isstop = true;

        playerdir = myactioncreator.playerdir;

        // Grey marks the running block; ActionStopper turns it white again.
        repeatline.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1f);

        // Perform "repeat" for this many times; a field that holds no number ends the repeat.
        for (int i = 0; int.TryParse(repeattext.GetComponent<InputField>().text, out repeatbar) && i < repeatbar; i++)
        {
            foreach (var item in _myActions)
            {
                item.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1f);

                // MOVE FORWARD
                if (item.name == "forward(Clone)")
                {
                    // The chk_handler on object isf reports a collision ahead; if one is flagged
                    // the player stays put and plays player_nmove for a shorter 0.7 second wait.
                    if (GameObject.Find("isf").GetComponent<chk_handler>().iscol == false)
                    {
                        switch (playerdir)
                        {
                            case 0:
                                // One step is 0.13782 of the game pad's width: a 1000-wide pad
                                // gives 137.82 units.
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y - obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f);
                                break;
                            case 1:
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x + obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y);
                                break;
                            case 2:
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y + obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f);
                                break;
                            case 3:
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x - obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y);
                                break;
                        }

                        anim_player.PlayQueued("player_move");

                        yield return new WaitForSeconds(1);
                    }
                    else
                    {
                        anim_player.PlayQueued("player_nmove");

                        yield return new WaitForSeconds(0.7f);
                    }
                }

                // TURN LEFT
                else if (item.name == "turnleft(Clone)")
                {
                    // The sprite turns at once, but the direction index changes only after the one
                    // second wait.
                    PlayerParent.transform.Rotate(new Vector3(0, 0, 90));

                    anim_player.PlayQueued("player_turn");

                    yield return new WaitForSeconds(1);

                    playerdir = playerdir + 1;
                    if (playerdir > 3)
                    {
                        playerdir = 0;
                    }
                    // Shared so later blocks and the parent continue with the new heading.
                    myactioncreator.playerdir = playerdir;
                }

                // IS CHILD REPEAT?
                else if (item.name.StartsWith("repeat(Clone)"))
                {
                    // The child's ActionRunner runs up to its first yield here, so its isstop is
                    // already true when polling starts.
                    item.GetComponent<repeat_handler>().StartCoroutine("ActionRunner");

                    childisstop = true;

                    while (childisstop)
                    {
                        childisstop = item.GetComponent<repeat_handler>().isstop;

                        //Can be used to force stop the childeren!
                        if (GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying == false)
                        {
                            childisstop = false;
                            item.GetComponent<repeat_handler>().StopCoroutine("ActionRunner");
                        }

                        yield return null;
                    }
                }
                // IS CHILD CHECKFORWARD?
                else if (item.name.StartsWith("checkforward(Clone)"))
                {
                    item.GetComponent<chkforward_handler>().StartCoroutine("ActionRunner");

                    childisstop = true;

                    while (childisstop)
                    {
                        childisstop = item.GetComponent<chkforward_handler>().isstop;

                        //Can be used to force stop the childeren!
                        if (GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying == false)
                        {
                            childisstop = false;
                            item.GetComponent<chkforward_handler>().StopCoroutine("ActionRunner");
                        }

                        yield return null;
                    }
                }

                // Re-read because a nested block may have turned the player.
                playerdir = myactioncreator.playerdir;

                item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // Reached when the count is met or the field no longer parses as a number; a non-numeric
        // field gives zero passes.
        StartCoroutine("ActionStopper");
    }

    public IEnumerator ActionStopper()
    {
        // Children are reset to white, and nested blocks have their runners stopped and their own
        // stoppers started recursively.
        foreach (var item in _myActions)
        {
            item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);

            if (item.name.StartsWith("repeat(Clone)"))
            {
                item.GetComponent<repeat_handler>().StopCoroutine("ActionRunner");
                item.GetComponent<repeat_handler>().StartCoroutine("ActionStopper");
            }
            else if (item.name.StartsWith("checkforward(Clone)"))
            {
                item.GetComponent<chkforward_handler>().StopCoroutine("ActionRunner");
                item.GetComponent<chkforward_handler>().StartCoroutine("ActionStopper");
            }
        }

        repeatline.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);

        // Publishes this block's final direction.
        myactioncreator.playerdir = playerdir;

        // Clearing this releases a parent's wait loop on its next frame.
        isstop = false;

        Debug.Log("end of repeating");

        yield return null;
    }

    public void chknum()
    {
        // An empty count field is reset to 3.
        if (repeattext.GetComponent<InputField>().text == string.Empty)
        {
            repeattext.GetComponent<InputField>().text = "3";
        }
    }
}
