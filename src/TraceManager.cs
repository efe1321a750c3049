/*
 * Tracks a drag across letter buttons and builds the word they spell. StartCollecting begins a
 * trace. AddMe appends each newly touched letter, or drops the last letter when the finger moves
 * back one step. ReleaseCollecting ends the trace and passes a non-empty word to
 * LevelManager.LookUpWordInPuzzle. Every change rebuilds CollectedString, shows it on
 * LevelManager's CollectedStringPanel and recolours letters through LetterButtonController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TraceManager : MonoBehaviour
{
    public static TraceManager instance = null;
    private List<GameObject> CollectedLetters = new List<GameObject>();
    public string CollectedString = string.Empty;
    public bool isCollecting;
    Vector3 panelPosition;
    bool panelPositionKept;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void InitTraceManger()
    {
        SetDefaultColors();
        isCollecting = false;
        CollectedLetters.Clear();
        CollectedString = string.Empty;
        GameObject panel = LevelManager.instance.CollectedStringPanel.gameObject;
        // The panel's first local position is stored only once and restored on every reset,
        // because tweens on the panel can move and scale it.
        if (!panelPositionKept)
        {
            panelPosition = panel.transform.localPosition;
            panelPositionKept = true;
        }
        LeanTween.cancel(panel);
        panel.transform.localPosition = panelPosition;
        panel.transform.localScale = Vector2.one;
        panel.GetComponentInChildren<Text>(true).text = string.Empty;
        panel.SetActive(false);
    }

    public void StartCollecting()
    {
        // No trace starts while the letter container is not taking raycasts.
        if (!LevelManager.instance.LetterContainerCanvasGroup.blocksRaycasts)
            return;
        // The full reset runs once if InitTraceManger has never been called, so panelPosition is
        // recorded before it is applied below.
        if (!panelPositionKept)
            InitTraceManger();
        SetDefaultColors();
        CollectedLetters.Clear();
        CollectedString = string.Empty;
        isCollecting = true;
        GameObject panel = LevelManager.instance.CollectedStringPanel.gameObject;
        LeanTween.cancel(panel);
        panel.transform.localPosition = panelPosition;
        panel.transform.localScale = Vector2.one;
        ShowCollectedString();
    }

    public void AddMe(GameObject letter)
    {
        if (!isCollecting)
            return;
        // Each letter can be used only once per word. Touching the second-to-last letter again
        // means the finger moved back, so the last letter is dropped. For example, with A-B-C,
        // touching B leaves A-B, while touching A changes nothing.
        if (CollectedLetters.Contains(letter))
        {
            int count = CollectedLetters.Count;
            if (count > 1 && CollectedLetters[count - 2] == letter)
            {
                CollectedLetters[count - 1].GetComponent<LetterButtonController>().setDefaultColors();
                CollectedLetters.RemoveAt(count - 1);
                ShowCollectedString();
            }
            return;
        }
        CollectedLetters.Add(letter);
        letter.GetComponent<LetterButtonController>().setSelectedColors();
        ShowCollectedString();
    }

    public void ReleaseCollecting()
    {
        if (!isCollecting)
            return;
        isCollecting = false;
        // Colours are reset before the list is cleared, because SetDefaultColors walks the list.
        SetDefaultColors();
        CollectedLetters.Clear();
        // A trace with no letters skips the lookup and only hides the panel.
        if (CollectedString.Length > 0)
            LevelManager.instance.LookUpWordInPuzzle(CollectedString);
        else
            LevelManager.instance.CollectedStringPanel.gameObject.SetActive(false);
    }

    void ShowCollectedString()
    {
        // The string is rebuilt from each letter's child Text every time, so after an add or an
        // undo it always matches the list.
        CollectedString = string.Empty;
        foreach (GameObject letter in CollectedLetters)
        {
            CollectedString += letter.GetComponentInChildren<Text>().text;
        }
        Image panel = LevelManager.instance.CollectedStringPanel;
        panel.GetComponentInChildren<Text>(true).text = CollectedString;
        panel.gameObject.SetActive(CollectedString.Length > 0);
    }

    void SetDefaultColors()
    {
        foreach (GameObject letter in CollectedLetters)
        {
            // Skips letters that have been destroyed since they were collected.
            if (letter != null)
                letter.GetComponent<LetterButtonController>().setDefaultColors();
        }
    }
}
