// One card as the room server sends it.
public class CardBO {
	public int card_id;
	public int card_suit;
	public string name;
}
