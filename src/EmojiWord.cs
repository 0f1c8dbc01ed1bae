/*
 * Serializable emoji entry linking a display name and a shortcut to a sprite asset name, a sprite
 * code and an optional icon.
 */
using UnityEngine;
using System;

[Serializable]
public class EmojiWord
{
    public string name = string.Empty;
    public string shortCut = string.Empty;
    public string spriteAssetName = string.Empty;
    public string spriteCode = string.Empty;
    public Sprite icon;

    public EmojiWord() { }

    /// <summary>
    /// Every argument is optional, but a call with no arguments still binds to the parameterless
    /// overload.
    /// </summary>
    public EmojiWord(string name = "", string shortCut = "", string spriteAssetName = "", string spriteCode = "", Sprite icon = null) {
        this.name = name;
        this.shortCut = shortCut;
        this.spriteAssetName = spriteAssetName;
        this.spriteCode = spriteCode;
        this.icon = icon;
    }
}
