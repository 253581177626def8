/*
 * Runs a branching chat with one character over a TalkGraph. The current node either sends its
 * text as the character's message or, when it has no text, pushes its first three answer titles to
 * the three answer events. ChosenAnswer records the pick and sends the answer text as the player's
 * line. It then moves to the linked node, handles ending nodes through the save and notification
 * managers, and calls UpdateNode again. SendContent puts in the player name and splits a message
 * into several lines. The listeners on these events must be attached first, because the events are
 * raised without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdero.Core.Talk;

public class Conversation
{
    public delegate void sayEventHandler(string content, bool withLine, TalkNode node);
    public event sayEventHandler HeSays;

    public delegate void sayMultipleEventHandler(string[] content, TalkNode node);
    public event sayMultipleEventHandler HeSaysMultiple;

    public event sayEventHandler ISay;
    
    public delegate void UpdateAnswerHandler(string content);
    public event UpdateAnswerHandler UpdateAnswer1;
    public event UpdateAnswerHandler UpdateAnswer2;
    public event UpdateAnswerHandler UpdateAnswer3;

    public delegate void EndHandler(Ending end);
    public event EndHandler ReachedEnd;

    /// <summary>
    /// The character name comes from the graph's first RootNode, which is also where the
    /// conversation starts.
    /// </summary>
    public Conversation(TalkGraph graph)
    {
        Graph = graph;
        // This throws if the graph has no RootNode, because the `as` cast gives null before
        // CharacterName is read.
        Name = (Graph.Nodes.Where(n => n is RootNode).FirstOrDefault() as RootNode).CharacterName;
        ImageName = Name;

        AllAnswers = new Dictionary<TalkNode, int>();
        
        // Both branches pick the same node: the first RootNode in node order.
        var firstNode = Graph.Nodes.FirstOrDefault();
        if (firstNode is RootNode)
        {
            CurrentTalkNode = firstNode;
        }
        else
        {
            CurrentTalkNode = Graph.Nodes.Where(n => n is RootNode).FirstOrDefault();
        }

    }

    /// <summary>
    /// Graph, CurrentTalkNode and AllAnswers stay null here, so they must be set before UpdateNode
    /// or ChosenAnswer is called.
    /// </summary>
    public Conversation(string name)
    {
        Name = name;
        ImageName = name;
    }

    public string Name { get; set; }
    public string ImageName { get; set; }
    public TalkGraph Graph { get; set; }

    public TalkNode CurrentTalkNode { get; set; }
    public Dictionary<TalkNode, int> AllAnswers { get; set; }

    public void UpdateNode()
    {
        // A node with text is a character message. Otherwise it is a choice point, so it needs at
        // least three answers, and an empty title clears its answer slot.
        if (!string.IsNullOrEmpty(CurrentTalkNode.Content.TextContent))
        {
            SendContent(CurrentTalkNode.Content.TextContent, true, CurrentTalkNode);
        }
        else
        {
            if (!string.IsNullOrEmpty(CurrentTalkNode.Answers[0].Title) )
            {
                UpdateAnswer1(CurrentTalkNode.Answers[0].Title);
            }
            else
            {
                UpdateAnswer1(string.Empty);
            }

            if (!string.IsNullOrEmpty(CurrentTalkNode.Answers[1].Title))
            {
                UpdateAnswer2(CurrentTalkNode.Answers[1].Title);
            }
            else
            {
                UpdateAnswer2(string.Empty);
            }

            if (!string.IsNullOrEmpty(CurrentTalkNode.Answers[2].Title))
            {
                UpdateAnswer3(CurrentTalkNode.Answers[2].Title);
            }
            else
            {
                UpdateAnswer3(string.Empty);
            }
        }
    }

    public void ChosenAnswer(int index)
    {
        if (!string.IsNullOrEmpty(CurrentTalkNode.NotificationTitle))
        {
            NotificationManager.Instance.InvokeNotification(CurrentTalkNode.NotificationTitle, CurrentTalkNode.NotificationContent);
        }
        SendContent(CurrentTalkNode.Answers[index].Content.TextContent, false, null);

        // Dictionary.Add throws on a key that is already present, so each node can be answered
        // only once in a conversation.
        AllAnswers.Add(CurrentTalkNode, index);

        // The target node is looked up by id on first use and cached on the answer, so later picks
        // skip the search.
        if (CurrentTalkNode.Answers[index].TalkNode == null)
        {
            CurrentTalkNode.Answers[index].TalkNode = Graph.Nodes.Where(n => n.Id == CurrentTalkNode.Answers[index].TalkNodeId).FirstOrDefault();
        }

        CurrentTalkNode = CurrentTalkNode.Answers[index].TalkNode;

        // The achievement notification shows only while the ending's deep link is not yet reached.
        // The ending is saved and ReachedEnd fires before UpdateNode runs on the ending node.
        if (CurrentTalkNode is EndingNode)
        {
            
            var ending = TalkManager.Instance.ListEndings().Where(e => e.Name == (CurrentTalkNode as EndingNode).EndingType).FirstOrDefault();
            if (!SaveManager.Instance.HasReachEnd(ending.DeepLink))
            {
                NotificationManager.Instance.InvokeNotification("Rankr", "Achievement unlocked : " + ending.Name);
            }
            SaveManager.Instance.EndingReached((CurrentTalkNode as EndingNode).EndingType);
            ReachedEnd(ending);
        }

        UpdateNode();
       
    }


    public void SendContent(string content, bool he, TalkNode node)
    {
        // For example, "Hi$NMYo" spoken by the player sends "Hi" with false and then "Yo" with
        // true. Character text goes out as one array instead.
        content = content.Replace("$NAME", SaveManager.Instance.GetPlayerName());
        if (content.Contains("$NM"))
        {
            string[] contents = content.Split(new[] { "$NM" }, StringSplitOptions.None);

            if (he)
            {
                HeSaysMultiple(contents, node);
            }
            else
            {
                int count = 1;
                foreach (string c in contents)
                {
                    bool final = count == contents.Length;
                    ISay(c, final, null);
                    count++;
                }
            }
        }
        else
        {
            if (he)
            {
                HeSays(content, true, node);
            }
            else
            {
                ISay(content, true, null);
            }
        }

    }

}
