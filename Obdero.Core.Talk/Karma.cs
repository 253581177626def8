/*
 * Direction of an answer's karma effect, stored as plus or minus one.
 */
namespace Obdero.Core.Talk
{
    public enum Karma
    {
        Increase = 1,
        Decrase = -1,
    }
}
