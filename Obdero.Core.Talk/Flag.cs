/*
 * Colour tag held by each TalkNode; an unset flag reads Red.
 */
namespace Obdero.Core.Talk
{
    public enum Flag
    {
        Red, 
        Blue,
        Green,
        Yellow,
        Pink,
        Brown,
        White
    }
}
