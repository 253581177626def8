/*
 * Text holder for nodes and answers; TextContent starts out null.
 */
namespace Obdero.Core.Talk
{
    public class TalkContent
    {
        public string TextContent { get; set; }

        public TalkContent(){}
    }
}
