/*
 * Holds serialized puzzle data. A PuzzleList asset keeps an ordered list of Puzzle assets, and
 * each Puzzle stores its grid size, letters, color string and the words placed in the grid as
 * PuzzleWord entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WordGame {
    [CreateAssetMenu(fileName = "Data", menuName = "Inventory/List", order = 1)]
    public class PuzzleList : ScriptableObject {
        public List<Puzzle> puzzleList;
    }
    [System.Serializable]
    [CreateAssetMenu(fileName = "Puzzle1", menuName = "Puzzle/Puzzle", order = 1)]
    public class Puzzle : ScriptableObject {
        public string puzzleUpperLevel;
        public string puzzleUpperDisplay;
        public string puzzleLevel;
        public int rowCount;
        public int columnCount;
        public string puzzleName;
        public string LettersInPuzzle;
        public string LevelColor;
        public List<PuzzleWord> PuzzleWords;
        /// <summary>
        /// The score is the summed length of every word, bonus words included, so the words "CAT"
        /// and "TEA" give 6.
        /// </summary>
        public int score() {
            int score = 0;
            foreach (var word in PuzzleWords)
                score += word.word.Length;
            return score;
        }
    }
    [System.Serializable]
    public class PuzzleWord {
        public int startRow;
        public int startColumn;
        public string word;
        public bool isHorizontal;
        public bool isBonusWord;
        public bool isFound;

    }
}
