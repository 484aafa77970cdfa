/*
 * Handles the timeline's buttons and the palette's drag-and-drop, all driven through the shared
 * action_creator on timeline_panel. The start button toggles running by starting the ActionRunner
 * coroutine or stopping it through act_killer. Block click handlers remove a block from
 * action_creator._myActions and shift act_faselefasele and act_tool back by part of the block's
 * width. Held previous/next buttons move act_faselefasele each frame in Update. Palette buttons
 * follow the mouse, ask action_creator to create a block when dropped over the timeline, and snap
 * back to home positions cached in Start. Several objects carry this script, and the copy on
 * EventSystem holds the play state that the block handlers check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class timeline_clicks : MonoBehaviour {

    /// <summary>
    /// On the EventSystem copy this is the shared play state; each block-delete handler reads it
    /// there and ignores clicks while it is true.
    /// </summary>
    public bool isplaying = false;
    /// <summary>
    /// Set by tlenter and cleared by tlexit; the palette drop handlers other than the divar ones
    /// create a block only while this is true.
    /// </summary>
    public bool isintl=false;

    //drag stat
    public bool ispt=false;public bool ispf = false; public bool ispr=false;
    public bool ispcf=false;public bool ispcb=false; public bool ispcu=false;
    public bool ispcd=false; public bool ispst=false; public bool isbeet=false;
    /// <summary>
    /// Set by the pointer down/up handlers of the next and previous buttons; Update scrolls for as
    /// long as one is held.
    /// </summary>
    bool isnxt = false;
    bool isprv = false;

  
    /// <summary>
    /// Swapped onto this object's RawImage: progpause once a run starts, progstart once act_killer
    /// has stopped it.
    /// </summary>
    public Texture progpause;public Texture progstart;       
    GameObject objPlayer, mycanvas, obj_pturn, obj_pforward, obj_pcheckforward, obj_pcheckbackward, obj_pcheckupside, obj_pcheckdownside, obj_prepeat, obj_pdivar, obj_pr_divar, obj_pstart;
    public GameObject obj_divar;
    public GameObject obj_r_divar;
    public Text obj_txtver;
    /// <summary>
    /// Offset from the mouse's world point to the grabbed button, taken on press so the button
    /// keeps the point where it was grabbed instead of jumping its pivot onto the cursor.
    /// </summary>
    Vector3 avalmouse;
    action_creator myactioncreator;
    /// <summary>
    /// Home anchored positions read once in Start; each drop handler puts its button back to one of
    /// these.
    /// </summary>
    Vector2 PTurnPlace, PForwardPlace, PCheckForwardPlace, PCheckBackwardPlace, PCheckUpsidePlace, PCheckDownsidePlace, PRepeatPlace, PDivar, PRDivar, PStart;
    void Start()
    {
        try
        {
            mycanvas = GameObject.Find("Canvas");
            myactioncreator = GameObject.Find("timeline_panel").GetComponent<action_creator>();

            obj_pturn = GameObject.Find("btn_pturn");
            obj_pforward = GameObject.Find("btn_pforward");
            obj_pcheckforward = GameObject.Find("btn_pcheckforward");
            obj_pcheckbackward = GameObject.Find("btn_pcheckbackward");
            obj_pcheckupside = GameObject.Find("btn_pcheckupside");
            obj_pcheckdownside = GameObject.Find("btn_pcheckdownside");
            obj_prepeat = GameObject.Find("btn_prepeat");
            obj_pdivar = GameObject.Find("btn_pdivar");
            obj_pr_divar = GameObject.Find("btn_pr_divar");
            obj_pstart = GameObject.Find("btn_pstart");
            
            PTurnPlace = obj_pturn.GetComponent<RectTransform>().anchoredPosition;
            PForwardPlace = obj_pforward.GetComponent<RectTransform>().anchoredPosition;
            PCheckForwardPlace = obj_pcheckforward.GetComponent<RectTransform>().anchoredPosition;
            PCheckBackwardPlace = obj_pcheckbackward.GetComponent<RectTransform>().anchoredPosition;
            PCheckUpsidePlace = obj_pcheckupside.GetComponent<RectTransform>().anchoredPosition;
            PCheckDownsidePlace = obj_pcheckdownside.GetComponent<RectTransform>().anchoredPosition;
            PRepeatPlace = obj_prepeat.GetComponent<RectTransform>().anchoredPosition;
            PDivar = obj_pdivar.GetComponent<RectTransform>().anchoredPosition;
            PRDivar = obj_pr_divar.GetComponent<RectTransform>().anchoredPosition;
            PStart = obj_pstart.GetComponent<RectTransform>().anchoredPosition;
        }
        catch (System.Exception)
        {
            // A missing object makes the next GetComponent call throw, so every position after it
            // keeps Vector2.zero and that button snaps to zero on drop.
            Debug.Log("Catch!");
        }   
    }

	void Update(){
        if (isnxt)
        {
            // While next is held, act_faselefasele falls by 5 per frame, but only while act_tool
            // is above 1000; the step is per frame, so the speed follows the frame rate.
            if (myactioncreator.act_tool > 1000)
            {
                myactioncreator.act_faselefasele -= 5f;
            }
        }
        if (isprv)
        {
            // While previous is held it rises by 5 per frame and resets to 0 once it is no longer
            // negative, e.g. -7 → -2 → 3 → 0, so it can sit above 0 for one frame.
            if (myactioncreator.act_faselefasele < 0)
            {
                myactioncreator.act_faselefasele += 5f;
            }
            else
            {
                myactioncreator.act_faselefasele = 0;
            }
        }

    }
	//start button behaviour
    public void startclick()
    {
        // Does nothing when the timeline holds no actions; a second click while running stops the
        // run instead.
        if (GameObject.Find("timeline_panel").GetComponent<action_creator>()._myActions.Count > 0)
        {
            if (!isplaying)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "level1")
                {
                    // In the scene level1 a run needs at least two actions, and the first run also
                    // destroys the img_hand object.
                    if(myactioncreator._myActions.Count<2)
                    {
                        return;
                    }
                    Destroy(GameObject.Find("img_hand"));
                    isplaying = true;
                    // Sets both this copy and the EventSystem copy; when this script is the
                    // EventSystem one, both lines write the same field.
                    GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying = true;
                    GetComponent<RawImage>().texture = progpause;
                    // Started by name so that StopCoroutine("ActionRunner") in act_killer can find
                    // it, because Unity stops a coroutine by name only if it was started by name.
                    myactioncreator.StartCoroutine("ActionRunner");
                }
                else
                {
                    isplaying = true;
                    GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying = true;
                    GetComponent<RawImage>().texture = progpause;
                    myactioncreator.StartCoroutine("ActionRunner");
                }
            }
            else
            {
                isplaying = false;
                GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying = false;
                StartCoroutine("act_killer");
            }
        }
    }
    public IEnumerator act_killer()
    {
        // Even a zero wait resumes on a later frame, so the stop runs after the current click has
        // been handled.
        yield return new WaitForSeconds(0f);
        myactioncreator.StopCoroutine("ActionRunner");
        myactioncreator.StartCoroutine("ActionStopper");
        GetComponent<RawImage>().texture = progstart;
    }
    public void tmlnxt_down()
    {
        isnxt = true;
    }
    public void tmlnxt_up()
    {
        isnxt = false;
    }
    public void tmlprv_down()
    {
        isprv = true;
    }
    public void tmlprv_up()
    {
        isprv = false;
    }
    //forward button behaviour
    public void forwardclick(){
        // Only the EventSystem's play flag matters here, so no copy can delete a block during a
        // run. If act_faselefasele is below -3, it rises and act_tool falls by 0.545 × the block
        // width, and act_faselefasele is capped at 0. Otherwise it is reset to 0 and act_tool is
        // left as it is. Example: width 100, act_faselefasele -120, act_tool 1300 gives -65.5 and
        // 1245.5; starting from -20 gives 34.5, which is capped to 0.
        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying)
        {
            myactioncreator._myActions.Remove(this.gameObject);
            if (myactioncreator.act_faselefasele < -3f)
            {
                myactioncreator.act_faselefasele += this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                myactioncreator.act_tool -= this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                if(myactioncreator.act_faselefasele > 0)
                {
                    myactioncreator.act_faselefasele = 0f;
                }
            }
            else
            {
                myactioncreator.act_faselefasele = 0f;
            }
            Destroy(this.gameObject);
        }
    }
    public void turnclick()
    {
        // Same steps and numbers as forwardclick, for a turn block.
        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying)
        {
            myactioncreator._myActions.Remove(this.gameObject);
            if (myactioncreator.act_faselefasele < -3f)
            {
                myactioncreator.act_faselefasele += this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                myactioncreator.act_tool -= this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                if (myactioncreator.act_faselefasele > 0)
                {
                    myactioncreator.act_faselefasele = 0f;
                }
            }
            else
            {
                myactioncreator.act_faselefasele = 0f;
            }
            Destroy(this.gameObject);
        }
    }
    public void repeatclick(){
        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying)
        {
            myactioncreator._myActions.Remove(this.gameObject);
            // Nested repeat and check blocks are removed through their own kill so their children
            // go too; other children are destroyed directly, and null entries are skipped.
            foreach (GameObject x in this.gameObject.GetComponent<repeat_handler>()._myActions)
            {
                if (x != null && x.name.StartsWith("repeat(Clone)"))
                {
                    x.GetComponent<repeat_handler>().kill();
                }
                else if (x != null && x.name.StartsWith("checkforward(Clone)"))
                {
                    x.GetComponent<chkforward_handler>().kill();
                }
                else if (x != null)
                {
                    Destroy(x);
                }
            }
            // The list is cleared only after the loop, since changing a List<T> during foreach
            // throws.
            this.gameObject.GetComponent<repeat_handler>()._myActions.Clear();
            // Any exception from the repeatline lookup or its destroy is caught and ignored, so
            // the width adjustment and self-destroy below still run.
            try
            {
                Destroy(this.gameObject.GetComponent<repeat_handler>().repeatline);
            }
            catch (System.Exception)
            {
            }
            if (myactioncreator.act_faselefasele < -3f)
            {
                myactioncreator.act_faselefasele += this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                myactioncreator.act_tool -= this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                if (myactioncreator.act_faselefasele > 0)
                {
                    myactioncreator.act_faselefasele = 0f;
                }
            }
            else
            {
                myactioncreator.act_faselefasele = 0f;
            }
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// A check block owns two child lists, for the true and the not branches, plus the not marker
    /// and line objects. Its kill destroys all of them, a nested repeat or check through its own
    /// kill, and then the block itself.
    /// </summary>
    public void chkforwardclick(){
        if (!GameObject.Find("EventSystem").GetComponent<timeline_clicks>().isplaying)
        {
            myactioncreator._myActions.Remove(this.gameObject);
            // kill runs before the width adjustment, which still reads this RectTransform; Unity's
            // Destroy takes effect at the end of the frame, so the component is still readable
            // here.
            this.gameObject.GetComponent<chkforward_handler>().kill();
            if (myactioncreator.act_faselefasele < -3f)
            {
                myactioncreator.act_faselefasele += this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                myactioncreator.act_tool -= this.gameObject.GetComponent<RectTransform>().rect.width * 0.545f;
                if (myactioncreator.act_faselefasele > 0)
                {
                    myactioncreator.act_faselefasele = 0f;
                }
            }
            else
            {
                myactioncreator.act_faselefasele = 0f;
            }
        }
    }

    //pallet buttons behaviour
    public void tlenter(){
        // Pointer enter/exit on the timeline area; it marks whether a drop lands on the timeline.
        isintl=true;
    }
    public void tlexit(){
        isintl=false;
    }
    //pturn
    public void pturnpress() {
        // A z of 10 gives ScreenToWorldPoint a depth in front of the camera; the stored offset is
        // added back on every drag event.
        avalmouse=obj_pturn.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
    }
    public void pturndrag() {
        ispt=true;
        obj_pturn.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10))+avalmouse;
        
    }
    public void pturndrop() {
        // The drag flag is cleared 0.2 s later rather than now, and a turn block is only created
        // if the pointer is over the timeline; the button snaps home either way.
        Invoke("pturnfalse",.2f);
        if(isintl){
            myactioncreator.turncr();
        }
        obj_pturn.GetComponent<RectTransform>().anchoredPosition = PTurnPlace;
    }
    public void pturnfalse(){
        ispt=false;
    }
    //pforward
    public void pforwardpress() {
        avalmouse=obj_pforward.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
    }
    public void pforwarddrag() {
        ispf=true;
        obj_pforward.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10))+avalmouse;
        
    }
    public void pforwarddrop() {
        // Same drop steps as pturndrop, creating a forward block.
        Invoke("pforwardfalse",.2f);
        if(isintl){
            myactioncreator.forwardcr();
        }
        obj_pforward.GetComponent<RectTransform>().anchoredPosition = PForwardPlace;

    }
    public void pforwardfalse(){
        ispf=false;
    }
    //prepeat
    public void prepeatpress() {
        avalmouse=obj_prepeat.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
    }
    public void prepeatdrag() {
        ispr=true;
        obj_prepeat.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10))+avalmouse;
        
    }
    public void prepeatdrop() {
        // Same drop steps, creating a repeat block through repeatcr.
        Invoke("prepeatfalse",.2f);
        if(isintl){
            myactioncreator.repeatcr();
        }
        obj_prepeat.GetComponent<RectTransform>().anchoredPosition = PRepeatPlace;

    }
    public void prepeatfalse(){
        ispr=false;
    }
    //pchkf
    public void pchkfpress() {
        avalmouse=obj_pcheckforward.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
    }
    public void pchkfdrag() {
        ispcf=true;
        obj_pcheckforward.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10))+avalmouse;
        
    }
    public void pchkfdrop() {
        // Same drop steps, creating a check block through chkforwardcr.
        Invoke("pchkffalse",.2f);
        if(isintl){
            myactioncreator.chkforwardcr();
        }
        obj_pcheckforward.GetComponent<RectTransform>().anchoredPosition = PCheckForwardPlace;
    }
    public void pchkffalse(){
        ispcf=false;
    }
   /////pdivar
    public void pdivarpress(){
        // Shrinks the button to 1.6 × 0.8 while it is held; the drop handler restores the larger
        // scale. No drag flag is kept for this button.
        obj_pdivar.transform.localScale=new Vector3(1.6f,.8f,1);
        avalmouse=obj_pdivar.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
    }
    public void pdivardrag() {
        obj_pdivar.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10))+avalmouse;
        
    }
    public void pdivardrop() {
        // Unlike the block drops, this always instantiates, with no isintl check, at a depth of 1
        // under game_pad, and then calls jesmdrop on the new object's gp_chinesh.
        GameObject mydivar = Instantiate(obj_divar, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,1)), transform.rotation, GameObject.Find("game_pad").transform);
        mydivar.GetComponent<gp_chinesh>().jesmdrop();

        obj_pdivar.transform.localScale=new Vector3(2.352829f,1.176413f,1);
        obj_pdivar.GetComponent<RectTransform>().anchoredPosition = PDivar;

    }
    //p r divar
    public void pr_divarpress(){
        // Same press, drag and drop cycle as pdivar, but it instantiates obj_r_divar and returns
        // to PRDivar.
        obj_pr_divar.transform.localScale=new Vector3(1.6f,.8f,1);
        avalmouse=obj_pr_divar.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
    }
    public void pr_divardrag() {
        obj_pr_divar.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10))+avalmouse;
        
    }
    public void pr_divardrop() {
        GameObject mydivar = Instantiate(obj_r_divar, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,1)), transform.rotation, GameObject.Find("game_pad").transform);
        mydivar.GetComponent<gp_chinesh>().jesmdrop();

        obj_pr_divar.transform.localScale=new Vector3(2.352829f,1.176413f,1);
        obj_pr_divar.GetComponent<RectTransform>().anchoredPosition = PRDivar;
    }
    //pstart
    public void pstartpress() {
        avalmouse=obj_pstart.transform.position-Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
    }
    public void pstartdrag() {
        ispst=true;
        obj_pstart.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10))+avalmouse;
        
    }
    public void pstartdrop() {
        // Same drop steps as the other block drops, creating a block through startcr.
        Invoke("pstartfalse",.2f);
        if(isintl){
            myactioncreator.startcr();
        }
        obj_pstart.GetComponent<RectTransform>().anchoredPosition = PStart;

    }
    public void pstartfalse(){
        ispst=false;
    }
}
