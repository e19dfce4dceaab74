public class Twenty48Data {
    /// <summary>
    /// Seconds.
    /// </summary>
    public const float IntervalTime = 0.3f;
}
