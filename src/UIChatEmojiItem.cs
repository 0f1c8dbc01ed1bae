/*
 * Acts as one emoji button. SetData shows the button and stores its word and icon, and OnClick
 * plays a sound and appends the word's shortcut to the chat input through UIChat.SelectEmoticon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChatEmojiItem : MonoBehaviour
{
    public Image emoji_image;
    private UIChat uiChat;
    private EmojiWord emojiWord;

    private bool isClicking;

    public void SetData(UIChat uiChat, EmojiWord emoji_word)
    {
        FENRARIXHelper.SetActive(gameObject, true);

        this.uiChat = uiChat;
        this.emojiWord = emoji_word;
        this.emoji_image.sprite = emojiWord.icon;
    }

    public void OnClick()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (isClicking == false)
        {
            isClicking = true;

            uiChat.SelectEmoticon(emojiWord.shortCut);

            isClicking = false;
        }
    }
}
