/*
 * At Awake, loads every Puzzle asset under Resources/GameData and keeps them sorted first by name
 * length, then by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PuzzleTester : MonoBehaviour
{
    public static PuzzleTester instance;
    public List<WordGame.Puzzle> AllPuzzles = new List<WordGame.Puzzle>();

    void Awake()
    {
        instance = this;
        // Sorting by length first puts "p2" ahead of "p10", which a plain string sort would
        // reverse.
        AllPuzzles = Resources.LoadAll<WordGame.Puzzle>("GameData").ToList().OrderBy(a => a.name.Length).ThenBy(a => a.name).ToList();
        Debug.Log("AllPuzzles :" + AllPuzzles.Count);
    }
}
