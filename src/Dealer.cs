/// <summary>
/// Holds a dealer kind, which starts as Normal; the other option is VJMode.
/// </summary>
public class Dealer {
    public enum DealerType { VJMode, Normal };
    public DealerType type;

    public Dealer() {
        type = DealerType.Normal;
    }
}
