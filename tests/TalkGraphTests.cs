/*
 * Checks TalkGraph links: Connect with an answer sets that answer's target, Connect with null sets
 * the node's unanswered target as a chrono edge, and Disconnect removes one edge.
 */
using Obdero.Core.Talk;
using Xunit;

public class TalkGraphTests
{
    [Fact]
    public void ConnectLinksByAnswerOrByChronoAndDisconnectDropsTheEdgeEverywhere()
    {
        var graph = new TalkGraph();
        var source = new TalkNode(graph);
        var target = new TalkNode(graph);

        var answered = graph.Connect(source, target, source.Answers[0]);
        Assert.Equal((target, target.Id), (source.Answers[0].TalkNode, source.Answers[0].TalkNodeId));
        var chrono = graph.Connect(source, target, null);
        Assert.Equal((true, target, target.Id), (chrono.ChronoLink, source.UnansweredNode, source.UnansweredNodeId));

        // Only the answered edge goes, from the graph and from both nodes; the chrono edge between
        // the same nodes stays.
        graph.Disconnect(answered);
        Assert.Equal(new[] { chrono }, graph.Edges);
        Assert.Equal(new[] { chrono }, source.Links);
        Assert.Equal(new[] { chrono }, target.Links);
    }
}
