// A chat message of a room.
public class ChatBO {
	public int uid;
	public string player_name;
	public string message;
	public string time;
}
