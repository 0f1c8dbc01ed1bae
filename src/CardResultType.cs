// The kind of a hand; CardManager.GetCardResultType maps the server codes 1 to 6.
public enum CardResultType {
	NORMAL,
	STRAIGHT,
	ROYAL,
	KIND,
	POKEIGHT,
	POKNINE
}
