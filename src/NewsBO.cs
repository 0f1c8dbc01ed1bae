// A news entry of the lobby.
public class NewsBO {
	public int id;
	public string imagePath;
	public string url;
}
