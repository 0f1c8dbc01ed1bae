/*
 * Builds the 52 card names of a standard deck, ordered by rank and then by suit.
 */
using System.Collections.Generic;

public class Desk {
	public List<string> cardsName;

	public Desk() {
		cardsName = new List<string>();
		string name = string.Empty;
		List<string> suits = new List<string>();
		suits.Add("C");
		suits.Add("D");
		suits.Add("H");
		suits.Add("S");

		// Ranks run A, 2 to 10, J, Q, K, with the suits C, D, H, S in turn; e.g. i 0 gives A_C,
		// A_D, A_H, A_S and i 9 gives 10_C.
		for (int i = 0; i < 13; i++) {
			foreach (string suit in suits) {
				if (i == 0) {
					name = "A";
				}
				else if (i == 10) {
					name = "J";
				}
				else if (i == 11) {
					name = "Q";
				}
				else if (i == 12) {
					name = "K";
				}
				else {
					// Uses i + 1 because index 0 is the ace.
					name = "" + (i + 1);
				}
				name = name + "_" + suit;
				cardsName.Add(name);
			}
		}
	}

	public int GetSize() {
		return cardsName.Count;
	}
}
