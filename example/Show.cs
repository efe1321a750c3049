// Prints what a player would see: the active, visible objects with their texts; a grid prints as rows.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Show
{
    /// <summary>
    /// Given an object, prints only its subtree. Given null, prints every root except those
    /// starting with "~" and "Prefabs".
    /// </summary>
    public static void Print(GameObject at)
    {
        if (at != null)
            Print(at.transform, 0);
        else
            foreach (var root in Host.Roots().Where(r => !r.name.StartsWith("~") && r.name != "Prefabs"))
                Print(root.transform, 0);
        // Host.GuiLabels are printed for the whole scene, or for an object only when one of its
        // scripts declares OnGUI.
        if (at == null || at.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod("OnGUI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance) != null))
            foreach (var label in Host.GuiLabels)
            Console.WriteLine("gui: " + label);
    }

    static void Print(Transform t, int depth)
    {
        // An inactive object, or one scaled to zero on x or y, is left out with all its children.
        if (!t.gameObject.activeInHierarchy || t.localScale.x == 0 || t.localScale.y == 0)
            return;
        var line = new StringBuilder(new string(' ', depth * 2) + t.name);
        var text = t.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
        var button = t.GetComponent<Button>();
        if (button != null)
            line.Append(button.interactable && button.enabled ? " [button]" : " [button off]");
        var slider = t.GetComponent<Slider>();
        if (slider != null)
            line.Append(" value=" + slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null)
            line.Append(toggle.isOn ? " [on]" : " [off]");
        var input = t.GetComponent<InputField>();
        if (input != null)
            line.Append(" input=\"" + input.text + "\"");
        Console.WriteLine(line);
        var grid = t.GetComponent<GridLayoutGroup>();
        // A grid of GridCellController cells prints as rows of constraintCount cells instead of
        // recursing. For example, 7 cells with a count of 3 print rows of 3, 3 and 1.
        if (grid != null && grid.constraintCount > 0 && t.childCount > 0 && t.GetChild(0).GetComponent<GridCellController>() != null)
        {
            for (int r = 0; r * grid.constraintCount < t.childCount; r++)
            {
                var row = new StringBuilder(new string(' ', depth * 2 + 2) + "|");
                for (int c = 0; c < grid.constraintCount && r * grid.constraintCount + c < t.childCount; c++)
                    row.Append(' ').Append(Cell(t.GetChild(r * grid.constraintCount + c)));
                Console.WriteLine(row + " |");
            }
            return;
        }
        for (int i = 0; i < t.childCount; i++)
            Print(t.GetChild(i), depth + 1);
    }

    // '.' no cell, '_' a hidden letter, else the letter; '$' marks a coin, '*' a stamp.
    static string Cell(Transform cell)
    {
        // activeSelf is enough here, because the grid itself was already checked as active.
        if (!cell.gameObject.activeSelf || cell.localScale.x == 0)
            return ".";
        var text = cell.GetComponentInChildren<Text>(true);
        // A missing or disabled Text shows "_", and an empty text shows ".".
        string s = text == null || !text.enabled ? "_" : text.text == "" ? "." : text.text;
        if (cell.Find("coin") != null) s += "$";
        else if (cell.Find("plane") != null) s += "*";
        return s;
    }
}
