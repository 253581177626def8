/*
 * A directed edge from one TalkNode to another, optionally through an answer, keeping both object
 * references and their Ids. Each link is registered in both endpoints' Links lists, so a node sees
 * incoming and outgoing edges together.
 */
using System;

namespace Obdero.Core.Talk
{
    public class NodeLink
    {
        public TalkNode To { get; set; }
        public AnswerNode Answer { get; set; }
        public TalkNode From { get; set; }
        public TalkGraph Graph { get; set; }
        public Guid FormId { get; set; }
        public Guid ToId { get; set; }
        public bool ChronoLink { get; set; }

        public NodeLink()
        {

        }

        /// <summary>
        /// The argument order is reversed: input becomes To and output becomes From. graph.Edges is
        /// not updated here; TalkGraph.Connect does that.
        /// </summary>
        public NodeLink(TalkNode input, TalkNode output, AnswerNode answer, TalkGraph graph)
        {
            this.From = output;
            this.To = input;
            this.FormId = output.Id;
            this.ToId = input.Id;
            this.Answer = answer;
            this.Graph = graph;
            this.From.AddEdge(this);
            this.To.AddEdge(this);
        }

    }
}
