// One room setting of a room group in the room configuration file.
public class RoomConfig {
	public int id;
	public int limit_player_chip;
	public int max_bet;
	public int max_buyin;
	public int min_bet;
	public int min_buyin;
}
