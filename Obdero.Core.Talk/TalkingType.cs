namespace Obdero.Core.Talk
{
    /// <summary>
    /// Delivery style of a line; new nodes default to Normal. Saved files hold the numbers, so the
    /// game's names share them: Simple is Normal, Display is Hesitating.
    /// </summary>
    public enum TalkingType
    {
        Normal,
        Hesitating,
        Long,
        Simple = Normal,
        Display = Hesitating
    }
}
