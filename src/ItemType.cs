// The kind of an item; the name goes to analytics.
public enum ItemType {
	None,
	Chip,
	Charm,
	Icon,
	Label,
	VIP,
	GChip,
	Ticket,
	Diamon,
	Box,
	Use
}
