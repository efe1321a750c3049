/*
 * Single-instance controller that shows or hides the random hint button through LevelManager. Each
 * time the button is shown it is relabelled with RemoteConfigController.RandomHintCost, so a
 * changed cost appears on the next show.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomHintController : MonoBehaviour
{
    public static RandomHintController instance = null;
    public Button RandomHintButton;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void ShowButton()
    {
        RandomHintButton.GetComponentInChildren<Text>(true).text = RemoteConfigController.RandomHintCost.ToString();
        LevelManager.instance.ShowButton(RandomHintButton.gameObject);
    }

    public void HideButton()
    {
        LevelManager.instance.HideButton(RandomHintButton.gameObject);
    }
}
