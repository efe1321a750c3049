/*
 * Runs the paid multi-cell hint through LevelManager: ShowMultiHint only compares the credit with
 * MultiHintCost and starts PopulateMultiHint or PopulateNoHint, while TakeCreditForHint deducts a
 * cost, saves it and tweens the shop button's label down to the new credit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MultiHintController : MonoBehaviour
{
    public static MultiHintController instance = null;
    public Button MultiHintButton;
    public int MultiHintCost = 60;
    public int OpenCellCount = 3;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void ShowMultiHint()
    {
        // Equal credit is enough: 60 credits with a cost of 60 starts the hint.
        if (GameDataController.instance.credit >= MultiHintCost)
        {
            LevelManager.instance.StartCoroutine(LevelManager.instance.PopulateMultiHint());
        }
        else
        {
            LevelManager.instance.StartCoroutine(LevelManager.instance.PopulateNoHint());
        }
    }

    public IEnumerator setCurrentCreditForMultiHint()
    {
        return TakeCreditForHint(MultiHintCost);
    }

    // Takes a hint's cost from the credit and counts the shop button's text down to it.
    public static IEnumerator TakeCreditForHint(int cost)
    {
        Button shopButton = LevelManager.instance.ShopButton;
        // Read before the deduction so the count starts from the old value: 100 credits and a cost
        // of 60 tween the label from 100 down to 40.
        int uiCredit = GameDataController.instance.credit;
        GameDataController.instance.credit -= cost;
        int currentCredit = GameDataController.instance.credit;
        GameDataController.instance.SaveCredit();
        yield return null;
        LeanTween.value(uiCredit, currentCredit, 0.5f).setOnUpdate((float val) =>
        {
            shopButton.GetComponentInChildren<Text>().text = Mathf.CeilToInt(val).ToString("N0");
        }).setOnComplete(() =>
        {
            // Shows the live credit rather than currentCredit, so a change made during the
            // half-second tween is what stays on screen.
            shopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
        });
    }

    public void ShowButton()
    {
        MultiHintButton.GetComponentInChildren<Text>(true).text = MultiHintCost.ToString();
        LevelManager.instance.ShowButton(MultiHintButton.gameObject);
    }

    public void HideButton()
    {
        LevelManager.instance.HideButton(MultiHintButton.gameObject);
    }
}
