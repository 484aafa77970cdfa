/*
 * Runs a conditional block in a drag-and-drop program timeline. The block holds a then-list
 * (_myActions) and an else-list (_mynotActions) of action blocks, which may include nested repeat
 * and check blocks. Update turns a mouse release over one of the two drop zones into a new block
 * in the matching list, ActionChin lays both lists out left to right behind the block, and kill
 * tears the whole tree down. ActionRunner plays a check animation, reads a collision flag and
 * steps through one list, moving and turning the player and waiting on nested blocks through their
 * isstop flag; ActionStopper then resets colours and clears isstop. The player's facing is shared
 * through action_creator.playerdir and is read back after every step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Nested check blocks are instances of this same class, so layout, teardown, running and stopping
/// all recurse through the lists.
/// </summary>
public class chkforward_handler : MonoBehaviour
{
    /// <summary>
    /// isstop is true from the start of ActionRunner until ActionStopper clears it, and an
    /// enclosing block polls it to know when this block is done. childisstop holds the last value
    /// read from a nested child's isstop.
    /// </summary>
    public bool isstop, childisstop;
    /// <summary>
    /// isincheck and isinchecknot mark the pointer as over the then or else drop zone; the
    /// remaining flags are copied from timeline_clicks every frame and say which kind of block is
    /// being dragged.
    /// </summary>
    bool isincheck, isinchecknot, ispt, ispf, ispr, ispcf, ispcb, ispcu, ispcd;
    /// <summary>
    /// Facing as 0 to 3, where turning adds one and wraps from 3 back to 0; see the switch in
    /// ActionRunner for the direction each value moves.
    /// </summary>
    int playerdir;
    public List<GameObject> _myActions, _mynotActions;
    /// <summary>
    /// act_fasele is the running x cursor: ActionChin advances it past each placed block, and the
    /// create methods spawn new blocks at its current value.
    /// </summary>
    public float act_fasele, actnot_fasele;
    public GameObject act_turn, act_forward, act_repeat, act_chkforward;
    action_creator myactioncreator;

    /// <summary>
    /// chkline is the end marker placed after the else-list and chknot the separator between the
    /// two lists; both are reparented under this block by ActionChin.
    /// </summary>
    public GameObject chkline, chknot, chkobject, PlayerParent, objPlayer, obj_gamepad;
    public Animation anim_player, anim_moj;

    // Start is called before the first frame update
    void Start()
    {

        // GameObject.Find returns null for a missing name, so each GetComponent below throws if
        // the scene lacks that object.
        myactioncreator = GameObject.Find("timeline_panel").GetComponent<action_creator>();
        _myActions = new List<GameObject>();
        _mynotActions = new List<GameObject>();
        isincheck = false;
        isinchecknot = false;
        ispt = false;
        PlayerParent = GameObject.Find("PlayerParent");
        objPlayer = GameObject.Find("obj_player");
        chkobject = GameObject.Find("obj_moj");
        obj_gamepad = GameObject.Find("game_pad");
        anim_player = objPlayer.GetComponent<Animation>();
        anim_moj = chkobject.GetComponent<Animation>();
        // Only a starting copy; ActionRunner reloads playerdir from action_creator before it uses
        // it.
        playerdir = myactioncreator.playerdir;

    }

    // Update is called once per frame
    void Update()
    {
        
        // The flags are read from timeline_clicks each frame rather than cached, so a release
        // always sees the current drag state. Their test order below decides which one wins if
        // several are set.
        ispt = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispt;
        ispf = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispf;
        ispr = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispr;
        ispcf = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcf;
        ispcb = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcb;
        ispcu = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcu;
        ispcd = GameObject.Find("EventSystem").GetComponent<timeline_clicks>().ispcd;

        // The then-zone is handled before the else-zone on the same release, and both zone flags
        // are cleared afterwards whether or not a block was made, so a later release needs a fresh
        // enter call.
        if (Input.GetKeyUp(KeyCode.Mouse0)) {
            if (isincheck && ispt)
                turncr();
            else if (isincheck && ispf)
                forwardcr();
            else if (isincheck && ispr)
                repeatcr();
            else if (isincheck && ispcf)
                chkforwardcr();
            else if (isincheck && ispcb)
                forwardcr();
            else if (isincheck && ispcu)
                forwardcr();
            else if (isincheck && ispcd)
                forwardcr();
            isincheck = false;

            if (isinchecknot && ispt)
                turncrnot();
            else if (isinchecknot && ispf)
                forwardcrnot();
            else if (isinchecknot && ispr)
                repeatcrnot();
            else if (isinchecknot && ispcf)
                chkforwardcrnot();
            else if (isinchecknot && ispcb)
                forwardcrnot();
            else if (isinchecknot && ispcu)
                forwardcrnot();
            else if (isinchecknot && ispcd)
                forwardcrnot();
            isinchecknot = false;
        }
    }

    /// <summary>
    /// The four enter and exit methods only set or clear the zone flags; Update acts on them at the
    /// next mouse release.
    /// </summary>
    public void chkenter() {
        isincheck = true;
    }

    public void chkexit() {
        isincheck = false;
    }

    public void chknotenter() {
        isinchecknot = true;
    }

    public void chknotexit() {
        isinchecknot = false;
    }

    /// <summary>
    /// Nested repeat and check blocks are torn down through their own kill so their children go
    /// too; other blocks are destroyed directly.
    /// </summary>
    public void kill() {
        foreach (var x in _myActions) {
            // A destroyed entry is passed over before its name is read.
            if (x != null && x.name.StartsWith("repeat(Clone)"))
                x.GetComponent<repeat_handler>().kill();
            else if (x != null && x.name.StartsWith("checkforward(Clone)"))
                x.GetComponent<chkforward_handler>().kill();
            else if (x != null)
                Destroy(x);
        }
        foreach (var x in _mynotActions) {
            if (x != null && x.name.StartsWith("repeat(Clone)"))
                x.GetComponent<repeat_handler>().kill();
            else if (x != null && x.name.StartsWith("checkforward(Clone)"))
                x.GetComponent<chkforward_handler>().kill();
            else if (x != null)
                Destroy(x);
        }
        // Sets the separator to the grey used elsewhere for an active block, just before this
        // block is destroyed.
        chknot.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1f);
        // Any exception from destroying the end marker is swallowed, so teardown still goes on to
        // clear the lists and destroy this block.
        try
        {
            Destroy(chkline);
        }
        catch (Exception) { }
        // The lists are emptied after their blocks are queued for destruction so no stale
        // references remain.
        _myActions.Clear();
        _mynotActions.Clear();
        Destroy(gameObject);
    }

    public void turncr() {
        // The Vector2 becomes a world position with z 0, using the cursor as x and this block's y;
        // ActionChin later moves the block to its anchored slot in the row.
        _myActions.Add(Instantiate(act_turn, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void forwardcr() {
        _myActions.Add(Instantiate(act_forward, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void repeatcr() {
        _myActions.Add(Instantiate(act_repeat, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void chkforwardcr() {
        _myActions.Add(Instantiate(act_chkforward, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

     public void turncrnot() {
        // The dropped block was first appended to _myActions by the main branch in the same mouse
        // release, so the last entry is destroyed and removed, and a new block is made for the
        // else list. With an empty _myActions this throws.
        Destroy(_myActions[_myActions.Count -1]);
        _myActions.RemoveAt(_myActions.Count -1);
        _mynotActions.Add(Instantiate(act_turn, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void forwardcrnot() {
        Destroy(_myActions[_myActions.Count -1]);
        _myActions.RemoveAt(_myActions.Count -1);
        _mynotActions.Add(Instantiate(act_forward, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void repeatcrnot() {
        Destroy(_myActions[_myActions.Count -1]);
        _myActions.RemoveAt(_myActions.Count -1);
        _mynotActions.Add(Instantiate(act_repeat, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    public void chkforwardcrnot() {
        Destroy(_myActions[_myActions.Count -1]);
        _myActions.RemoveAt(_myActions.Count -1);
        _mynotActions.Add(Instantiate(act_chkforward, new Vector2(act_fasele, transform.position.y), transform.rotation, transform.parent));
    }

    /// <summary>
    /// Walks both lists and sets each block's anchored x from the cursor. For example, with this
    /// block at anchored x 100 and width 200, the cursor starts at 100 + 200 × 0.545 = 209; a plain
    /// block of width 100 goes at 209 and moves the cursor to 209 + 54.5 = 263.5.
    /// </summary>
    public void ActionChin() {

        act_fasele = GetComponent<RectTransform>().anchoredPosition.x + GetComponent<RectTransform>().rect.width * 0.545f;

        // Remove returns false once no matching entry is left, which ends the loop.
        while (_myActions.Remove(null)) {}
        foreach (var item in _myActions)
        {
            if (item != null) {
                // The y of 70 is fixed for every block in the row, whatever this block's own
                // height.
                item.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, 70);
                if (item.name.StartsWith("repeat(Clone)")) {
                    item.GetComponent<repeat_handler>().ActionChin();
                    // A nested container lays out its own children first, and the cursor then
                    // jumps past its end marker: the child's final cursor plus 0.38 of its
                    // marker's width.
                    act_fasele = item.GetComponent<repeat_handler>().act_fasele + item.GetComponent<repeat_handler>().repeatline.GetComponent<RectTransform>().rect.width * 0.38f;
                } else if (item.name.StartsWith("checkforward(Clone)")) {
                    item.GetComponent<chkforward_handler>().ActionChin();
                    act_fasele = item.GetComponent<chkforward_handler>().act_fasele + item.GetComponent<chkforward_handler>().chkline.GetComponent<RectTransform>().rect.width * 0.38f;
                } else {
                    act_fasele += item.GetComponent<RectTransform>().rect.width * 0.545f;
                }
            } else
                _myActions.Remove(item);
        }

        // The separator is briefly moved to this block's parent so that its anchored x is set in
        // the same space as the sibling blocks, then moved back under this block so it follows it.
        chknot.transform.SetParent(transform.parent);
        chknot.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, 70);
        chknot.transform.SetParent(transform);
        // The else-list starts after the separator, advanced by the same 0.545 share used for
        // plain blocks.
        act_fasele += chknot.GetComponent<RectTransform>().rect.width * 0.545f;

        while (_mynotActions.Remove(null)) {}
        foreach (var item in _mynotActions)
        {
            if (item != null) {
                item.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, 70);
                if (item.name.StartsWith("repeat(Clone)")) {
                    item.GetComponent<repeat_handler>().ActionChin();
                    act_fasele = item.GetComponent<repeat_handler>().act_fasele + item.GetComponent<repeat_handler>().repeatline.GetComponent<RectTransform>().rect.width * 0.38f;
                } else if (item.name.StartsWith("checkforward(Clone)")) {
                    item.GetComponent<chkforward_handler>().ActionChin();
                    act_fasele = item.GetComponent<chkforward_handler>().act_fasele + item.GetComponent<chkforward_handler>().chkline.GetComponent<RectTransform>().rect.width * 0.38f;
                } else {
                    act_fasele += item.GetComponent<RectTransform>().rect.width * 0.545f;
                }
            } else
                _mynotActions.Remove(item);
        }

        // The end marker uses the same reparent step but keeps its own y, so only its x follows
        // the row.
        chkline.transform.SetParent(transform.parent);
        chkline.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, chkline.GetComponent<RectTransform>().anchoredPosition.y);
        chkline.transform.SetParent(transform);
    }

    /// <summary>
    /// Executes one branch of the block. Two timed waits cover the check animation,
    /// chk_handler.iscol on the object named isf then chooses the list, and each block is marked
    /// grey while it runs and white after. Ends by starting ActionStopper.
    /// </summary>
    public IEnumerator ActionRunner()
    {

        Debug.Log("Start Of Checking...");

        // Grey 0.85 marks the running block and white marks an idle one.
        chkline.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1f);
        playerdir = myactioncreator.playerdir;
        // Set before the first yield, so an enclosing block that starts this coroutine by name
        // sees isstop true at once, since the coroutine runs up to its first yield inside
        // StartCoroutine.
        isstop = true;

        GameObject.Find("obj_moj").GetComponent<RawImage>().enabled = true;
        anim_moj.PlayQueued("moj_trt");
        yield return new WaitForSeconds(0.75f);

        GameObject.Find("isf").GetComponent<Animation>().Play("symbol_show");
        GameObject.Find("isf").GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
        GameObject.Find("obj_moj").GetComponent<RawImage>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        GameObject.Find("isf").GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 0f);

        // When iscol is true the then-list runs, otherwise the else-list.
        if (GameObject.Find("isf").GetComponent<chk_handler>().iscol) {

            playerdir = myactioncreator.playerdir;

            foreach (var item in _myActions)
            {
                item.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1f);

                // Plain blocks are matched by exact clone name, while containers are matched by
                // prefix.
                if (item.name == "forward(Clone)") {
                    // iscol is read again before every forward step, so a forward block only moves
                    // while no collision is reported and otherwise plays the no-move animation
                    // with a shorter wait.
                    if (!GameObject.Find("isf").GetComponent<chk_handler>().iscol) {

                        // One step is 0.13782 of the game pad width: a 500-wide pad gives 68.91.
                        // Facing 0 moves down, 1 right, 2 up and 3 left in anchored coordinates.
                        switch (playerdir) {
                            case 0: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y - obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f);
                                break;
                            } case 1: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x + obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y);
                                break;
                            } case 2: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y + obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f);
                                break;
                            } case 3: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x - obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y);
                                break;
                            }
                        }
                        anim_player.PlayQueued("player_move");
                        yield return new WaitForSeconds(1f);
                    } else {
                        anim_player.PlayQueued("player_nmove");
                        yield return new WaitForSeconds(0.7f);
                    }

                } else if (item.name == "turnleft(Clone)") {

                    // Rotates the player 90 degrees about z, then after the animation wait moves
                    // facing on by one, so 3 wraps to 0, and publishes it to action_creator for
                    // nested and later blocks.
                    PlayerParent.transform.Rotate(new Vector3(0, 0, 90f));
                    anim_player.PlayQueued("player_turn");
                    yield return new WaitForSeconds(1f);
                    playerdir += 1;
                    if (playerdir > 3)
                        playerdir = 0;
                    myactioncreator.playerdir = playerdir;

                } else if (item.name.StartsWith("repeat(Clone)")) {

                    // The child is started by name so that the name-based StopCoroutine below can
                    // stop it.
                    item.GetComponent<repeat_handler>().StartCoroutine("ActionRunner");
                    childisstop = true;

                    // Polls once per frame until the child clears isstop. If timeline_clicks
                    // reports that playback has ended, the child is stopped and the wait ends at
                    // once.
                    while (childisstop) {
                        childisstop = item.GetComponent<repeat_handler>().isstop;
                        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying) {
                            childisstop = false;
                            item.GetComponent<repeat_handler>().StopCoroutine("ActionRunner");
                        }
                        yield return null;
                    }

                } else if (item.name.StartsWith("checkforward(Clone)")) {

                    item.GetComponent<chkforward_handler>().StartCoroutine("ActionRunner");
                    childisstop = true;

                    while (childisstop) {
                        childisstop = item.GetComponent<chkforward_handler>().isstop;
                        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying) {
                            childisstop = false;
                            item.GetComponent<chkforward_handler>().StopCoroutine("ActionRunner");
                        }
                        yield return null;
                    }
                    
                }
                // Reloads facing because a nested block may have turned the player through
                // action_creator.
                playerdir = myactioncreator.playerdir;
                item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            }
        // Publishes the final facing so blocks after this one start from it.
        myactioncreator.playerdir = playerdir;
        
        } else {

            // Marks the separator grey while the else-list runs; it goes white again in
            // ActionStopper.
            chknot.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1f);
            playerdir = myactioncreator.playerdir;

            // Same step handling as the then-list above, applied to the else-list.
            foreach (var item in _mynotActions)
            {
                item.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1f);

                if (item.name == "forward(Clone)") {
                    if (!GameObject.Find("isf").GetComponent<chk_handler>().iscol) {

                        switch (playerdir) {
                            case 0: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y - obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f);
                                break;
                            } case 1: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x + obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y);
                                break;
                            } case 2: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y + obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f);
                                break;
                            } case 3: {
                                PlayerParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerParent.GetComponent<RectTransform>().anchoredPosition.x - obj_gamepad.GetComponent<RectTransform>().rect.width * 0.13782f, PlayerParent.GetComponent<RectTransform>().anchoredPosition.y);
                                break;
                            }
                        }
                        anim_player.PlayQueued("player_move");
                        yield return new WaitForSeconds(1f);
                    } else {
                        anim_player.PlayQueued("player_nmove");
                        yield return new WaitForSeconds(0.7f);
                    }
                    
                } else if (item.name == "turnleft(Clone)") {

                    PlayerParent.transform.Rotate(new Vector3(0, 0, 90f));
                    anim_player.PlayQueued("player_turn");
                    yield return new WaitForSeconds(1f);
                    playerdir += 1;
                    if (playerdir > 3)
                        playerdir = 0;
                    myactioncreator.playerdir = playerdir;

                } else if (item.name.StartsWith("repeat(Clone)")) {

                    item.GetComponent<repeat_handler>().StartCoroutine("ActionRunner");
                    childisstop = true;

                    while (childisstop) {
                        childisstop = item.GetComponent<repeat_handler>().isstop;
                        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying) {
                            childisstop = false;
                            item.GetComponent<repeat_handler>().StopCoroutine("ActionRunner");
                        }
                        yield return null;
                    }

                } else if (item.name.StartsWith("checkforward(Clone)")) {

                    item.GetComponent<chkforward_handler>().StartCoroutine("ActionRunner");
                    childisstop = true;

                    while (childisstop) {
                        childisstop = item.GetComponent<chkforward_handler>().isstop;
                        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying) {
                            childisstop = false;
                            item.GetComponent<chkforward_handler>().StopCoroutine("ActionRunner");
                        }
                        yield return null;
                    }
                    
                }
                playerdir = myactioncreator.playerdir;
                item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            }
        myactioncreator.playerdir = playerdir;
        }
        // Runs even after a normal finish, so the colour reset and the clearing of isstop happen
        // in one place.
        StartCoroutine("ActionStopper");

    }

    /// <summary>
    /// Used both at the end of a run and to halt one. It returns every block to white, stops nested
    /// runners and runs their stoppers recursively, restores the marker colours, publishes facing
    /// and clears isstop.
    /// </summary>
    public IEnumerator ActionStopper()
    {
        
        foreach (var item in _myActions)
        {
            item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            if (item.name.StartsWith("repeat(Clone)")) {
                // Stopping by name only affects coroutines started by name, which matches how
                // ActionRunner starts its children.
                item.GetComponent<repeat_handler>().StopCoroutine("ActionRunner");
                item.GetComponent<repeat_handler>().StartCoroutine("ActionStopper");
            } else if (item.name.StartsWith("checkforward(Clone)")) {
                item.GetComponent<chkforward_handler>().StopCoroutine("ActionRunner");
                item.GetComponent<chkforward_handler>().StartCoroutine("ActionStopper");
            }
        }
        foreach (var item in _mynotActions)
        {
            item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            if (item.name.StartsWith("repeat(Clone)")) {
                item.GetComponent<repeat_handler>().StopCoroutine("ActionRunner");
                item.GetComponent<repeat_handler>().StartCoroutine("ActionStopper");
            } else if (item.name.StartsWith("checkforward(Clone)")) {
                item.GetComponent<chkforward_handler>().StopCoroutine("ActionRunner");
                item.GetComponent<chkforward_handler>().StartCoroutine("ActionStopper");
            }
        }
        chkline.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
        chknot.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
        myactioncreator.playerdir = playerdir;

        // Clearing isstop ends an enclosing block's wait loop on its next poll.
        isstop = false;
        Debug.Log("end of repeating");
        yield return null;
    }

}
