using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_LobbyBackground : MonoBehaviour
{
    #region UI Object Variable

    [SerializeField]
    private Image ui_StaticBackground_Image;
    [SerializeField]
    private Image ui_AnimateBackground_Image;
    [SerializeField]
    private Animator ui_Animator;

    [Space(5)]
    [SerializeField]
    private Sprite setting_Type1Background_Sprite;
    [SerializeField]
    private Sprite setting_Type2Background_Sprite;
    [SerializeField]
    private Sprite setting_Type3Background_Sprite;
    #endregion

    #region Settings Variable
    /// <summary>
    /// These names must match the state names in the Animator controller.
    /// </summary>
    private const string setting_AnimationState_MoveFromLeft_Name = "MoveFromLeft";
    private const string setting_AnimationState_MoveFromRight_Name = "MoveFromRight";
    private const string setting_AniamtionState_Idle_Name = "Idle";
    #endregion

    #region In-Game Class Variable

    private int currentPlayAnimation;
    #endregion

    #region Action Method
    /// <summary>
    /// This method is used to play the animate animation to move and play the target background on screen
    /// </summary>
    /// <param name="_index">The Target index that want to play on screen </param>
    public void MoveTo(int _index)
    {
        string temp_StateName = string.Empty;

        // Moving to a higher index plays MoveFromRight, a lower index plays MoveFromLeft, and the
        // same index returns without doing anything.
        switch (currentPlayAnimation.CompareTo(_index))
        {
            case -1:
                temp_StateName = setting_AnimationState_MoveFromRight_Name;
                break;
            case 0:
                return;
            case 1:
                temp_StateName = setting_AnimationState_MoveFromLeft_Name;
                break;
        }

        // The static image is set to the outgoing background before the animation starts, so it
        // shows behind the moving image. This call must stay before currentPlayAnimation is
        // updated.
        ForceStop();
        // Layer 0 starts at normalized time 0, which restarts the state even if it is already
        // playing.
        ui_Animator.Play(temp_StateName, 0, 0f);
        currentPlayAnimation = _index;

        //Set Animate Sprite
        switch (_index)
        {
            case 0:
                ui_AnimateBackground_Image.sprite = setting_Type1Background_Sprite;
                break;
            case 1:
                ui_AnimateBackground_Image.sprite = setting_Type2Background_Sprite;
                break;
            case 2:
                ui_AnimateBackground_Image.sprite = setting_Type3Background_Sprite;
                break;
        }
    }
    #endregion

    #region Internal - Method
    /// <summary>
    /// This method is used to force to change the static background
    /// </summary>
    private void ForceStop()
    {
        SetFinishSprite();
    }
    /// <summary>
    /// This method is used to set static background to the current play index
    /// </summary>
    private void SetFinishSprite()
    {
        switch (currentPlayAnimation)
        {
            case 0:
                ui_StaticBackground_Image.sprite = setting_Type1Background_Sprite;
                break;
            case 1:
                ui_StaticBackground_Image.sprite = setting_Type2Background_Sprite;
                break;
            case 2:
                ui_StaticBackground_Image.sprite = setting_Type3Background_Sprite;
                break;
        }
    }
    /// <summary>
    /// This method is used to any task when the animation are finish
    /// </summary>
    private void AnimationFinish()
    {
        SetFinishSprite();
    }
    #endregion
}
