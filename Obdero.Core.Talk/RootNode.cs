/*
 * TalkNode subtype that adds only a CharacterName string.
 */
namespace Obdero.Core.Talk
{
    public class RootNode : TalkNode
    {
        public RootNode(TalkGraph graph) : base(graph) { }

        public string CharacterName { get; set; }
    }
}
