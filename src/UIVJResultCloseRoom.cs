/*
 * Shows a closing summary for a room, with its room id, user id and formatted gift, follow and
 * view totals copied from a VJRoomBO. Start hides both the panel and its close-area button.
 * SetData fills the texts. Open shows both and scales the panel in, while Close hides the button
 * and scales the panel out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVJResultCloseRoom : MonoBehaviour {

	[Header("Content")]
	public Effect_Scaling content;
	public GameObject close_area_btn;

	[Header("Room data")]
	public Text roomId_txt;
	public Text uid_txt;

	[Header("User data")]
	public Text view_txt;
	public Text follow_txt;
	public Text gift_txt;

	int m_uid;
	int m_roomID;
	int m_total_gift;
	int m_total_view;
	int m_total_follow;

	// Use this for initialization
	void Start () {
		FENRARIXHelper.SetActive(content.gameObject, false);
		FENRARIXHelper.SetActive(close_area_btn, false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The three totals are formatted through ConvertCurrency, while both ids are shown as plain
	/// integer strings.
	/// </summary>
	public void SetData (VJRoomBO vjRoomBO)
	{
		m_uid = vjRoomBO.vj_uid;
		m_roomID = vjRoomBO.room_id;
		m_total_gift = vjRoomBO.room_vj_gift_total;
		m_total_follow = vjRoomBO.room_vj_follow;
		m_total_view = vjRoomBO.room_vj_view;

		roomId_txt.text = m_roomID.ToString();
		uid_txt.text = m_uid.ToString();
		gift_txt.text = FENRARIXHelper.ConvertCurrency(m_total_gift);
		follow_txt.text = FENRARIXHelper.ConvertCurrency(m_total_follow);
		view_txt.text = FENRARIXHelper.ConvertCurrency(m_total_view);
	}

	public void Open ()
	{
		FENRARIXHelper.SetActive(content.gameObject, true);
		FENRARIXHelper.SetActive(close_area_btn, true);
		content.ScaleIn();
	}

	/// <summary>
	/// The panel is left active here so that its scale-out animation can play.
	/// </summary>
	public void Close ()
	{
		FENRARIXHelper.SetActive(content.gameObject, true);
		FENRARIXHelper.SetActive(close_area_btn, false);
		content.ScaleOut();
	}

	public void OnClickedCloseApplication ()
	{
		// Application.Quit ends a built player; inside the Unity editor it does nothing.
		Application.Quit();
	}

	public void OnClickedTest ()
	{
	}
}
