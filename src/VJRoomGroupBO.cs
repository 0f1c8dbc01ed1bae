using System.Collections.Generic;

// The list of VJ rooms as the lobby sends it.
public class VJRoomGroupBO {
	public int size;
	public List<VJRoomBO> vjRoomBOList = new List<VJRoomBO>();
}
