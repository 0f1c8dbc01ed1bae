using UnityEngine;

public class EmojiWordScriptObject : ScriptableObject
{
    /// <summary>
    /// Starts with one null slot until the list is filled in the inspector.
    /// </summary>
    public EmojiWord[] emojiWordList = new EmojiWord[1];
}
