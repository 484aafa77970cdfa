using UnityEngine;
using UnityEngine.UI;

public class chk_handler : MonoBehaviour
{
    public bool iscol;
    public RawImage myrawimage;
    public Texture t_mosbat;
    public Texture t_manfi;

    void Start()
    {
        iscol = false;
        myrawimage = this.GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only colliders named divar or r_divar count as a blocking wall in front.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.StartsWith("divar") || col.name.StartsWith("r_divar"))
        {
            myrawimage.texture = t_mosbat;
            iscol = true;
        }
    }

    /// <summary>
    /// Leaving any collider clears the flag, even one that did not set it.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        myrawimage.texture = t_manfi;
        iscol = false;
    }
}
