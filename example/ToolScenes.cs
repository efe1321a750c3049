// The game's tool scenes beside the game: LevelCreator, LevelImporter and FileManager.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each builder is stored in Host.SceneBuilders under its scene's name.
    /// </summary>
    static void RegisterTools()
    {
        Host.SceneBuilders["LevelCreator"] = LevelCreatorScene;
        Host.SceneBuilders["LevelImporter"] = LevelImporterScene;
        Host.SceneBuilders["FileManager"] = FileManagerScene;
    }

    // The shipped puzzles in the game's order (the assets the tools overwrite, in memory only).
    static WordGame.Puzzle[] GamePuzzles()
    {
        // Sorting by name length and then by name puts numbered names in numeric order: "P9" comes
        // before "P10".
        return Resources.LoadAll<WordGame.Puzzle>("GameData").OrderBy(p => p.name.Length).ThenBy(p => p.name).ToArray();
    }

    static void LevelCreatorScene()
    {
        // Every builder starts with Host.BeginBuild and ends with Host.EndBuild.
        Host.BeginBuild();
        // The cell is built as its own root and passed to Wire as an asset, so the field named
        // cellPrefab gets it by name. Host.MakeAsset then runs on it.
        var cell = SceneBuilder.Build(@"
cellPrefab :Image,GridCellController
  Text :Text");
        var canvas = SceneBuilder.Build(@"
Canvas :Canvas
  LevelCreator :LevelCreator,LevelCreatorUI
  inputField :InputField
  messageText :Text
  SolveButton :Button ""SOLVE"" > LevelCreator.SolvePuzzle
  puzzleIndexInputField :InputField
  ShowButton :Button ""SHOW"" > LevelCreatorUI.ChoosePuzzle
  SolveAgainButton :Button ""SOLVE AGAIN"" > LevelCreatorUI.SolveAgain
  puzzleInfoText :Text
  grid :GridLayoutGroup");
        var creator = canvas.GetComponentInChildren<LevelCreator>();
        // Set directly before wiring; Wire fills only unset GameObject and Component references,
        // empty strings and empty collections.
        creator.puzzles = GamePuzzles();
        canvas.GetComponentInChildren<LevelCreatorUI>().levelCreator = creator;
        SceneBuilder.Wire(new[] { cell }, canvas);
        Host.MakeAsset(cell);
        Host.EndBuild();
    }

    static void LevelImporterScene()
    {
        Host.BeginBuild();
        var canvas = SceneBuilder.Build(@"
Canvas :Canvas
  LevelImporter :LevelImporter,PuzzleTester
  fileNameInputField :InputField
  startIndexInputField :InputField
  puzzelNamesInputField :InputField
  puzzleColorsInputField :InputField
  puzzleLevelNameInputField :InputField
  puzzleUpperLevelInputField :InputField
  puzzleUpperLeveDispayInputField :InputField
  ImportButton :Button ""IMPORT"" > LevelImporter.Import
  SinglePuzzleWordsInput :InputField
  ImportWordsButton :Button ""IMPORT WORDS"" > LevelImporter.ImportOnlyPuzzleWords
  ImportWordsMultiButton :Button ""IMPORT WORDS MULTI"" > LevelImporter.ImportOnlyPuzzleWordsMulti
  DictionaryFileName :InputField
  NotInDictButton :Button ""NOT IN DICTIONARY"" > LevelImporter.FindWordsNotIncludeDict
  PuzzlesNotInDictButton :Button ""PUZZLES NOT IN DICTIONARY"" > LevelImporter.FindWordNotIncludeDictionary
  ExportButton :Button ""EXPORT"" > LevelImporter.ExportCityPuzzles
  infoText :Text
  NewFileInputField :InputField
  ConfirmButton :Button ""NEW IMPORT"" > LevelImporter.NewImport
  DailyButton :Button ""DAILY PUZZLES"" > LevelImporter.CreateDailyPuzzles
  NewInfoText :Text");
        var importer = canvas.GetComponentInChildren<LevelImporter.LevelImporter>();
        // These Puzzle objects are created in memory because Wire never makes ScriptableObjects;
        // each is named so it can be told apart.
        importer.puzzlePrefab = ScriptableObject.CreateInstance<WordGame.Puzzle>();
        importer.puzzlePrefab.name = "puzzlePrefab";
        importer.singlePuzzle = ScriptableObject.CreateInstance<WordGame.Puzzle>();
        importer.singlePuzzle.name = "singlePuzzle";
        // The single puzzle starts with an empty word list, ready for the words import.
        importer.singlePuzzle.PuzzleWords = new List<WordGame.PuzzleWord>();
        // A list copy of the loaded puzzles, kept in the game's order.
        importer.wordPuzzles = GamePuzzles().ToList();
        // Fills the importer's input fields and buttons from the outline's objects of the same
        // names.
        SceneBuilder.Wire(canvas);
        Host.EndBuild();
    }

    static void FileManagerScene()
    {
        Host.BeginBuild();
        var canvas = SceneBuilder.Build(@"
Canvas :Canvas
  FileManager :FileManager
  MergeButton :Button ""MERGE"" > FileManager.MergeTwoFile
  Merge37Button :Button ""MERGE 3-7"" > FileManager.MergeTwoFileAndFind37Words
  DeleteButton :Button ""DELETE"" > FileManager.DeleteKesmeisatertiolanlarWords
  Find4WordsButton :Button ""FIND WORDS"" > FileManager.Find4Words
  CreateNewFileButton :Button ""CREATE NEW FILE"" > FileManager.CreateNewFile");
        // An int field, which Wire doesn't touch, so it is set here.
        canvas.GetComponentInChildren<FileManager>().len = 4;
        // Only the FileManager script and its buttons are wired; it has no other objects in the
        // outline.
        SceneBuilder.Wire(canvas);
        Host.EndBuild();
    }
}
