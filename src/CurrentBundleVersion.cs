/// <summary>
/// Holds the asset bundle version as one compile-time string.
/// </summary>
public static class CurrentBundleVersion
{
    public const string Version = "1.4.0";
}
