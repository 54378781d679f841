/// <summary>
/// Enumeration of App purchase types.
/// </summary>
public enum AppType
{
    /// <summary>
    /// Implicit ordinals 0 and 1, so reordering these members swaps their numbers.
    /// </summary>
    GooglePlay_iOsFree,
    Amazon_iOsFull
}
