/*
 * TalkNode subtype that adds only a free-text EndingType string.
 */
namespace Obdero.Core.Talk
{
    public class EndingNode : TalkNode
    {
        public EndingNode(TalkGraph graph) : base(graph)
        {

        }

        public string EndingType { get; set; }

    }
}
