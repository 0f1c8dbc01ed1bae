/*
 * Runs a chat panel. It registers with CM to receive chat messages, formats each one with colored
 * name tags, an optional time tag and emoji sprite tags, and shows the most recent 30 in the
 * output text. As the user types, the input is copied into a display text with emoji shortcuts
 * converted, and the send button scales in or out depending on whether that text is empty. The
 * panel, emoji bar, output scrollbar and send button are shown and hidden through effect
 * components. currentUIChatState records how many layers are open, so the close-area button can
 * close them one at a time. Start wires all listeners and builds one emoji button per EmojiWord
 * entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class UIChat : FENRARIXBase
{
    /// <summary>
    /// Counts the open layers. OpenOnePage is the panel alone, OpenTwoPages adds either a focused
    /// input or the emoji bar, and OpenThreePages has both; CheckUIChatState leaves the last state
    /// untouched.
    /// </summary>
    private enum UIChatState
    {
        Close,
        OpenOnePage,
        OpenTwoPages,
        OpenThreePages
    }

    [Header("Show Content")]
    public bool isShowContent;
    public bool alwaysShowUI;

    [Header("Content : Object")]
    public GameObject content;
    public GameObject wall_cloase_are_btn;

    public ScrollRect chat_output_scrollrect;

    [Header("Only VJ : Object")]
    public GameObject hilight_frame;

    [Header("Chat UI : Special Effect")]
    public Effect_Move chat_input_fx;
    public Effect_Move chat_output_fx;
    public Effect_Move chat_output_scrollbar_fx;
    public Effect_Move chat_emo_panel_fx;
    public Effect_Scaling sendmsg_btn_fx;

    [Header("Open Chat : Button")]
    public Effect_Move chat_btn;

    [Header("Input : Text")]
    public TMP_InputField chat_input;
    public TMP_Text chat_place_holder;

    [Header("Display input : Text")]
    public TMP_Text display_chat_txt;

    [Header("Message list : Text")]
    public TMP_Text chat_output;

    [Header("Emo : Sprite Asset")]
    public TMP_SpriteAsset emo_sprite_asset;

    [Header("Emo : Data")]
    public EmojiWordScriptObject emo_word_data;

    [Header("Emo : Emoji Object")]
    public GameObject emo_bar;
    public GameObject emo_bar_mask;
    public ScrollRect emo_bar_scrollrect;

    [Header("Config Setting")]
    public bool showMessageTime;

    /// <summary>
    /// Seconds left before the output scrollbar moves out. Each qualifying scroll resets it to 1.5,
    /// and ShowChatScrollbar subtracts 1 every second.
    /// </summary>
    private float timeToShowChatScrollbar = 0;
    private bool isShowChatScrollBar = false;
    private bool isShowEmoticonBar = false;
    private bool isActiveSendMessageButton = false;

    /// <summary>
    /// Non-null while ShowChatScrollbar runs, so further scroll events only reset the timer instead
    /// of starting a second coroutine.
    /// </summary>
    private Coroutine showChatScrollBarCoroutine;

    /// <summary>
    /// Created on the first deselect of the input and cleared by CallbackOnFinishDeselectChatInput.
    /// While it exists, CheckUIChatState calls its CheckPoint instead of closing a layer.
    /// </summary>
    private FENRARIXStateCounter m_deselectChatInputState = null;

    [SerializeField]
    private GameObject emo_button_prefab;

    private UIChatState currentUIChatState = UIChatState.Close;
    /// <summary>
    /// Formatted messages, oldest first, capped at max_message_log entries.
    /// </summary>
    private List<string> message_log_list = new List<string>();
    [SerializeField]
    private List<UIChatEmojiItem> emo_button_list = new List<UIChatEmojiItem>();
    private int max_message_log = 30;
    private string chat_holder_label = string.Empty;

    protected override void Start()
    {
        base.Start();

        if (!isShowContent)
        {
            FENRARIXHelper.SetActive(content, false);
        }
        else
        {
            FENRARIXHelper.SetActive(content, true);
        }

        // The close-area button starts hidden; OpenUIChat and OpenEmoticonBar show it.
        FENRARIXHelper.SetActive(wall_cloase_are_btn, false);
        FENRARIXHelper.SetActive(emo_bar, isShowEmoticonBar);
        FENRARIXHelper.SetActive(emo_bar_scrollrect.verticalScrollbar.gameObject, isShowChatScrollBar);

        // Input Event Trigger
        chat_input.onSelect.AddListener(OnSelectChatInput);
        chat_input.onDeselect.AddListener(OnDeselectChatInput);
        chat_input.onValueChanged.AddListener(OnValueChanged);

        // Where a touch-screen keyboard is supported, onSubmit is not wired and sending goes only
        // through SendMessage.
        if (TouchScreenKeyboard.isSupported == false)
        {
            chat_input.onSubmit.AddListener(OnSubmit);
        }

        // Extend Event Trigger
        chat_emo_panel_fx._onFinishedEvent.AddListener(CallbackOnFinishClosingEmoticonBar);

        // Chat Room Connecture
        CM.AddChatRoom(OnHandleReceiveMessage);

        // Chat Output
        if (chat_output_scrollrect != null)
        {
            chat_output_scrollrect.onValueChanged.AddListener(OnScrollingMessages);
        }

        // Emoticon Bar
        UIChatEmojiItem[] emo_button_array = emo_bar_scrollrect.content.GetComponentsInChildren<UIChatEmojiItem>();

        // Buttons already under the emoji bar's content are adopted into the serialized list,
        // skipping any that are already there.
        for (int i = 0; i < emo_button_array.Length; i++)
        {
            if (!emo_button_list.Contains(emo_button_array[i]))
            {
                emo_button_list.Add(emo_button_array[i]);
            }
        }

        int cur_count = emo_button_list.Count;

        // The button list is then resized to match emojiWordList, either by instantiating buttons
        // from the prefab or by hiding and removing the surplus.
        if (cur_count < emo_word_data.emojiWordList.Length)
        {
            for (int i = cur_count; i < emo_word_data.emojiWordList.Length; i++)
            {
                GameObject new_emo_button = Instantiate(emo_button_prefab, emo_bar_scrollrect.content);
                emo_button_list.Add(new_emo_button.GetComponent<UIChatEmojiItem>());
            }
        }
        else
        {
            // Each pass removes at index emojiWordList.Length, so the tail shrinks in place. For
            // example, 12 buttons and 10 words gives i = 10 and 11, each removing index 10, which
            // leaves 10 buttons.
            for (int i = emo_word_data.emojiWordList.Length; i < cur_count; i++)
            {
                FENRARIXHelper.SetActive(emo_button_list[emo_word_data.emojiWordList.Length].gameObject, false);
                emo_button_list.RemoveAt(emo_word_data.emojiWordList.Length);
            }
        }

        // Set Data
        for (int i = 0; i < emo_button_list.Count; i++)
        {
            // SetData also activates each button. This relies on the list now being exactly as
            // long as emojiWordList.
            emo_button_list[i].SetData(this, emo_word_data.emojiWordList[i]);
        }

        // Setting
        if (chat_place_holder != null)
        {
            // The original placeholder text is kept so OnDeselectInputText can restore it after
            // OnSelectInputText clears it.
            chat_holder_label = chat_place_holder.text;
        }

        if (hilight_frame != null)
        {
            FENRARIXHelper.SetActive(hilight_frame, false);
        }
    }

    /// <summary>
    /// Called by the input's onValueChanged and by SelectEmoticon. The send button only changes
    /// when the display text crosses between empty and non-empty, so continued typing does not
    /// replay the scale effect.
    /// </summary>
    private void OnValueChanged(string message)
    {
        string cover_msg = GetCovertEmoMessage(message);
        display_chat_txt.text = cover_msg;

        if (!string.IsNullOrEmpty(display_chat_txt.text) == true)
        {
            if (isActiveSendMessageButton == false)
            {
                ActivateSendMessageButton();
            }
        }
        else
        {
            if (isActiveSendMessageButton == true)
            {
                DeactivateSendMessageButton();
            }
        }
    }

    private void OnSubmit(string message)
    {
        // Escape pressed in the same frame cancels the submit, leaving the text and the field as
        // they are.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }

        // Both texts are cleared before the length check, so an over-limit message is dropped
        // rather than kept for editing.
        chat_input.text = string.Empty;
        display_chat_txt.text = string.Empty;

        if (!string.IsNullOrEmpty(message))
        {
            // Over characterLimit, only a top notification is shown and nothing is sent to CM.
            if (message.Length > chat_input.characterLimit)
            {
                AlertManager.Instance.ShowTopNotification(TextManager.GetText("text_over_limit_msg"), 1.5f);
            }
            else
            {
                CM.ChatRoom(message);
            }
        }

        chat_input.DeactivateInputField();

        if (isActiveSendMessageButton == true)
        {
            DeactivateSendMessageButton();
        }
    }

    /// <summary>
    /// Focusing the input adds a layer on top of the emoji bar, if it is open. Calling CheckPoint
    /// here lets a pending deselect counter advance.
    /// </summary>
    public void OnSelectChatInput(string message)
    {
        if (isShowEmoticonBar == true)
        {
            currentUIChatState = UIChatState.OpenThreePages;
        }
        else
        {
            currentUIChatState = UIChatState.OpenTwoPages;
        }

        if (m_deselectChatInputState != null)
        {
            m_deselectChatInputState.CheckPoint();
        }
    }

    /// <summary>
    /// Losing focus drops one layer. The first deselect creates the counter with a count of 1 and
    /// the finish callback; later deselects while it exists call CheckPoint on it instead.
    /// </summary>
    public void OnDeselectChatInput(string message)
    {
        if (isShowEmoticonBar == true)
        {
            currentUIChatState = UIChatState.OpenTwoPages;
        }
        else
        {
            currentUIChatState = UIChatState.OpenOnePage;
        }

        if (m_deselectChatInputState == null)
        {
            m_deselectChatInputState = new FENRARIXStateCounter(1, CallbackOnFinishDeselectChatInput);
        }
        else
        {
            m_deselectChatInputState.CheckPoint();
        }
    }

    private void OnHandleReceiveMessage(ChatBO chatBO)
    {
        // A newline is appended before conversion so that log entries can be joined by plain
        // concatenation. With showMessageTime, name P, time T and message "hi", the entry becomes
        // "<#FFFF80>P</color> <#00BFFF>T</color> : hi\n".
        string message = chatBO.message + "\n";
        string cover_msg = GetCovertEmoMessage(message);

        if (showMessageTime == true)
        {
            cover_msg = "<#FFFF80>" + chatBO.player_name + "</color> " + "<#00BFFF>" + chatBO.time + "</color> : " + cover_msg;
        }
        else
        {
            cover_msg = "<#FFFF80>" + chatBO.player_name + "</color> : " + cover_msg;
        }

        message_log_list.Add(cover_msg);

        // One entry is added per call, so removing one at most keeps the log at 30 entries.
        if (message_log_list.Count > max_message_log)
        {
            message_log_list.RemoveAt(0);
        }

        // The whole output text is rebuilt from the log on every message.
        chat_output.text = string.Empty;
        foreach (string msg in message_log_list)
        {
            chat_output.text += msg;
        }
    }

    private void OnScrollingMessages(Vector2 position)
    {
        // Reacts only when the scrollbar is active and the content overflows, meaning the handle
        // size is below 1.
        if (chat_output_scrollrect.verticalScrollbar.gameObject.activeSelf == true &&
            chat_output_scrollrect.verticalScrollbar.size < 1f)
        {
            isShowChatScrollBar = true;
            timeToShowChatScrollbar = 1.5f;

            if (showChatScrollBarCoroutine == null)
            {
                showChatScrollBarCoroutine = StartCoroutine(ShowChatScrollbar());
            }
        }
    }

    /// <summary>
    /// Shortcuts are replaced in list order with TMP sprite tags naming the asset and index. An
    /// earlier entry's replacement can therefore change text that a later, longer shortcut would
    /// have matched.
    /// </summary>
    public string GetCovertEmoMessage(string message)
    {
        string message_raw = message;
        foreach (EmojiWord emo_word in emo_word_data.emojiWordList)
        {
            message_raw = message_raw.Replace(emo_word.shortCut, "<sprite=\"" + emo_word.spriteAssetName + "\" index=" + emo_word.spriteCode + ">");
        }

        return message_raw;
    }

    private void OpenUIChat()
    {
        if (chat_btn != null)
        {
            chat_btn.SetDelay(0);
            chat_btn.MoveIn();
        }

        if (chat_input_fx != null)
        {
            chat_input_fx.MoveIn();
        }

        if (chat_output_fx != null)
        {
            chat_output_fx.MoveIn();
        }

        if (emo_bar_mask != null && chat_output_fx != null)
        {
            // The emoji bar mask sits 285 units to the right of the output panel's target
            // position; CloseUIChat moves it back to the panel's start position.
            emo_bar_mask.transform.localPosition = chat_output_fx.targetPosition + new Vector3(285f, 0, 0);
        }

        currentUIChatState = UIChatState.OpenOnePage;
        FENRARIXHelper.SetActive(wall_cloase_are_btn.gameObject, true);
    }

    private void CloseUIChat()
    {
        if (chat_btn != null)
        {
            chat_btn.SetDelay(0);
            chat_btn.MoveOut();
        }

        if (chat_input_fx != null)
        {
            chat_input_fx.MoveOut();
        }

        if (chat_output_fx != null)
        {
            chat_output_fx.MoveOut();
        }

        if (emo_bar_mask != null && chat_output_fx != null)
        {
            emo_bar_mask.transform.localPosition = chat_output_fx.startPosition;
        }

        chat_input.DeactivateInputField();

        currentUIChatState = UIChatState.Close;
        FENRARIXHelper.SetActive(wall_cloase_are_btn.gameObject, false);
        FENRARIXUnityDebug.Log("[UI]Chat Close UI Chat !!!", Color.red);
    }

    private void OpenEmoticonBar()
    {
        isShowEmoticonBar = true;

        // The emoji list scrolls back to the top every time the bar opens.
        emo_bar_scrollrect.verticalNormalizedPosition = 1f;
        currentUIChatState = UIChatState.OpenTwoPages;

        FENRARIXHelper.SetActive(emo_bar, isShowEmoticonBar);
        chat_emo_panel_fx.MoveIn();
        FENRARIXHelper.SetActive(wall_cloase_are_btn.gameObject, true);
    }

    private void CloseEmoticonBar()
    {
        isShowEmoticonBar = false;

        currentUIChatState = UIChatState.OpenOnePage;
        // emo_bar stays active until the move-out finishes. CallbackOnFinishClosingEmoticonBar
        // then hides it, unless the bar was reopened in the meantime.
        chat_emo_panel_fx.MoveOut();
    }

    /// <summary>
    /// Closes one layer per close-area click. OnePage closes the panel, and TwoPages closes the
    /// emoji bar if it is shown. In both states, an existing deselect counter gets a CheckPoint
    /// instead.
    /// </summary>
    private void CheckUIChatState()
    {
        switch (currentUIChatState)
        {
            case UIChatState.OpenOnePage:
                if (m_deselectChatInputState == null)
                {
                    CloseUIChat();
                }
                else
                {
                    m_deselectChatInputState.CheckPoint();
                }

                break;
            case UIChatState.OpenTwoPages:
                if (m_deselectChatInputState == null)
                {
                    if (isShowEmoticonBar == true)
                    {
                        CloseEmoticonBar();
                    }
                }
                else
                {
                    m_deselectChatInputState.CheckPoint();
                }

                break;
            case UIChatState.OpenThreePages:

                break;
        }
    }

    private void ActivateSendMessageButton()
    {
        if (sendmsg_btn_fx != null)
        {
            // The object is activated before ScaleIn. On deactivation it stays active until
            // CallbackOnFinishDeactivateSendMsgButton hides it.
            FENRARIXHelper.SetActive(sendmsg_btn_fx.gameObject, true);

            isActiveSendMessageButton = true;
            sendmsg_btn_fx.ScaleIn();
        }
    }

    private void DeactivateSendMessageButton()
    {
        if (sendmsg_btn_fx != null)
        {
            isActiveSendMessageButton = false;
            sendmsg_btn_fx.ScaleOut();
        }
    }

    public void SendMessage()
    {
        // Sends only when there is text and the send button is active. The button's flag follows
        // the display text through OnValueChanged.
        if (!string.IsNullOrEmpty(chat_input.text) && isActiveSendMessageButton == true)
        {
            OnSubmit(chat_input.text);
        }
    }

    public void SelectEmoticon(string emo_shortcut)
    {
        chat_input.text += emo_shortcut;
        // OnValueChanged is called directly to refresh the display text and the send button for
        // the appended shortcut.
        OnValueChanged(chat_input.text);
    }

    private IEnumerator ShowChatScrollbar()
    {
        if (chat_output_scrollbar_fx != null)
        {
            chat_output_scrollbar_fx.MoveIn();
        }

        // Example: a scroll sets the timer to 1.5. After 1 second it is 0.5, and after 2 seconds
        // it is -0.5, so the scrollbar moves out and the loop ends. A scroll in between resets the
        // timer to 1.5.
        WaitForSeconds waitTime = new WaitForSeconds(1f);
        while (isShowChatScrollBar)
        {
            yield return waitTime;

            timeToShowChatScrollbar--;
            if (timeToShowChatScrollbar <= 0)
            {
                isShowChatScrollBar = false;

                if (chat_output_scrollbar_fx != null)
                {
                    chat_output_scrollbar_fx.MoveOut();
                }
            }
        }

        // Cleared so that the next scroll after hiding starts a new coroutine.
        showChatScrollBarCoroutine = null;
    }

    public void CallbackOnFinishClosingEmoticonBar()
    {
        if (isShowEmoticonBar == false)
        {
            FENRARIXHelper.SetActive(emo_bar, false);
        }
    }

    public void CallbackOnFinishDeactivateSendMsgButton()
    {
        if (isActiveSendMessageButton == false && sendmsg_btn_fx != null)
        {
            FENRARIXHelper.SetActive(sendmsg_btn_fx.gameObject, false);
        }
    }

    /// <summary>
    /// Clearing the counter lets CheckUIChatState close layers again.
    /// </summary>
    private void CallbackOnFinishDeselectChatInput()
    {
        if (m_deselectChatInputState != null)
        {
            m_deselectChatInputState = null;
        }
    }

    public void OnSelectInputText()
    {
        if (chat_place_holder != null)
        {
            chat_place_holder.text = string.Empty;
        }

        FENRARIXHelper.SetActive(hilight_frame, true);
    }

    public void OnDeselectInputText()
    {
        if (chat_place_holder != null)
        {
            chat_place_holder.text = chat_holder_label;
        }

        FENRARIXHelper.SetActive(hilight_frame, false);
    }

    public void OnClickedOpenUIChat()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        // isClicking blocks re-entry. The action is synchronous, so the flag is set and cleared
        // within the same call.
        if (isClicking == false)
        {
            isClicking = true;

            OpenUIChat();

            isClicking = false;
        }
    }

    public void OnClickedCloseUIChat()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (isClicking == false)
        {
            isClicking = true;

            // With alwaysShowUI the panel is never closed here; only the close area is hidden and
            // the emoji bar closed.
            if (alwaysShowUI == true)
            {
                FENRARIXHelper.SetActive(wall_cloase_are_btn, false);

                if (isShowEmoticonBar == true)
                {
                    CloseEmoticonBar();
                }
            }
            else
            {
                CheckUIChatState();
            }

            isClicking = false;
        }
    }

    public void OnClickedEmoticonBarButton()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (isClicking == false)
        {
            isClicking = true;

            if (isShowEmoticonBar == false)
            {
                OpenEmoticonBar();
            }
            else
            {
                CloseEmoticonBar();
            }

            isClicking = false;
        }
    }
}
