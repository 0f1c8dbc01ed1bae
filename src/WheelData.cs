// A slot of the wheel of fortune: the multiplier it pays and the angles where the wheel may stop on it.
[System.Serializable]
public class WheelData {
	public int double_reward;
	public float[] radius;
}
