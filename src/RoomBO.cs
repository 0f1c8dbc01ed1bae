using System.Collections.Generic;

// The room list the lobby sends; room_id is the reply's first byte.
public class RoomBO {
	public int room_id;
	public int size;
	public List<GameRoomDataBO> roomDataBOList = new List<GameRoomDataBO>();
}
