/*
 * Base node of a talk graph: a line of content with delivery settings, three answer slots, and
 * every NodeLink touching it, whether incoming or outgoing. Links is filled by NodeLink's
 * constructor and emptied through RemoveEdge. The constructor records the graph but doesn't add
 * the node to the graph's Nodes list. UI handles are left out of JSON serialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obdero.Core.Talk
{
    public class TalkNode
    {
        public TalkNode(TalkGraph graph)
        {
            TalkingType = TalkingType.Normal;
            TalkingDelay = TalkingDelay.Normal;
            TalkGraph = graph;
            Content = new TalkContent();
            Links = new List<NodeLink>();
            Answers = new List<AnswerNode>();
            // Each new node starts with three blank answers that point back here until Connect
            // retargets them.
            Answers.Add(new AnswerNode() { TalkNode = this });
            Answers.Add(new AnswerNode() { TalkNode = this });
            Answers.Add(new AnswerNode() { TalkNode = this });
            Id = Guid.NewGuid();
        }

        public Guid Id { get; set; }
        public List<TalkNode> MasterNodes { get; set; }
        public TalkContent Content { get; set; }
        public List<AnswerNode> Answers { get; set; }
        public TalkingType TalkingType { get; set; }
        public TalkingDelay TalkingDelay { get; set; }
        public TypeClass TypeClass { get; set; }
        public int? Chrono { get; set; }
        /// <summary>
        /// Set only by TalkGraph.Connect for answerless links; UnansweredNodeId mirrors its Id.
        /// </summary>
        public TalkNode UnansweredNode { get; set; }
        public Guid UnansweredNodeId { get; set; }
        [JsonIgnore]
        public object UnansweredNodeUI { get; set; }
        public Flag Flag { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public bool StartFromHere { get; set; }
        public List<NodeLink> Links { get; set; }
        [JsonIgnore]
        public object UIElement { get; set; }
        /// <summary>
        /// Only code in this assembly can move a node to another graph.
        /// </summary>
        public TalkGraph TalkGraph { get; internal set; }
        public string NotificationTitle { get; set; }
        public string NotificationContent { get; set; }

        public void AddEdge(NodeLink link)
        {
            this.Links.Add(link);
        }

        /// <summary>
        /// Does nothing when the link is absent; TalkGraph.Disconnect calls it on both ends.
        /// </summary>
        public void RemoveEdge(NodeLink link)
        {
            if (this.Links.Contains(link))
            {
                this.Links.Remove(link);
            }
        }
    }

    /// <summary>
    /// Pairs a .NET Type with a display name and a colour string.
    /// </summary>
    public class TypeClass
    {
        public Type Type { get; set; }
        public string DisplayName { get; set; }
        public string Color { get; set; }
    }
}
