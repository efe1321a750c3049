/*
 * Builds and reorders the ring of letter tiles for the current level. InitLettersForGame destroys
 * the old tiles, then instantiates one prefab copy per character of LevelManager's LettersInPuzzle
 * under the radial layout, sizes tiles and ring radius by letter count, and records them in
 * Letters in string order. Shuffle permutes Letters and sets each tile's sibling index to match,
 * so the layout places them in the new order, then pulses the container. Other code, such as the
 * tutorial, reads Letters to find tiles by their text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UILetterController : MonoBehaviour
{
    public static UILetterController instance = null;
    public RadialLayout LetterContainer;
    public GameObject LetterPrefab;
    public List<GameObject> Letters = new List<GameObject>();

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void InitLettersForGame()
    {
        ClearLetters();
        string letters = LevelManager.instance.level.LettersInPuzzle;
        // Tile size and ring radius by letter count: up to 4 letters gives 190 and 200, 5 or 6
        // gives 160 and 230, 7 or more gives 130 and 230.
        float size = letters.Length <= 4 ? 190f : letters.Length <= 6 ? 160f : 130f;
        LetterContainer.fDistance = letters.Length <= 4 ? 200f : 230f;
        Dictionary<char, int> counts = new Dictionary<char, int>();
        foreach (char c in letters)
        {
            int count;
            counts.TryGetValue(c, out count);
            // TryGetValue leaves count at 0 for a new letter, so duplicates get distinct names:
            // letters ANA name the tiles A, N and A2.
            counts[c] = ++count;

            GameObject letter = Instantiate(LetterPrefab);
            letter.name = count == 1 ? c.ToString() : c.ToString() + count;
            letter.transform.SetParent(LetterContainer.transform, false);
            letter.transform.localScale = Vector2.one;
            letter.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
            // Passing true also finds the Text if it is inactive, since the copy is only activated
            // on the next line.
            letter.GetComponentInChildren<Text>(true).text = c.ToString();
            letter.SetActive(true);
            Letters.Add(letter);
        }
    }

    void ClearLetters()
    {
        Letters.Clear();
        while (LetterContainer.transform.childCount > 0)
        {
            GameObject letter = LetterContainer.transform.GetChild(0).gameObject;
            // Detached before Destroy, which only takes effect at the end of the frame; without
            // this childCount would not drop and the loop would never end.
            letter.transform.SetParent(null);
            Destroy(letter);
        }
    }

    public void Shuffle()
    {
        // Ignored while a trace is being collected.
        if (Letters.Count < 2 || TraceManager.instance.isCollecting)
            return;
        SoundManager.instance.PlaySoundFx("shuffleorposcard");
        List<GameObject> order = new List<GameObject>(Letters);
        // Fisher–Yates shuffle, retried up to 10 times until the spelled order differs from the
        // current one; if every try spells the same, as with AA, the last result is kept anyway.
        for (int tries = 0; tries < 10; tries++)
        {
            for (int i = order.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                GameObject t = order[i];
                order[i] = order[j];
                order[j] = t;
            }
            if (ShuffledText(order) != ShuffledText(Letters))
                break;
        }
        Letters = order;
        for (int i = 0; i < Letters.Count; i++)
        {
            Letters[i].transform.SetSiblingIndex(i);
        }
        GameObject container = LetterContainer.gameObject;
        // Cancels a running pulse and resets scale so repeated shuffles start from full size; the
        // ping-pong goes to 0.8 and back, and onComplete sets exactly 1 again.
        LeanTween.cancel(container);
        container.transform.localScale = Vector2.one;
        LeanTween.scale(container, new Vector2(0.8f, 0.8f), 0.15f).setLoopPingPong(1).setOnComplete(() =>
        {
            container.transform.localScale = Vector2.one;
        });
    }

    string ShuffledText(List<GameObject> letters)
    {
        string s = string.Empty;
        foreach (GameObject letter in letters)
        {
            s += letter.GetComponentInChildren<Text>().text;
        }
        return s;
    }
}
