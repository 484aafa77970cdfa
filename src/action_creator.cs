/*
 * Builds a row of program blocks under a limit set per scene, lays the row out each frame while
 * the program is idle, and then runs the blocks against the player on a grid. The
 * turncr/forwardcr/repeatcr/chkforwardcr/startcr methods add cloned prefabs to _myActions. Update
 * calls ActionChin to place them. ActionRunner walks the list: it moves or turns PlayerParent and
 * hands repeat and checkforward blocks to their own handlers, polling each handler's isstop.
 * ActionStopper undoes the run: it restores the saved pose, the hidden walls and the isplaying
 * flags shared with timeline_clicks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A start block in the list sends the run back to the first block, so a run ends only after the
/// last block is reached without meeting a start block, or when ActionStopper is triggered.
/// </summary>
public class action_creator : MonoBehaviour
{
    /// <summary>
    /// Polled each frame while a nested repeat or checkforward block runs; it mirrors that
    /// handler's own isstop until the handler clears it.
    /// </summary>
    public bool isstop;
    public int actions;
    /// <summary>
    /// Maximum number of entries in _myActions that the add methods accept. startcr does not check
    /// it.
    /// </summary>
    public int actionslimit;
    /// <summary>
    /// Facing index: 0 moves down (y decreases), 1 moves right, 2 moves up and 3 moves left. Each
    /// turn block adds one, and 3 wraps to 0.
    /// </summary>
    public int playerdir;
    /// <summary>
    /// Running x cursor used by ActionChin, and also the x position given to newly instantiated
    /// blocks.
    /// </summary>
    public float act_fasele;
    /// <summary>
    /// Horizontal scroll offset for the whole row. It starts at 0 and is only ever reduced, by the
    /// add methods.
    /// </summary>
    public float act_faselefasele;
    /// <summary>
    /// Cursor value after the last block in the latest layout, which is the right edge of the row.
    /// </summary>
    public float act_tool;
    public float harekatTime;
    public GameObject act_start;
    public GameObject act_turn;
    public GameObject act_forward;
    public GameObject act_repeat;
    public GameObject act_chkforward;
    public GameObject act_last;

    public GameObject PlayerParent;
    public GameObject objPlayer;
    public GameObject obj_gamepad;

    public Animation anim_listpnl;
    public Animation anim_player;
    public AnimationClip player_move;
    public AnimationClip player_turn;
    public Texture progstart;

    /// <summary>
    /// Program blocks in run order. Entries can be removed here when ActionChin finds them null.
    /// </summary>
    public List<GameObject> _myActions;
    public List<GameObject> myalldivars;
    /// <summary>
    /// Walls hidden for one run. ActionStopper re-enables them.
    /// </summary>
    public List<GameObject> myhiddendivars;

    /// <summary>
    /// Pose saved at the start of a run, so that ActionStopper can put the player back.
    /// </summary>
    public Vector3 avalplace;
    public Quaternion avalrot;
    public timeline_clicks mytimelineclicks;

    /// <summary>
    /// Looks up the scene objects by name, so these objects must exist in the scene or the later
    /// GetComponent calls will throw.
    /// </summary>
    void Start()
    {
        _myActions = new List<GameObject>();
        myalldivars = new List<GameObject>();
        myhiddendivars = new List<GameObject>();

        act_start = GameObject.Find("start");

        objPlayer = GameObject.Find("obj_player");
        PlayerParent = GameObject.Find("PlayerParent");
        obj_gamepad = GameObject.Find("game_pad");
        anim_player = objPlayer.GetComponent<Animation>();
        anim_listpnl = GameObject.Find("list_panel").GetComponent<Animation>();
        mytimelineclicks = GameObject.Find("EventSystem").GetComponent<timeline_clicks>();

        isstop = false;
        act_faselefasele = 0;

        // Scene names that are not in this chain get a limit of 999.
        if (SceneManager.GetActiveScene().name == "level1"){ actionslimit = 2; }
        else if (SceneManager.GetActiveScene().name == "level2") { actionslimit = 6; }
        else if (SceneManager.GetActiveScene().name == "level3") { actionslimit = 7; }
        else if (SceneManager.GetActiveScene().name == "level4") { actionslimit = 4; }
        else if (SceneManager.GetActiveScene().name == "level5") { actionslimit = 6; }
        else if (SceneManager.GetActiveScene().name == "level6") { actionslimit = 14; }
        else if (SceneManager.GetActiveScene().name == "level7") { actionslimit = 6; }
        else if (SceneManager.GetActiveScene().name == "level8") { actionslimit = 6; }
        else if (SceneManager.GetActiveScene().name == "level9") { actionslimit = 6; }
        else if (SceneManager.GetActiveScene().name == "level10") { actionslimit = 13; }
        else if (SceneManager.GetActiveScene().name == "level11") { actionslimit = 11; }
        else if (SceneManager.GetActiveScene().name == "level12") { actionslimit = 50; }
        else if (SceneManager.GetActiveScene().name == "level13") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level14") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level15") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level16") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level17") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level18") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level19") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level20") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level21") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level22") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level23") { actionslimit = 60; }
        else if (SceneManager.GetActiveScene().name == "level24") { actionslimit = 60; }
        else { actionslimit = 999; }

        // These compare the z component of the rotation quaternion. A rotation of +90 degrees
        // about z gives sin(45°) ≈ 0.7071068, -90 degrees gives its negative, and 180 degrees
        // gives 1. Any other value leaves playerdir at its default of 0.
        if (PlayerParent.transform.rotation.z == 0.7071068f){ playerdir = 1; }
        else if (PlayerParent.transform.rotation.z == -0.7071068f) { playerdir = 3; }
        else if (PlayerParent.transform.rotation.z == 1) { playerdir = 2; }
    }

    void Update()
    {
        // Layout only happens while the program is not playing, so the blocks stay fixed during a
        // run.
        if (mytimelineclicks.isplaying == false)
            ActionChin();
    }

    /// <summary>
    /// Each add method follows the same pattern: it clones a prefab at the current cursor only if
    /// the limit allows, then it may shift the row left.
    /// </summary>
    public void turncr()
    {
        if (_myActions.Count < actionslimit)
        {
            _myActions.Add(Instantiate(act_turn, new Vector2(act_fasele, this.transform.position.y), this.transform.rotation, this.transform.parent));
        }

        // Once the row's right edge passes x = 1000, the whole row scrolls left by the new block's
        // width × 0.545. This is the same amount ActionChin advances past a plain block, so the
        // row's right end stays in place.
        if (act_tool > 1000 && act_faselefasele <= 0)
        {
            act_faselefasele -= act_turn.GetComponent<RectTransform>().rect.width * 0.545f;
        }
    }

    public void forwardcr()
    {
        if (_myActions.Count < actionslimit)
        {
            _myActions.Add(Instantiate(act_forward, new Vector2(act_fasele, this.transform.position.y), this.transform.rotation, this.transform.parent));
        }

        // Level 1 tutorial step: once two blocks exist, it sets the tutor text and font size,
        // stops the hand hint and shows the tutor frame. If any named object is missing,
        // GameObject.Find returns null and the swallowed exception skips the rest of the step.
        if(SceneManager.GetActiveScene().name=="level1" && _myActions.Count>= 2)
        {
            try
            {
                GameObject.Find("txt_ostad").GetComponent<Text>().text = ".ﻥﺰﺑ ﻭﺭ ﻉﻭﺮﺷ ﻪﻤﮐﺩ ﻻﺎﺣ";
               GameObject.Find("txt_ostad").GetComponent<Text>().fontSize = 46;
               GameObject.Find("kadr_ostad").GetComponent<Animation>()["kadr_show"].speed = 1;
                GameObject.Find("img_hand").GetComponent<Animation>().Stop();
                GameObject.Find("tut_back").transform.localScale = new Vector3(1, 1, 1);
                GameObject.Find("kadr_ostad").GetComponent<Animation>().Play("kadr_show");
            }
            catch (System.Exception)
            {
                
            }
        }
        
        // Same scroll rule as in turncr, using the forward prefab's width.
        if (act_tool > 1000 && act_faselefasele <= 0)
        {
            act_faselefasele -= act_forward.GetComponent<RectTransform>().rect.width * 0.545f;
        }
    }

    public void repeatcr()
    {
        if (_myActions.Count < actionslimit)
        {
            _myActions.Add(Instantiate(act_repeat, new Vector2(act_fasele, this.transform.position.y), this.transform.rotation, this.transform.parent));
        }

        if (act_tool > 1000 && act_faselefasele <= 0)
        {
            act_faselefasele -= act_repeat.GetComponent<RectTransform>().rect.width * 0.545f;
        }
    }

    public void chkforwardcr()
    {
        if (_myActions.Count < actionslimit)
        {
            _myActions.Add(Instantiate(act_chkforward, new Vector2(act_fasele, this.transform.position.y), this.transform.rotation, this.transform.parent));
        }

        if (act_tool > 1000 && act_faselefasele <= 0)
        {
            act_faselefasele -= act_chkforward.GetComponent<RectTransform>().rect.width * 0.545f;
        }
    }

    /// <summary>
    /// Adds a start clone with no limit check. When the run reaches it, the program loops back to
    /// the first block.
    /// </summary>
    public void startcr()
    {
        _myActions.Add(Instantiate(act_start, new Vector2(act_fasele, this.transform.position.y), this.transform.rotation, this.transform.parent));
    }


    /// <summary>
    /// Recomputes every block's anchored position from scratch on each call, then stores the final
    /// cursor in act_tool.
    /// </summary>
    public void ActionChin()
    {
        // The start button sits at 58 + offset and the first block at 160 + offset, all on y = 70.
        act_fasele = 58 + act_faselefasele;

        act_start.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, 70);

        act_fasele = 160 + act_faselefasele;
        // List.Remove drops only the first match, so the loop repeats until no null entry is left.
        while (_myActions.Remove(null)) { }

        // Iterates over a copy, so removing a destroyed block inside the loop does not break the
        // enumeration.
        foreach (var item in _myActions.ToList())
        {
            if (item != null)
            {
                item.GetComponent<RectTransform>().anchoredPosition = new Vector2(act_fasele, 70);

                if (item.name.StartsWith("repeat(Clone)"))
                {
                    item.GetComponent<repeat_handler>().ActionChin();
                    // A nested block lays out its own children first. The cursor then continues
                    // from that handler's cursor plus 0.38 of its line's width.
                    act_fasele = item.GetComponent<repeat_handler>().act_fasele + item.GetComponent<repeat_handler>().repeatline.GetComponent<RectTransform>().rect.width * 0.38f;
                }
                else if (item.name.StartsWith("checkforward(Clone)"))
                {
                    item.GetComponent<chkforward_handler>().ActionChin();
                    act_fasele = item.GetComponent<chkforward_handler>().act_fasele + item.GetComponent<chkforward_handler>().chkline.GetComponent<RectTransform>().rect.width * 0.38f;
                }
                else
                {
                    // Example: with an offset of 0 and forward blocks 100 wide, the first block
                    // goes to x = 160, the next to 214.5, and so on.
                    act_fasele += item.GetComponent<RectTransform>().rect.width * 0.545f;
                }
            }
            else
            {
                _myActions.Remove(item);
                print("nulle ke! :|");
            }
        }
        act_tool = act_fasele;
    }


    /// <summary>
    /// Started from outside and stopped through ActionStopper. Nested blocks run as coroutines on
    /// their own handlers, started by name, so StopCoroutine can reach them by the same name.
    /// </summary>
    public IEnumerator ActionRunner()
    {
        myalldivars.Clear();
        myhiddendivars.Clear();
        // Gathers every loaded object, inactive ones included, whose tag contains "blink_divar"
        // and that has an Animation. It stops each blink and sets the image to opaque white.
        foreach (var item in Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.tag.Contains("blink_divar")))
        {
            if (item.GetComponent<Animation>())
            {
                myalldivars.Add(item);
                item.GetComponent<Animation>().Stop();
                item.GetComponent<RawImage>().color = new Color(1, 1, 1, 1);
            }
        }
        if(myalldivars.Count()>0){
            if (myalldivars.Count() > 1)
            {
                // With two or more walls, exactly one wall is hidden, picked at random (the int
                // overload excludes the upper bound).
                myhiddendivars.Add(myalldivars[Random.Range(0, myalldivars.Count())]);
            }
            else if (Random.Range(0f, 2f) >= 1)
            {
                // With a single wall, it is hidden about half the time.
                myhiddendivars.Add(myalldivars[0]);
            }

            // Hides each chosen wall visually, turns off its collider and physics, and deactivates
            // it.
            foreach (var item in myhiddendivars)
            {
                item.GetComponent<RawImage>().enabled = false;
                item.GetComponent<BoxCollider2D>().enabled = false;
                item.GetComponent<Rigidbody2D>().simulated = false;
                item.SetActive(false);
            }
        }

        if(SceneManager.GetActiveScene().name=="level1" && _myActions.Count < 2)
        {
            yield return null;
        }
        Debug.Log("Start Of Running...");
        anim_listpnl.Play("list_hide");

        // Gives the list panel's hide animation time to play before the player moves.
        yield return new WaitForSeconds(0.6f);

        avalplace = PlayerParent.transform.position;
        avalrot = PlayerParent.transform.rotation;

        // The outer loop repeats the whole list only when a start block is reached.
        bool restartprog = true;
        while (restartprog)
        {
            restartprog = false;

            foreach (GameObject item in _myActions)
            {
                act_last = item;
                // The running block is tinted grey and set back to white after its step.
                item.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1);

                if (item.name == "forward(Clone)")
                {
                    // The probe named "isf" reports a wall contact through chk_handler.iscol. When
                    // it is blocked, only the refusal animation plays and the player does not
                    // move.
                    if (GameObject.Find("isf").GetComponent<chk_handler>().iscol == false)
                    {
                        // One step equals the game pad width × 0.13782. For example, a width of
                        // 800 gives a move of about 110.26 units.
                        switch (playerdir)
                        {
                            case 0:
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
                        // PlayQueued lets the move animation wait for any clip still playing, and
                        // the 1 s wait keeps each step apart.
                        anim_player.PlayQueued("player_move");

                        yield return new WaitForSeconds(1);
                    }   
                    else
                    {
                        anim_player.PlayQueued("player_nmove");
                        yield return new WaitForSeconds(0.7f);
                    }
                }
                else if (item.name == "turnleft(Clone)")
                {
                    // Rotating +90 degrees about z matches the playerdir increment below.
                    PlayerParent.transform.Rotate(new Vector3(0, 0, 90));
                    anim_player.PlayQueued("player_turn");
                    yield return new WaitForSeconds(1);
                    playerdir++;
                    if (playerdir > 3)
                    {
                        playerdir = 0;
                    }
                }
                else if (item.name.StartsWith("repeat(Clone)"))
                {
                    // The nested handler runs its own children. This loop waits a frame at a time
                    // until the handler clears its isstop flag.
                    item.GetComponent<repeat_handler>().StartCoroutine("ActionRunner");
                    isstop = true;
                    while (isstop)
                    {
                        isstop = item.GetComponent<repeat_handler>().isstop;
                        // If the program is stopped from the UI, the nested coroutine is stopped
                        // here, so the outer run does not wait forever.
                        if (GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying == false)
                        {
                            isstop = false;
                            item.GetComponent<repeat_handler>().StopCoroutine("ActionRunner");
                        }
                        yield return null;
                    }
                }
                else if (item.name.StartsWith("checkforward(Clone)"))
                {
                    item.GetComponent<chkforward_handler>().StartCoroutine("ActionRunner");
                    isstop = true;
                    while (isstop)
                    {
                        isstop = item.GetComponent<chkforward_handler>().isstop;
                        if (GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying == false)
                        {
                            isstop = false;
                            item.GetComponent<chkforward_handler>().StopCoroutine("ActionRunner");
                        }
                        yield return null;
                    }
                }
                else if (item.name.StartsWith("start(Clone)"))
                {
                    item.GetComponent<RawImage>().color = new Color(0.85f, 0.85f, 0.85f, 1);
                    yield return new WaitForSeconds(0.5f);
                    item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
                    // The break leaves the foreach, and restartprog makes the while start the list
                    // again from the first block.
                    restartprog = true;
                    break;
                }
                item.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // After the last block, the run waits 1.2 s and then resets everything through
        // ActionStopper.
        yield return new WaitForSeconds(1.2f);
        StartCoroutine("ActionStopper");
    }


    /// <summary>
    /// Undoes everything a run changed. It can also be started while a run is still in progress.
    /// </summary>
    public IEnumerator ActionStopper()
    {
        // Walls are reactivated before their components are switched back on.
        foreach (var item in myhiddendivars)
        {
            item.SetActive(true);
            item.GetComponent<RawImage>().enabled = true;
            item.GetComponent<BoxCollider2D>().enabled = true;
            item.GetComponent<Rigidbody2D>().simulated = true;
        }
        anim_player.Stop();
        // Setting the speed to 100 makes the refusal clip finish almost at once. The speed is put
        // back to 1 at the end.
        anim_player["player_nmove"].speed = 100;
        anim_player.Play("player_nmove");

        // Nested handlers are stopped and told to reset their own children.
        foreach (GameObject item in _myActions)
        {
            item.GetComponent<RawImage>().color = new Color(1, 1, 1, 1);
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

        // Both timeline_clicks flags are cleared, and clearing them also lets Update resume laying
        // out the row.
        GameObject.Find("btn_progstart").GetComponent<RawImage>().texture = progstart;
        GameObject.Find("btn_progstart").GetComponent<timeline_clicks>().isplaying = false;
        GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying = false;

        PlayerParent.transform.position = avalplace;
        PlayerParent.transform.rotation = avalrot;

        // Recomputes the facing from the restored rotation with the same quaternion test as Start,
        // and here also handles z = 0.
        if (PlayerParent.transform.rotation.z == 0.7071068f)
        {
            playerdir = 1;
        }
        else if (PlayerParent.transform.rotation.z == -0.7071068f)
        {
            playerdir = 3;
        }
        else if (PlayerParent.transform.rotation.z == 1)
        {
            playerdir = 2;
        }
        else if (PlayerParent.transform.rotation.z == 0)
        {
            playerdir = 0;
        }

       
        // Waits one short delay before the player's btp call and the panel reappearing.
        yield return new WaitForSeconds(0.1f);
        objPlayer.GetComponent<inja_checker>().btp();
        anim_listpnl.Play("list_show");


        // Restarts the blink on all walls found at the start of the run. It uses gp_chinesh's
        // coroutine when that component is active and enabled, and otherwise plays the wall's
        // animation directly.
        foreach (var item in myalldivars)
        {
            if (item.GetComponent<gp_chinesh>().isActiveAndEnabled)
            {
                item.GetComponent<gp_chinesh>().StartCoroutine("setcheshmak");
            }
            else
            {
                item.GetComponent<Animation>().Play("divar_cheshmak");
            }
        }

        anim_player["player_nmove"].speed = 1;
        Debug.Log("end");
    }
    
}
