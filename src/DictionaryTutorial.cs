/*
 * Keeps one instance of a help panel about the word dictionary that is shown during play. Opening
 * fills the panel text, blocks GameManager's back button and grows the panel from zero scale.
 * Closing unblocks the back button at once, and the panel is deactivated only after its shrink
 * tween has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class DictionaryTutorial : MonoBehaviour
{
    public static DictionaryTutorial instance = null;
    public GameObject DictionaryInformPanel;
    public Text DictionaryInformText;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void OpenDictionaryPanelInGame()
    {
        SoundManager.instance.PlaySoundFx("pop");
        GameManager.instance.backButtonDisabled = true;
        DictionaryInformText.text = "Bulduğun bir kelimenin ilk harfini sağa ya da aşağı kaydır, anlamını sözlükte gör. Sözlük düğmesi bu bulmacada bulduğun bütün kelimeleri listeler.";
        // Because the panel starts at zero scale, the ease-out-back tween grows it to full size
        // with a slight overshoot.
        DictionaryInformPanel.transform.localScale = Vector2.zero;
        DictionaryInformPanel.SetActive(true);
        LeanTween.scale(DictionaryInformPanel, Vector2.one, 0.4f).setEaseOutBack().setOnComplete(() =>
        {
            GameManager.instance.backButtonDisabled = true;
        });
    }

    public void CloseDictionaryPanelInGame()
    {
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.backButtonDisabled = false;
        // The panel stays active during the 0.3 s shrink and is switched off only in the
        // completion callback, so the close animation stays visible.
        LeanTween.scale(DictionaryInformPanel, Vector2.zero, 0.3f).setEaseInBack().setOnComplete(() =>
        {
            DictionaryInformPanel.SetActive(false);
        });
    }
}
