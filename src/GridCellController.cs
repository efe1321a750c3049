/*
 * Turns pointer presses on a word-grid cell into swipe input or hint-cell picks, by way of shared
 * singletons. On the gameplay screen, pressing a first-letter cell stores the press position and
 * this cell in GridCellClickController. The release then stores the end position and calls
 * HandleSwipe.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GridCellController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public string VerticalWord;
    public string HorizontalWord;
    public bool isFirstLetterOfWord;
    public int wordIndex = -1;
    public int charIndex = -1;
    // Use this for initialization
    void Start()
    {

    }

    #region IPointerDownHandler implementation

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isFirstLetterOfWord == true && GameManager.instance.ActiveScreen == GameManager.Screens.Gameplayscreen)
        {
            GridCellClickController.instance.touchPositonStart = eventData.position;
            GridCellClickController.instance.gcc = this;
        }
        // On the pick-up hint screen, only a cell whose first child Text is disabled can be
        // picked, and its Image is passed on for selection.
        if(GameManager.instance.ActiveScreen==GameManager.Screens.PickUpHintScreen &&this.gameObject.GetComponentInChildren<Text>().enabled==false) {

            Debug.Log(" :"+ this.gameObject.name);
            PickUpHintController.instance.selectedCellforPickUp = this.gameObject.GetComponent<Image>();
            PickUpHintController.instance.SelectPickedUpBoosterCell();
        }

    }

    #endregion

    #region IPointerUpHandler implementation

    public void OnPointerUp(PointerEventData eventData)
    {
        // This checks the stored cell rather than this one, so the swipe depends on where it
        // began.
        if (GridCellClickController.instance.gcc != null)
        {
            if (GridCellClickController.instance.gcc.isFirstLetterOfWord == true)
            {
                GridCellClickController.instance.touchPositonEnd = eventData.position;
                GridCellClickController.instance.HandleSwipe();
            }
        }
    }

    #endregion
}
