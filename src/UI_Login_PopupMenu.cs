/*
 * Login menu, set up each time it is enabled. Unless LoginManager reports an auto login, it shows
 * either a single start button or the guest and Facebook buttons with a scale-in animation. With
 * an auto login in normal run mode, it logs in directly instead. Which button layout appears
 * depends on LoginManager's static failure flags and on whether the GAMEACCOUNTUID key is stored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_Login_PopupMenu : MonoBehaviour
{

    #region BUTTON COMPONENT-----------------------

    #region Guest
    /// <summary>
    /// Guest按鈕物件
    /// </summary>
    [SerializeField]
    private GameObject guestButton;

    #endregion

    #region Facebook
    /// <summary>
    /// Facebook按鈕物件
    /// </summary>
    [SerializeField]
    private GameObject facebookButton;
    #endregion

    #region Start
    /// <summary>
    /// Start按鈕物件
    /// </summary>
    [SerializeField]
    private GameObject startGameButton;

    /// <summary>
    /// Start按鈕文字
    /// </summary>
    [SerializeField]
    private Text startGameText;
    #endregion

    #endregion

    /// <summary>
    /// 登入腳本
    /// </summary>
    [SerializeField]
    private LoginManager loginManager;

    #region Animation Setting
    //ANIMATION-----------------------

    /// <summary>
    /// 動畫曲線
    /// </summary>
    [SerializeField]
    private AnimationCurve setting_AnimationCurve = null;

    /// <summary>
    /// 動畫時間
    /// </summary>
    [SerializeField]
    private float setting_AnimationTime = 0.3f;

    //ANIMATION-----------------------
    private Vector3 temp_Vector3;

    #endregion

    private IEnumerator PlayAnimation()
    {
        if (!loginManager.AutoLogin_Check())
        {
            //登入失敗並且是Normal模式顯示指定按鈕
            if (LoginManager.isLoginFail && !LoginManager.isFBLoginFail && PlayerPrefs.HasKey("GAMEACCOUNTUID"))
            {
                // Only the start button remains, labelled with the localized taptostart text.
                FENRARIXHelper.SetActive(guestButton, false);
                FENRARIXHelper.SetActive(facebookButton, false);

                FENRARIXHelper.SetActive(startGameButton, true);

                startGameText.text = TextManager.GetText("taptostart");
            }
            else
            {
                //執行時間計數
                float _timeCounter = 0f;
                // Multiplying by the inverse turns elapsed seconds into curve time from 0 to about
                // 1. With a 0.3 second duration and 0.15 seconds elapsed, the curve is sampled at
                // 0.5.
                float _inverseAnimationTime = 1 / setting_AnimationTime;

                float _sizeValue = 0;

                FENRARIXHelper.SetActive(guestButton, true);
                FENRARIXHelper.SetActive(facebookButton, true);

                FENRARIXHelper.SetActive(startGameButton, false);

                // Vector3.forward is (0, 0, 1), so the buttons start with zero width and height
                // while z stays 1.
                guestButton.transform.localScale = Vector3.forward;
                facebookButton.transform.localScale = Vector3.forward;

                while (_timeCounter <= setting_AnimationTime)
                {
                    _timeCounter += Time.deltaTime;

                    _sizeValue = setting_AnimationCurve.Evaluate(_timeCounter * _inverseAnimationTime);

                    temp_Vector3.z = 1f;
                    temp_Vector3.x = _sizeValue;
                    temp_Vector3.y = _sizeValue;

                    guestButton.transform.localScale = temp_Vector3;
                    facebookButton.transform.localScale = temp_Vector3;

                    yield return null;
                }

                // The last frame can overshoot the duration, so the scale is set to exactly one
                // after the loop.
                guestButton.transform.localScale = Vector3.one;
                facebookButton.transform.localScale = Vector3.one;
            }
        }
        else
        {
            //自動登入
            if (GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
            {
                FENRARIXUnityDebug.Log("AUTO LOGIN ACTIVATED : ", Color.magenta);
                loginManager.AutoLogin_Login();
                yield return null;
            }
        }
    }

    private void OnEnable()
    {
        // Runs the check and animation on every enable; disabling the object stops a coroutine
        // that is still running.
        StartCoroutine("PlayAnimation");
    }
}
