using System.Collections.Generic;

// A game room as the servers send it; game_state is the server's table state code.
public class GameRoomDataBO {
	public string title;
	public int limit_player_chip;
	public int room_id;
	public int password;
	public int min_buyin;
	public int max_buyin;
	public int min_bet_chip;
	public int current_player_sitting;
	public int max_seat;
	public int dealer_seat_position;
	public int seat_length;
	public List<UserDataBO> userDatas;
	public int mode;
	public int min_player;
	public int current_seat_position;
	public int game_state;
	public string stream_url;
	public int max_bet_chip;
}
