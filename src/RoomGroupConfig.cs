using System.Collections.Generic;

// A room group of the room configuration file.
public class RoomGroupConfig {
	public int group_limit_player_chip;
	public string group_title;
	public int groupId;
	public List<RoomConfig> roomConfig;
}
