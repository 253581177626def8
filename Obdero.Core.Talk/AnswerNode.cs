/*
 * One reply offered on a talk node, with its text, karma effect and links; TalkGraph.Connect
 * records which node choosing it leads to.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obdero.Core.Talk
{
    public class AnswerNode
    {
        public AnswerNode()
        {
            Links = new List<NodeLink>();
            Content = new TalkContent();
        }

        public string Title { get; set; }

        public TalkContent Content { get; set; }

        /// <summary>
        /// TalkNode's constructor sets this to the owning node; Connect then overwrites it with the
        /// target node.
        /// </summary>
        public TalkNode TalkNode { get; set; }

        public Guid TalkNodeId { get; set; }

        public Karma Karma { get; set; }

        public List<NodeLink> Links { get; set; }

        [JsonIgnore]
        public object UIElement { get; set; }

        public void AddEdge(NodeLink link)
        {
            this.Links.Add(link);
        }
    }
}
