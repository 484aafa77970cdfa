using UnityEngine;

public class inja_handle : MonoBehaviour
{
    private Vector2 AvalP;

    // Use this for initialization
    void Start()
    {
        // Records the starting position in Start, before any marker can be moved off-screen, so
        // GoToFirst returns to the layout position.
        this.AvalP = transform.parent.GetComponent<RectTransform>().anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToFirst()
    {
        transform.parent.GetComponent<RectTransform>().anchoredPosition = AvalP;
        this.GetComponent<Animation>().Play("inja_idle");
    }
}
