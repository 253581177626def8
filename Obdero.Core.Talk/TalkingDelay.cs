namespace Obdero.Core.Talk
{
    /// <summary>
    /// Pacing before a line; new nodes default to Normal. Saved files hold the numbers, so the
    /// game's names share them: Medium is Normal, High is Slow; Direct waits nothing.
    /// </summary>
    public enum TalkingDelay
    {
        Direct,
        Normal,
        Slow,
        Small,
        Medium = Normal,
        High = Slow
    }
}
