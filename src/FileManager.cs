/*
 * Offline tools that build word lists from text files in Application.persistentDataPath.
 * MergeTwoFile joins two source lists into MergedList.txt, DeleteKesmeisatertiolanlarWords
 * normalises that into MergedAndFilteredWordList.txt, Find4Words keeps words of length len, and
 * CreateNewFile then pairs each word with the words that can be built from its letters. Each step
 * reads the previous step's output through readFileIntoString, which returns an empty string for a
 * missing file, so running them out of order processes empty input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class FileManager : MonoBehaviour
{
    /// <summary>
    /// Word length used for the Word{len}.txt and LListof{len}Word.txt file names, for example 4
    /// gives Word4.txt.
    /// </summary>
    public int len;



    private void Start()
    {

    }


    public void CreateNewFile()
    {
        // Reads Word{len}.txt, which Find4Words must have written first.
        StartCoroutine(FindWordsByLength("Word" + len + ".txt", "LListof" + len + "Word.txt"));
    }
    public IEnumerator Find4Words()
    {

        string file1 = readFileIntoString("MergedAndFilteredWordList.txt");

        List<string> linesfile1 = new List<string>(file1.Split('\n'));
        string filePath = Path.Combine(Application.persistentDataPath, "Word" + len + ".txt");

        TextWriter tw = new StreamWriter(filePath);
        foreach (string line in linesfile1)
        {
            if (line.Length == len)
                tw.WriteLine(line);
        }
        yield return null;
        tw.Close();
        Debug.Log("End...");

    }


    public IEnumerator DeleteKesmeisatertiolanlarWords()
    {
        // Turns â into a and î into i and drops apostrophes before Distinct, so words that differ
        // only in these characters end up as one entry.
        string file1 = readFileIntoString("MergedList.txt").Replace("â", "a").Replace("î", "i").Replace("'", "");
        List<string> linesfile1 = new List<string>(file1.Split('\n')).Distinct().ToList();
        string filePath = Path.Combine(Application.persistentDataPath, "MergedAndFilteredWordList.txt");

        TextWriter tw = new StreamWriter(filePath);
        foreach (string line in linesfile1)
        {
            tw.WriteLine(line);
        }
        yield return null;
        tw.Close();
        Debug.Log("End...");

    }
    /// <summary>
    /// Writes one line per letter set, in the form word, match1, match2, and so on; words whose
    /// sorted letters equal an earlier word's are skipped as anagrams, and words with no matches
    /// are not written.
    /// </summary>
    public IEnumerator FindWordsByLength(string filenamefrom, string filenameto)
    {
        Debug.Log("Start...");
        string file1 = readFileIntoString(filenamefrom);
        string file2 = readFileIntoString("MergedAndFilteredWordList.txt");
        List<string> added = new List<string>();

        List<string> linesfile1 = new List<string>(file1.Split('\r','\n'));
        List<string> linesfile2 = new List<string>(file2.Split('\n'));
        Debug.Log("lines.Count :" + linesfile1.Count);
        Debug.Log("lines2.Count :" + linesfile2.Count);

        string filePath = Path.Combine(Application.persistentDataPath, filenameto);

        TextWriter tw = new StreamWriter(filePath);
        foreach (string word in linesfile1)
        {
            bool isThere = false;
            foreach (string addedword in added)
            {
                // Sorting both words' characters compares them as letter multisets, for example
                // "elma" and "alem" both become "aelm".
                if (new string(word.OrderBy(c => c).ToArray()) == new string(addedword.OrderBy(c => c).ToArray()))
                {
                    isThere = true;
                    break;
                }
            }
            if (!isThere)
            {
                added.Add(word);
                string find = FindWordsInArray(word, linesfile2);
                if (!string.IsNullOrEmpty(find))
                {
                    Debug.Log(word + "=>" + find);
                    tw.Write(word + ", ");
                    tw.WriteLine(find);
                }
            }


        }
        tw.Close();
        Debug.Log("End...");
        yield return null;

    }

    /// <summary>
    /// Collects every word in the list that is an anagram of find or can be built from its letters,
    /// then drops find itself and returns the rest joined with commas, or an empty string when
    /// nothing remains.
    /// </summary>
    string FindWordsInArray(string find, List<string> words)
    {
        List<string> wordsResult = new List<string>();

        foreach (string word in words)
        {
            if (new string(word.OrderBy(c => c).ToArray()) == new string(find.OrderBy(c => c).ToArray()))
            {
                wordsResult.Add(word);
            }
            else if (isStringContainsOtherString(find, word))
            {
                wordsResult.Add(word);
            }

        }
        Debug.Log(string.Join(",", wordsResult.ToArray()));

        // Removes only the first copy of find, so the word is not listed as its own match.
        wordsResult.Remove(find);
        return wordsResult.Count == 0 ? string.Empty : string.Join(", ", wordsResult.ToArray());
    }
    /// <summary>
    /// True when every character of other can be taken from s1, each use consuming one occurrence;
    /// for example s1 "elma" and other "mal" remove m, a and l in turn and return true, while
    /// "elmas" fails on s.
    /// </summary>
    bool isStringContainsOtherString(string s1, string other)
    {
        string containsElements = s1;
        foreach (char chr in other.ToArray())
        {
            if (containsElements.IndexOf(chr) == -1)
                return false;
            else
                containsElements = containsElements.Remove(containsElements.IndexOf(chr), 1);
        }
        return true;
    }

    /// <summary>
    /// Logs only and writes no file; the inner loop yields after every comparison, so it advances
    /// one comparison per frame.
    /// </summary>
    public IEnumerator MergeTwoFileAndFind37Words()
    {
        string file1 = readFileIntoString("tr1.txt");
        string file2 = readFileIntoString("tr2.txt");

        yield return null;
        List<string> linesfile1 = new List<string>(file1.Split('\n'));
        List<string> linesfile2 = new List<string>(file2.Split('\n'));
        List<string> diff = (linesfile1.Except(linesfile2)).ToList();
        Debug.Log("File 1 length :" + linesfile1.Count());
        Debug.Log("File 2 length :" + linesfile2.Count());
        Debug.Log("Diff length :" + diff.Count());


        foreach (string word1 in linesfile1)
        {
            bool isFounded = false;
            foreach (string word2 in linesfile2)
            {
                yield return null;

                if (word1 == word2)
                {
                    isFounded = true;
                    Debug.Log(word1 + " == " + word2);
                    yield return null;

                    break;
                }
            }

            if (!isFounded)
            {
                Debug.Log(word1);

            }
        }
        Debug.Log("End...");

    }


    public IEnumerator MergeTwoFile()
    {
        string file1 = readFileIntoString("tr1.txt");
        string file2 = readFileIntoString("tr2.txt");

        yield return null;
        List<string> linesfile1 = new List<string>(file1.Split('\n'));
        List<string> linesfile2 = new List<string>(file2.Split('\n'));
        // Both lists are combined and de-duplicated before sorting, so a word in both files is
        // written once.
        linesfile1.InsertRange(0, linesfile2);
        List<string> all = linesfile1.Distinct().ToList();
        all.Sort();
        string filePath = Path.Combine(Application.persistentDataPath, "MergedList.txt");

        TextWriter tw = new StreamWriter(filePath);
        foreach (string line in all)
        {
            // Only words of 3 to 7 characters are kept.
            if (line.Length >= 3 && line.Length <= 7)
                tw.WriteLine(line);
        }
        yield return null;
        tw.Close();
        Debug.Log("End...");

    }
    public string readFileIntoString(string FileName)
    {
        string filePath = Path.Combine(Application.persistentDataPath, FileName);

        if (File.Exists(filePath))
        {
            Debug.Log("filePath " + filePath);

            // Removing carriage returns lets callers split on '\n' alone for files with either
            // line ending.
            return File.ReadAllText(filePath).Replace("\r", "");
        }
        else
        {
            Debug.Log("not exist..." + filePath);


            return string.Empty;
        }
    }
}
