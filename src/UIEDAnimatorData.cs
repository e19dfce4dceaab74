/// <summary>
/// Holds the enable and disable kinds that page animators take.
/// </summary>
public class UIEDAnimatorData {
    public enum AniType { Enable, Disable }
}
