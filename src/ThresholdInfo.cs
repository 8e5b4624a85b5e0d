/// <summary>
/// Stores three integer thresholds, one per star count, without checking their order.
/// </summary>
public class ThresholdInfo
{
    public int oneStarThreshold;
    public int twostarthreshold;
    public int threestarthreshold;
}
