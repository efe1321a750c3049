// The game's tool scenes beside the game: LevelCreator, LevelImporter and FileManager.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterTools()
    {
    }
}
