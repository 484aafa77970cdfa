using UnityEngine;
using UnityEngine.UI;

public class chk_handler : MonoBehaviour
{
    public bool iscol;
    private int tedad_divar;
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
            tedad_divar++;
            myrawimage.texture = t_mosbat;
            iscol = true;
        }
    }

    /// <summary>
    /// The flag is cleared only when the last wall that touches the probe is left.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        if ((col.name.StartsWith("divar") || col.name.StartsWith("r_divar")) && --tedad_divar == 0)
        {
            myrawimage.texture = t_manfi;
            iscol = false;
        }
    }
}
