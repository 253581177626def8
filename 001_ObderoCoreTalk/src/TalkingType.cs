namespace Obdero.Core.Talk
{
    /// <summary>
    /// Delivery style of a line; new nodes default to Normal.
    /// </summary>
    public enum TalkingType
    {
        Normal,
        Hesitating,
        Long
    }
}
