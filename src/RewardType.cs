// The kind of a reward.
public enum RewardType {
	CHIP,
	GOLD,
	ITEM
}
