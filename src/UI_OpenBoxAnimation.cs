using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This class is use to Trigger the open box particle in the animation
/// </summary>
public class UI_OpenBox_AnimationScript : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem ui_ParticleEffect;
    [SerializeField]
    private AudioSource ui_ParticleSound;
    /// <summary>
    /// This method is used to trigger the open box particle effect
    /// </summary>
    public void PlayParticle()
    {
        ui_ParticleEffect.Play();
        ui_ParticleSound.Play();
    }

    /// <summary>
    /// This method is used to trigger when the animation finish
    /// </summary>
    public void FinishAnimation()
    {
        UI_OpenBoxAnimation.ClosePage();
    }
}

/// <summary>
/// UI Page - Open Box Animation
/// This page is use to show the open box animation
/// It also responsible to get some of the date for the item that got from open the box
/// </summary>
public class UI_OpenBoxAnimation : UI_Page_BasicAnimation<UI_OpenBoxAnimation>
{
    #region UI Object

    [Header("UI Object")]
    [SerializeField]
    private Animator ui_Animator;

    [Space(5)]
    [SerializeField]
    private SpriteRenderer ui_SpriteBox;
    [SerializeField]
    private SpriteRenderer ui_SpriteBoxB;
    [SerializeField]
    private SpriteRenderer ui_SpriteTopBox;

    #endregion

    #region Class Varaible
    /// <summary>
    /// Store the data of the item that got from open the box
    /// </summary>
    private PopupItemList_ItemData[] temp_ItemList;
    #endregion

    #region Box Sprite Variable
    // All of sprite variable are used to store the sprite for display when the open box is playing
    [Header("Box Sprite")]
    [SerializeField]
    private Sprite box1_Box;
    [SerializeField]
    private Sprite box1_BoxB;
    [SerializeField]
    private Sprite box1_TopBox;

    [Space(5)]
    [SerializeField]
    private Sprite box2_Box;
    [SerializeField]
    private Sprite box2_BoxB;
    [SerializeField]
    private Sprite box2_TopBox;

    [Space(5)]
    [SerializeField]
    private Sprite box3_Box;
    [SerializeField]
    private Sprite box3_BoxB;
    [SerializeField]
    private Sprite box3_TopBox;

    [Space(5)]
    [SerializeField]
    private Sprite box4_Box;
    [SerializeField]
    private Sprite box4_BoxB;
    [SerializeField]
    private Sprite box4_TopBox;
    #endregion

    #region In-Game variable
    // All of sprite variable are used to store the sprite for display when the open box is playing
    private Sprite temp_Sprite1;
    private Sprite temp_Sprite2;
    private Sprite temp_Sprite3;

    #endregion

    #region Class
    #region Behaviour

    /// <summary>
    /// Access Method for open the page.
    /// This Method get the item id and item list as it parameter
    /// The item id is used to get the target sprite for show, and the item list is use to store the item that got from the box
    /// The item list is used to show on a popup after the animation page is closed
    /// </summary>
    /// <param name="boxID">An id that indicated which box it is (available box id : 901 - 904)</param>
    /// <param name="_temp_ItemList">The PopupItemList_ItemData[] that store the item that got from the target box</param>
    public void OpenPage(int boxID, PopupItemList_ItemData[] _temp_ItemList)
    {
        // Any box id outside 901 to 904 falls back to the first box's sprites.
        GetSprite(boxID, out temp_Sprite1, out temp_Sprite2, out temp_Sprite3);

        ui_SpriteBox.sprite = temp_Sprite1;
        ui_SpriteBoxB.sprite = temp_Sprite2;
        ui_SpriteTopBox.sprite = temp_Sprite3;

        //Store Data
        temp_ItemList = _temp_ItemList;

        //Open Page
        OpenPage();
    }

    /// <summary>
    /// This method is use to close the page immediatly
    /// </summary>
    public void ForceClosePage()
    {
        // The animator is disabled first so the box animation stops before the page closes.
        ui_Animator.enabled = false;
        ClosePage();
    }
    #endregion

    #region Internal_Behaviour (Method)
    protected override void Internal_OpenPage()
    {
        //Enable page content
        content.SetActive(true);
        //Set callback
        SetClosePageCallBack(CloseCallBack);

        //Trigger the animator to start play animation
        ui_Animator.enabled = true;
        // The "Box4" state is played no matter which box was chosen; only the sprites change
        // between boxes.
        ui_Animator.Play("Box4");

        //Superclass open page invoke the open page
        base.Internal_OpenPage();
    }

    private int CloseCallBack()
    {
        //Disable the page content
        content.SetActive(false);
        //Refresh the inventory ui
        UI_Page<UIInventory>.instance.RefreshPage();
        //Refresh the lobby ui
        LobbyManager.Instance.RefreshLobbyUI();
        //Open the popup
        UI_PopupItemList.OpenPage(temp_ItemList);
        // The reference is cleared after the popup has been given the list, so a later close
        // cannot show the same items again.
        temp_ItemList = null;

        return 1;
    }

    #endregion

    #region Internal - Method
    /// <summary>
    /// Get the target sprite that use for display in the page show
    /// </summary>
    /// <param name="_boxID">This id is use to indicate which sprite that it want to show</param>
    /// <param name="_box">return sprite</param>
    /// <param name="_boxB">return sprite</param>
    /// <param name="_topBox">return sprite</param>
    private void GetSprite(int _boxID, out Sprite _box, out Sprite _boxB, out Sprite _topBox)
    {
        switch (_boxID)
        {
            // Case 901 - 904 is used to indicate that its a target box id
            case 901:

                //Store the box image sprite
                _box = box1_Box;
                _boxB = box1_BoxB;
                _topBox = box1_TopBox;
                break;

            case 902:

                //Store the box image sprite
                _box = box2_Box;
                _boxB = box2_BoxB;
                _topBox = box2_TopBox;
                break;

            case 903:

                //Store the box image sprite
                _box = box3_Box;
                _boxB = box3_BoxB;
                _topBox = box3_TopBox;
                break;

            case 904:

                //Store the box image sprite
                _box = box4_Box;
                _boxB = box4_BoxB;
                _topBox = box4_TopBox;
                break;

            // For some error that not handle, set return value as the first sprite
            default:
                _box = box1_Box;
                _boxB = box1_BoxB;
                _topBox = box1_TopBox;
                break;
        }
    }
    #endregion

    #region Access - Method
    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_CloseButton_Click()
    {
        ForceClosePage();
    }
    #endregion
    #endregion
}
