namespace Obdero.Core.Talk
{
    /// <summary>
    /// Pacing before a line; new nodes default to Normal.
    /// </summary>
    public enum TalkingDelay
    {
        Direct,
        Normal,
        Slow
    }
}
