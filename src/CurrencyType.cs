// What a price is paid in; the name goes to analytics. Coin and Diamon are the currency byte of the
// auto-buy packet (1 chip, 2 gold); Diamond, Coin and Chip also name the tab the auto-buy shop opens
// (0 in-app, where diamonds are bought; 1 chips).
public enum CurrencyType {
	Diamond = 0,
	Coin = 1,
	Diamon = 2,
	Cash = 3,
	Chip = 0
}
