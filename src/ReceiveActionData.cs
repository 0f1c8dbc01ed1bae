// The target of a thrown action: the chair and the item thrown.
public class ReceiveActionData {
	public int chairNumber;
	public ItemBO itemBO;
	public int uid;
}
