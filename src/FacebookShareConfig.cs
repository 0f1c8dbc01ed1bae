using UnityEngine;

// The Facebook feed post that a viewer shares from a VJ room.
public class FacebookShareConfig : ScriptableObject {
	public string toId;
	public string linkUrl;
	public string linkName;
	public string linkCaption;
	public string linkDescription;
	public string pictureUrl;
	public string mediaSourceUrl;
}
