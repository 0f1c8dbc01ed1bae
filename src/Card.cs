/// <summary>
/// Immutable card record holding an id, a name, a point value and a suit point, set once by the
/// constructor and exposed only through read-only properties.
/// </summary>
public class Card {
	
	string name;
	int card_id;
	int point;
	int suitPoint;
	
	public Card (int card_id, string cardName, int point, int suitPoint){
		this.card_id = card_id;
		this.name = cardName;
		this.point = point;
		this.suitPoint = suitPoint;
	}

	public string Name {
		get { return this.name; }
	}

	public int CardID {
		get { return this.card_id; }
	}
	
	public int Point {
		get { return this.point; }
	}
	
	public int SuitPoint {
		get { return this.suitPoint; }
	}

}
