/*
 * Turns a UI letter button into a trace participant: pressing it starts collection in TraceManager
 * and adds this object, entering it calls AddMe again, and releasing ends collection. The press
 * also tints the button with the level color, while the colors captured at startup let
 * setDefaultColors restore its original look.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LetterButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
    //colors
    public Color DefaultButtonColor;
    public Color DefaultTextColor;
    public Text text;
    public Image ButtonImage;

    // Use this for initialization
    void Start () {
        text = GetComponentInChildren<Text>();
        ButtonImage = GetComponent<Image>();

        // Captured once in Start, overwriting any inspector values, so setDefaultColors returns
        // the button to how it first appeared.
        DefaultTextColor = text.color;
        DefaultButtonColor = ButtonImage.color;

    }


    public void setSelectedColors ()
    {
        ButtonImage.color = LevelManager.instance.LevelColor;
        text.color = Color.white;
    }

    public void setDefaultColors()
    {
        ButtonImage.color = DefaultButtonColor;
        text.color = DefaultTextColor;
    }

    public void OnPointerDown (PointerEventData eventData) {
        // Collection is started before AddMe, so this button is added after the new trace begins.
        TraceManager.instance.StartCollecting();
        TraceManager.instance.AddMe(this.gameObject);
        setSelectedColors();
    }

    public void OnPointerClick (PointerEventData eventData) {

    }


    public void OnPointerUp(PointerEventData eventData) {
        TraceManager.instance.ReleaseCollecting();
    }

    public void OnPointerEnter(PointerEventData eventData) {
        // Runs on every enter, pressed or not, and leaves the colors unchanged.
        TraceManager.instance.AddMe(this.gameObject);
    }

    public void OnPointerExit(PointerEventData eventData) {

    }


    
}
