/// <summary>
/// Serializable min and max bounds for sum cost, row count and rate chip within one chip group.
/// </summary>
[System.Serializable]
public class ChipStackGroup {
	public int group_chip;
	public int min_sum_cost;
	public int max_sum_cost;
	public int min_row;
	public int max_row;
	public int min_rate_chip;
	public int max_rate_chip;
}
