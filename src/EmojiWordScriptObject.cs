using System.Collections.Generic;
using UnityEngine;

public class EmojiWordScriptObject : ScriptableObject
{
    /// <summary>
    /// Starts with the words shipped in Resources/EmojiWords until the list is filled in the
    /// inspector.
    /// </summary>
    public EmojiWord[] emojiWordList = LoadResourceWords();

    /// <summary>
    /// One "name shortcut sprite_asset sprite_code" a line; lines that start with # are skipped.
    /// </summary>
    static EmojiWord[] LoadResourceWords()
    {
        List<EmojiWord> words = new List<EmojiWord>();
        foreach (string line in Resources.Load<TextAsset>("EmojiWords").text.Split('\n'))
        {
            string[] parts = line.Trim().Split(' ');
            if (parts.Length == 4 && !line.StartsWith("#"))
            {
                words.Add(new EmojiWord(parts[0], parts[1], parts[2], parts[3]));
            }
        }
        return words.ToArray();
    }
}
