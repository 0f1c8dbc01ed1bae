// The score of a hand as the table shows it.
public class ScoreCard {
	public int chairNumber;
	public int doubleReward;
	public string name;
	public int scorePoint;
	public int size;
	public int suitPoint;
	public CardResultType type;
}
