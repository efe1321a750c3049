/*
 * Builds a level-select button for one puzzle. setUp starts a coroutine that shrinks the button to
 * zero scale and finds the puzzle's position in the shared GameDataController list. A puzzle past
 * highestPuzzleIndex shows a lock tinted with its color; any other puzzle shows its letters in a
 * radial layout and gets a click handler. Both paths end by tweening the button back to full scale
 * after the given delay. A click runs OpenPuzzle, which stores the index in GameDataController and
 * switches LevelManager and GameManager to gameplay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using WordGame;

public class PuzzleButton : MonoBehaviour {
    public Button buttonComponent;
    public Image lockImage;
    public RadialLayout radialLayout;
    public Color lastPuzzleBg;
    public int Index;
    public GameObject letterPrefab;
    IEnumerator setUpCR(Puzzle p, float delay) {
        buttonComponent.transform.localScale = Vector2.zero;
        Index = GameDataController.instance.getPuzzleIndex(p);
        if (Index > GameDataController.instance.highestPuzzleIndex) {
            lockImage.gameObject.SetActive(true);
            // A six-character color without '#' gets the prefix so ColorUtility can parse it, so
            // "FF8800" becomes "#FF8800". The Puzzle asset itself is changed, and an unparseable
            // string falls back to black.
            if (!p.LevelColor.StartsWith("#") && p.LevelColor.Length == 6) {
                p.LevelColor = "#" + p.LevelColor;
            }
            Color col;
            if (!ColorUtility.TryParseHtmlString(p.LevelColor, out col)) {
                col = Color.black;
            }

            lockImage.color = col;
            lockImage.transform.Find("Lock").gameObject.GetComponentInChildren<Image>().color = col;
        }
        else {
            yield return null;
            lockImage.gameObject.SetActive(false);
            radialLayout.gameObject.SetActive(true);
            SetRadialLayout(p);
            foreach(var letter in GameDataController.instance.puzzleList[Index].LettersInPuzzle.ToCharArray()) {
                var l = Instantiate(letterPrefab);
                l.transform.SetParent(radialLayout.transform, false);
                l.GetComponent<Text>().text = letter.ToString();

            }


            // The puzzle at exactly highestPuzzleIndex, the newest unlocked one, gets the
            // lastPuzzleBg background and white letters.
            if (Index == GameDataController.instance.highestPuzzleIndex) {
                GetComponent<Image>().color = lastPuzzleBg;
                int count = radialLayout.transform.childCount;
                for(int i=0;i<count;i++) {
                    var t = radialLayout.transform.GetChild(i);
                    t.GetComponent<Text>().color = Color.white;
                }
            }
        }
        LeanTween.scale(buttonComponent.gameObject, Vector2.one, 0.4f).setDelay(delay);
    }

    public void setUp(Puzzle p,float delay) {
        StartCoroutine(setUpCR(p,delay));
    }
    public void ClearRadialLayout(Puzzle p) {

        // Each child is detached before Destroy because Destroy only takes effect at the end of
        // the frame, and childCount would otherwise never drop.
        while (radialLayout.transform.childCount > 0) {
            var t = radialLayout.transform.GetChild(0).gameObject;
            t.transform.SetParent(null);
            GameObject.Destroy(t);
        }
    }
    public void SetRadialLayout(Puzzle p) {
        // In setUpCR only the unlocked path calls this, so locked buttons never get OpenPuzzle as
        // a click handler.
        buttonComponent.onClick.AddListener(OpenPuzzle);
        letterPrefab.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80f, 80f);
        radialLayout.fDistance = 85;
    }

    public void OpenPuzzle() {
        GameDataController.instance.currentPuzzleIndex = Index;
        // Saved puzzle state is reset only when the opened puzzle differs from the one whose
        // progress is stored.
        if(GameDataController.instance.PuzzleIndexToSave != GameDataController.instance.currentPuzzleIndex) {
            GameDataController.instance.ResetPuzzleState();
        }
        LevelManager.instance.puzzleType = LevelManager.PuzzleType.RegularPuzzle;
        LevelManager.instance.OpenLevel();
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.LevelMenuToGamePlay();
        GameManager.instance.prescreen = GameManager.PreviousScreen.SubLevelScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.Gameplayscreen;
    }
}
