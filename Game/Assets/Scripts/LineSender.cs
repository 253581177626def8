/// <summary>
/// Two-value tag for a line's sender: Me or Other.
/// </summary>
public enum LineSender
{
    Me,
    Other,
}
