using System.Collections.Generic;

// A group of rooms as the lobby sends it.
public class RoomGroupBO {
	public int group_size;
	public List<GameRoomDataBO> roomDataBOList = new List<GameRoomDataBO>();
}
