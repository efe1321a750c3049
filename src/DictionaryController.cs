/*
 * Loads word definitions from a JSON text resource into tdkdictionary at Awake, and runs a
 * dictionary panel with two pages: the found words of the current level, and one word's
 * definition. It is opened either from the list (OpenDictionaryPanel) or straight to one word
 * during play (OpenDefinitonInGame). forOneWord decides whether Back goes to the list or closes
 * the panel. The active screen and the back-button flag are saved on the first open and restored
 * by CloseDictionaryPanel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DictionaryController : MonoBehaviour
{
    public static DictionaryController instance = null;
    /// <summary>
    /// Word to definition. When a word appears more than once in the resource, the first definition
    /// is kept.
    /// </summary>
    public Dictionary<string, string> tdkdictionary = new Dictionary<string, string>();
    public GameObject dictionarybutton;
    public GameObject DictionaryPanel;
    public GameObject WordListPage;
    public Transform WordListContent;
    public GameObject WordButtonPrefab;
    public GameObject DefinitionPage;
    public Text DefinitionWordText;
    public Text DefinitionText;
    public bool forOneWord;
    GameManager.Screens screenBeforeDictionary;
    bool backButtonDisabledBefore;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        LoadDictionary();
    }

    void LoadDictionary()
    {
        TextAsset d = Resources.Load<TextAsset>("Config/tdksozluk");
        // JsonUtility can't read a bare dictionary, so the resource is read as an object holding
        // an items array of key/value pairs.
        TDKSozluk tdk = JsonUtility.FromJson<TDKSozluk>(d.text);
        for (int i = 0; i < tdk.items.Length; i++)
        {
            if (!tdkdictionary.ContainsKey(tdk.items[i].key))
            {
                tdkdictionary.Add(tdk.items[i].key, tdk.items[i].value);
            }
        }
    }

    public void ShowDictionaryButton()
    {
        dictionarybutton.SetActive(true);
        LevelManager.instance.ShowButton(dictionarybutton);
    }

    public void HideDictionaryButton()
    {
        // Cancels running tweens first, so a pending show tween can't grow the button back after
        // it is hidden.
        LeanTween.cancel(dictionarybutton);
        dictionarybutton.transform.localScale = Vector2.zero;
    }

    public void OpenDictionaryPanel()
    {
        SoundManager.instance.PlayButtonClick();
        OpenPanel(false);
        // Items are detached before Destroy, because Destroy is deferred and childCount would not
        // drop otherwise.
        while (WordListContent.childCount > 0)
        {
            GameObject old = WordListContent.GetChild(0).gameObject;
            old.transform.SetParent(null);
            Destroy(old);
        }
        // Found puzzle words come first in puzzle order, then extra words. Distinct below lists a
        // word found both ways only once.
        List<string> words = LevelManager.instance.level.PuzzleWords.Where(w => w.isFound).Select(w => w.word).ToList();
        words.AddRange(LevelManager.instance.foundExtraWords);
        foreach (string word in words.Distinct())
        {
            GameObject item = Instantiate(WordButtonPrefab);
            item.name = word;
            item.transform.SetParent(WordListContent, false);
            item.GetComponentInChildren<Text>(true).text = word;
            string w = word;
            item.GetComponent<Button>().onClick.AddListener(() => OpenDefinition(w));
            item.SetActive(true);
        }
        DefinitionPage.SetActive(false);
        WordListPage.SetActive(true);
        GameManager.instance.ActiveScreen = GameManager.Screens.DictionaryPanelMain;
    }

    public void OpenDefinition(string word)
    {
        SoundManager.instance.PlayButtonClick();
        forOneWord = false;
        ShowDefinition(word);
    }

    public void OpenDefinitonInGame(string word)
    {
        SoundManager.instance.PlaySoundFx("pageturn");
        OpenPanel(true);
        ShowDefinition(word);
    }

    void OpenPanel(bool oneWord)
    {
        // The screen and back-button flag are saved only when the panel isn't already open, so
        // opening a definition over an open panel keeps the first saved values.
        if (!DictionaryPanel.activeSelf)
        {
            screenBeforeDictionary = GameManager.instance.ActiveScreen;
            backButtonDisabledBefore = GameManager.instance.backButtonDisabled;
        }
        // Back must work inside the panel, even if it was disabled before.
        GameManager.instance.backButtonDisabled = false;
        forOneWord = oneWord;
        DictionaryPanel.SetActive(true);
    }

    void ShowDefinition(string word)
    {
        string definition;
        // Exact, case-sensitive key lookup; a word with no entry gets a fixed message instead.
        if (!tdkdictionary.TryGetValue(word, out definition))
        {
            definition = "Bu kelimenin anlamı sözlükte bulunamadı.";
        }
        DefinitionWordText.text = word;
        DefinitionText.text = definition;
        WordListPage.SetActive(false);
        DefinitionPage.SetActive(true);
        GameManager.instance.ActiveScreen = GameManager.Screens.DictionaryPanelSub;
    }

    public void Back()
    {
        // Closes when the panel was opened for a single word or the list is showing; otherwise
        // goes from the definition back to the list.
        if (forOneWord || !DefinitionPage.activeSelf)
        {
            CloseDictionaryPanel();
            return;
        }
        SoundManager.instance.PlayButtonClick();
        DefinitionPage.SetActive(false);
        WordListPage.SetActive(true);
        GameManager.instance.ActiveScreen = GameManager.Screens.DictionaryPanelMain;
    }

    public void CloseDictionaryPanel()
    {
        SoundManager.instance.PlayButtonClick();
        forOneWord = false;
        DefinitionPage.SetActive(false);
        WordListPage.SetActive(false);
        DictionaryPanel.SetActive(false);
        // Restores the screen and back-button flag saved by OpenPanel.
        GameManager.instance.ActiveScreen = screenBeforeDictionary;
        GameManager.instance.backButtonDisabled = backButtonDisabledBefore;
    }
}
