using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Drives the tutorial pages in sequence. isClicking blocks further Next clicks until OnShowed
/// clears it.
/// </summary>
public class TutorialController : MonoBehaviour
{
    //
    // Private Values
    //
    int indexPage = 0;
    bool isClicking = false;
    private const string message_tutorial_lobby_key = "LOBBY_TUTORIAL_MSG";
    private const string message_tutorial_vjgameplay_key = "GAMEPLAY_TUTORIAL_MSG";

    //
    // Edit On Inspector
    //
    [Header("Text list")]
    public Text[] texts;
    [Header("Page")]
    public TutorialPage[] tutorialPages;

    [Header("Skip"), Space(5)]
    public Canvas skipCanvas;
    public UnityEvent onSkipEvent;

    [Header("Config")]
    public bool inLobby;
    public bool inVJGameplay;

    

    void Awake()
    {
        Initialize();

        HideAll();
    }

    /// <summary>
    /// ***Must be First Player***
    /// *-กำหนดค่า Text ให้กับประตัว UI Text บน Scene นั้นๆ
    /// *-กำหนดค่าต่างๆของ TutorialPage
    /// </summary>
    public void Initialize()
    {
        int index = 0;
        string message_type = string.Empty;
        // HideSkip reads skipCanvas directly, so skipCanvas must be assigned before Awake runs.
        HideSkip();

        if (inLobby)
        {
            message_type = message_tutorial_lobby_key;
        }
        if (inVJGameplay)
        {
            message_type = message_tutorial_vjgameplay_key;
        }
        if (string.IsNullOrEmpty(message_type))
        {
            message_type = message_tutorial_vjgameplay_key;
        }

        if (texts != null && texts.Length > 0)
        {

            for (int i = 0; i < texts.Length; i++)
            {
                index = i + 1;
                if (texts[i] != null)
                {
                    texts[i].text = TextManager.GetText(message_type + index);
                }
            }
        }

        if (tutorialPages != null && tutorialPages.Length > 0)
        {
            foreach (var page in tutorialPages)
            {
                page.Init();
            }
        }
    }
    /// <summary>
    /// *** หยุดการทำงานการคลิก ***		
    /// *เช่น ระหว่างการแอนิเมชั่นแสดง แบ็คกราวน์
    /// </summary>
    public void Pause()
    {
        isClicking = true;
    }
    /// <summary>
    /// *** แสดงผลหน้าแรกของ Tutorial ***		
    /// *ตัว Event สำหรับเรียกใช้หลังจาก Initialize
    /// </summary>
    public void FirstPage()
    {
        if (tutorialPages != null && tutorialPages.Length > 0)
        {
            indexPage = 1;
            HideAll();
            tutorialPages[indexPage - 1].DisableObject();
            tutorialPages[indexPage - 1].Show();
        }
    }
    /// <summary>
    /// *** แสดงผลหน้าถัดไปของ Tutorial ***		
    /// *ตัว Event สำหรับ Next/Skip/Return
    /// </summary>
    public void NextPage()
    {
        // Does nothing on the last page, so extra Next clicks are ignored there.
        if (tutorialPages != null && tutorialPages.Length > 0 && indexPage < tutorialPages.Length)
        {
            indexPage++;
            HideAll();
            tutorialPages[indexPage - 1].DisableObject();
            tutorialPages[indexPage - 1].Show();
        }
    }
    /// <summary>
    /// *** ซ่อนผลการแสดง Tutorial ทุกหน้า***		
    /// *ตัว Event สำหรับเตรียมการแสดงผล
    /// </summary>
    public void HideAll()
    {
        if (tutorialPages != null && tutorialPages.Length > 0)
        {
            foreach (var page in tutorialPages)
            {
                page.Hide();
            }
            // Skip is hidden only when pages exist.
            HideSkip();
        }
    }
    /// <summary>
    /// *** แสดงผลการแสดงปุ่ม SKIP ***		
    /// *แสดงผลปุ่ม SKIP มุมล่างขวาจอ
    /// </summary>
    public void ShowSkip()
    {
        if (!skipCanvas.enabled)
        {
            skipCanvas.enabled = true;
        }
    }
    /// <summary>
    /// *** ซ่อนผลการแสดงปุ่ม SKIP ***		
    /// *ซ่อนผลปุ่ม SKIP มุมล่างขวาจอ
    /// </summary>
    public void HideSkip()
    {
        if (skipCanvas.enabled)
        {
            skipCanvas.enabled = false;
        }
    }
    /// <summary>
    /// ***Event : เรียกเมื่อกำหลังคลิกเพื่อแสดง TutorialPage ต่อๆไป***
    /// </summary>
    public void OnClickedNextPage()
    {
        // Only the first click gets through. Later clicks are ignored until OnShowed resets the
        // flag.
        if (!isClicking)
        {
            isClicking = true;
            NextPage();
        }
    }

    /// <summary>
    /// ***Event : เรียกเมื่อพื้นหลัง TutorialPage แสดงเสร็จ***
    /// </summary>
    public void OnShowed()
    {
        isClicking = false;
    }
        

    /// <summary>
    /// ***เหตุการเมื่อกดปุ่มข้าม***
    /// *ให้ตัว onSkipEvent เพื่อจะทำ
    /// </summary>
    public void OnPressSkipEvent()
    {
        if (onSkipEvent != null)
        {
            onSkipEvent.Invoke();
        }
    }
}
