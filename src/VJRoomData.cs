// A VJ room as the lobby's VJ room list shows it.
public class VJRoomData {
	public string create_time;
	public bool isOpen;
	public int maxBet;
	public int minBet;
	public int play_condition;
	public int room_like;
	public string room_pic;
	public int room_view;
	public int roomId;
	public string title;
	public int vj_uid;
	public int wacth_condition;
}
