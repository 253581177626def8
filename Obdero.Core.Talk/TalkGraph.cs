/*
 * Holds a conversation's nodes and edges and is where edges are made and removed. Connect builds a
 * NodeLink, which registers itself on both nodes, then adds it to Edges and records the target
 * either on the answer or on the source node.
 */
using System;
using System.Collections.Generic;

namespace Obdero.Core.Talk
{
    public class TalkGraph
    {
        public TalkGraph()
        {
            Nodes = new List<TalkNode>();
            Edges = new List<NodeLink>();
            Id = Guid.NewGuid();
        }

        public List<TalkNode> Nodes { get; set; }
        public List<NodeLink> Edges { get; set; }
        public Guid Id { get; set; }
        public string FilePath { get; set; }

        public NodeLink Connect(TalkNode output, TalkNode input, AnswerNode answer)
        {
            var edge = new NodeLink(input, output, answer, this);
            // A null answer marks a ChronoLink and makes input the output node's unanswered
            // successor, replacing any earlier one.
            if(answer == null)
            {
                edge.ChronoLink = true;
                output.UnansweredNode = input;
                output.UnansweredNodeId = input.Id;
            }
            else
            {
                answer.TalkNode = input;
                answer.TalkNodeId = input.Id;
            }

            this.Edges.Add(edge);
            return edge;
        }

        /// <summary>
        /// Clears the edge from both endpoints' Links lists and from Edges.
        /// </summary>
        public void Disconnect(NodeLink edge)
        {
            edge.From.RemoveEdge(edge);
            edge.To.RemoveEdge(edge);
            this.Edges.Remove(edge);
        }
    }
}
