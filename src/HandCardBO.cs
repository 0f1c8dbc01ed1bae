using System.Collections.Generic;

// The cards in a player's hand and their score; type is the server's hand type code (1 to 6).
public class HandCardBO {
	public int card_length;
	public int score_point;
	public int suit_point;
	public int double_reward;
	public int type;
	public List<CardBO> cardsBO;
}
