// A room as the lobby's room list shows it.
public class RoomData {
	public int currentSittedSize;
	public bool hasPassword;
	public int maxBet;
	public int maxBuyin;
	public int maxPlayerSize;
	public int minBet;
	public int minBuyin;
	public int roomId;
}
