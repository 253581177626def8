/*
 * Drives the whole game through the example's text commands and checks the scene and the saves it
 * leaves behind. The constructor clears TalkManager's loaded characters and launches the game into
 * a new temporary folder, so each test starts from a fresh scene with nothing saved; the managers
 * are shared through static Instance properties, which is why the assembly turns off parallel
 * tests. Run feeds commands to Program.Execute and fails if any of them writes output, while
 * TextAt, SpriteAt, Children and Lines read the resulting state back through Program.Find. Time
 * passes only through "wait" commands, so delays are checked by waiting just short of them and
 * then just past them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Obdero.Core.Talk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the started game does: the example's scene with the shipped data, driven by the example's
/// commands on the simulated clock.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Tile, Choice and Return already begin with "click", so each is a whole command; Choice lacks
    /// its digit, and Choice + "1" clicks the first answer, Choice1.
    /// </summary>
    private const string Tiles = "AboutSms/Conversations/Scroll View/Viewport/Content";
    private const string Tile = "click " + Tiles + "/ConversationTile(Clone)";
    private const string View = "AboutSms/Navigation/ConversationDetailView(Clone)";
    private const string Choice = "click " + View + "/AnswerPanel/Choice/Background/Choice";
    private const string Return = "click " + View + "/NavigationBar/Return";

    public GameTests()
    {
        // Characters is nulled before the launch so the characters loaded by the previous test
        // don't carry over into this one.
        TalkManager.Instance.Characters = null;
        Program.Launch(NewFolder());
    }

    [Fact]
    public void NamePromptRefusesAnEmptyNameAndSavesAGivenOne()
    {
        // With the input field still empty, Ok leaves the prompt open.
        Run("click FirstLaunch/Ok");
        Assert.NotNull(GameObject.Find("FirstLaunch"));
        Run("type FirstLaunch/InputField Anna", "click FirstLaunch/Ok");
        Assert.Null(GameObject.Find("FirstLaunch"));
        Assert.Equal("Anna", SaveManager.Instance.GetPlayerName());
    }

    [Fact]
    public void StartLoadsEveryCharacterFileWithItsNodeTypes()
    {
        // Both lists are sorted because the order in which the files load is not part of what is
        // checked.
        Assert.Equal(new[] { "Lucy", "Max" }, TalkManager.Instance.CharacterName().OrderBy(n => n));
        Assert.Equal(new[] { "Lucy", "Max" }, TalkManager.Instance.Conversations.Select(c => c.Name).OrderBy(n => n));
        Assert.All(TalkManager.Instance.Characters, c => Assert.Contains(c.Nodes, n => n is EndingNode));
    }

    [Fact]
    public void PortraitsBecomeMatchesAndEndingsCarryTheirDeeplink()
    {
        // Sam has a portrait but no conversation file, so his match comes with a null Graph, while
        // Max's graph starts with a RootNode that names him.
        var matches = TalkManager.Instance.ListCharacterFromImages();
        Assert.Equal(new[] { "Lucy", "Max", "Sam" }, matches.Select(m => m.Name));
        Assert.Equal("Max", ((RootNode)matches[1].Graph.Nodes[0]).CharacterName);
        Assert.Null(matches[2].Graph);
        Assert.Equal(4, TalkManager.Instance.ListEndings().Count);
        var ending = Assert.Single(TalkManager.Instance.ListEndings(), e => e.Name == "Max's Heart");
        // The deep link and the logo's sprite name are both the slug "maxs-heart" of the ending
        // name "Max's Heart".
        Assert.Equal(("maxs-heart", "Max", "maxs-heart", false), (ending.DeepLink, ending.Character, ending.Logo.name, ending.IsDone));
        Assert.Throws<ArgumentException>(() => TalkManager.FirstCharToUpper(""));
    }

    [Fact]
    public void CardsComeInTurnAndOnlyAYesOnACharacterAddsAConversation()
    {
        // The cards come in the order Lucy, Max, Sam. Yes on Lucy adds her tile, No on Max skips
        // him, and Yes on Sam adds nothing because he has no graph. That leaves one tile, and
        // Restart is shown once the cards run out.
        Assert.Equal("Lucy", TextAt("Match/BottomChoice/Name"));
        Run("send Match Drag -1");
        Assert.Equal(0, Program.Find("Choice").GetComponent<Animator>().GetFloat("Ratio"));
        Run("click Choice/Yes");
        Assert.Equal(("Max", "max"), (TextAt("Match/BottomChoice/Name"), SpriteAt("Match/Image2/Image")));
        Run("click Choice/No");
        Assert.Equal("Sam", TextAt("Match/BottomChoice/Name"));
        Run("click Choice/Yes");
        var tiles = Program.Find(Tiles).transform;
        Assert.Equal("Lucy", Assert.Single(Children(tiles)).Find("Name").GetComponent<Text>().text);
        Assert.NotNull(Program.Find("Match/Restart"));
    }

    [Fact]
    public void ATileOpensItsConversationInTheAppContainer()
    {
        Run("click Choice/Yes", Tile);
        Assert.Equal(("Lucy", "lucy"), (TextAt(View + "/NavigationBar/Title"), SpriteAt(View + "/NavigationBar/Picture/r/Image")));
    }

    [Fact]
    public void HisLinesComeAfterTheirDelayAndAnAnswerSendsMineAndMovesOn()
    {
        // His first bubble holds three spaces at 0.6 s but not yet at 0.3 s; 7 s later it has
        // become his line, with the name typed at the prompt put in.
        Run("type FirstLaunch/InputField Anna", "click FirstLaunch/Ok", "click Choice/Yes", Tile, "wait 0.3");
        Assert.Empty(Lines());
        Run("wait 0.3");
        Assert.Equal(new[] { "   " }, Lines());
        Run("wait 7");
        Assert.Equal(new[] { "Hey Anna! You liked my photo", "What are you up to?" }, Lines());
        Assert.Equal(("1.", "Cooking dinner"), (TextAt(View + "/AnswerPanel/Choice/Background/Choice1/Number"), TextAt(View + "/AnswerPanel/Choice/Background/Choice1/ChoiceTitle")));
        // Program.Find throws ArgumentException for a path that does not exist, so this shows
        // there is no third answer.
        Assert.Throws<ArgumentException>(() => Program.Find(View + "/AnswerPanel/Choice/Background/Choice3"));

        Run(Choice + "1");
        Assert.Equal(new[] { "Cooking dinner.", "Want some?" }, Lines().Skip(2));
        var content = Program.Find(View + "/Scroll View/Viewport/Content").transform;
        // The third bubble is the player's own answer, and it is the only one whose image is
        // hidden.
        Assert.Equal(new[] { true, true, false, true }, Children(content).Select(l => l.Find("BubbleMe/Text/Image").gameObject.activeSelf));
        Assert.Equal("Lucy", TextAt("Notification/Panel/Header/Title"));
        // His next line is still missing 9.5 s after the answer and is shown at 10 s.
        Run("wait 9.5");
        Assert.DoesNotContain("Smooth. I would love some.", Lines());
        Run("wait 0.5");
        Assert.Equal("Smooth. I would love some.", Lines().Last());
    }

    [Fact]
    public void AnEndingShowsItsPanelUnlocksItsAwardOnceAndIsSaved()
    {
        // No on Lucy and Yes on Max leave Max's tile as the only one; his first answer, 2 s in,
        // reaches the ending.
        Run("click Choice/No", "click Choice/Yes", Tile, "wait 2", Choice + "1");
        Assert.Equal("«Max's Heart» ending", TextAt(View + "/AnswerPanel/Ending/Description/Text"));
        Assert.Equal("maxs-heart", SpriteAt(View + "/AnswerPanel/Ending/Description/Logo"));
        Assert.Equal("Achievement unlocked : Max's Heart", TextAt("Notification/Panel/Body/Text"));
        // The ending is checked by its slug here, while EndingReached elsewhere takes the display
        // name.
        Assert.True(SaveManager.Instance.HasReachEnd("maxs-heart"));

        // Reaching the same ending a second time fires no new Show, so the Hide from clicking the
        // panel stays the last trigger.
        Run(Return, "click Notification/Panel", Tile, "wait 2", Choice + "1");
        Assert.Equal("Hide", Program.Find("Notification").GetComponent<Animator>().triggers.Last());
    }

    [Fact]
    public void ReturnIsRefusedUntilTheEndingIsReached()
    {
        // Before the ending, Return leaves the conversation open; after it, the navigation holds
        // no child views.
        Run("click Choice/No", "click Choice/Yes", Tile, Return);
        Assert.NotNull(Program.Find(View));
        Run("wait 2", Choice + "1", Return);
        Assert.Equal(0, Program.Find("AboutSms/Navigation").transform.childCount);
    }

    [Fact]
    public void AwardsShowReachedEndingsInRedAndTheOthersGray()
    {
        // The relaunch reuses the same data folder, so the saved ending is there when the award
        // tiles are built.
        SaveManager.Instance.EndingReached("Max's Heart");
        Program.Launch(Application.persistentDataPath);
        var tiles = Children(Program.Find("Awards/Scroll View/Viewport/Content").transform).ToList();
        Assert.Equal(4, tiles.Count);
        var colours = tiles.ToDictionary(t => t.Find("Name").GetComponent<Text>().text, t => t.Find("Profile").GetComponent<Image>().color);
        Assert.Equal(new Color(1, 0, 0), colours["Max's Heart"]);
        // Colours are compared with exact float equality, so red is exactly (1, 0, 0) and gray
        // exactly (0.5, 0.5, 0.5).
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), colours["Ghosted"]);
    }

    [Fact]
    public void ANotificationReachesItsViewAndHides()
    {
        NotificationManager.Instance.InvokeNotification("Title", "Content");
        Assert.Equal(("Title", "Content"), (TextAt("Notification/Panel/Header/Title"), TextAt("Notification/Panel/Body/Text")));
        Assert.Equal("Show", Program.Find("Notification").GetComponent<Animator>().triggers.Last());
        Run("click Notification/Panel");
        Assert.Equal("Hide", Program.Find("Notification").GetComponent<Animator>().triggers.Last());
    }

    [Fact]
    public void RestartReloadsTheSceneAndKeepsWhatWasSaved()
    {
        // Yes three times answers all of the cards. Restart must then bring back the prompt, the
        // first card and an empty tile list, while keeping the name and the ending saved before
        // it.
        Run("type FirstLaunch/InputField Anna", "click FirstLaunch/Ok", "click Choice/Yes", "click Choice/Yes", "click Choice/Yes");
        SaveManager.Instance.EndingReached("Ghosted");
        Run("click Match/Restart");
        Assert.NotNull(GameObject.Find("FirstLaunch"));
        Assert.Equal("Lucy", TextAt("Match/BottomChoice/Name"));
        Assert.Equal(0, Program.Find(Tiles).transform.childCount);
        Assert.Equal("Anna", SaveManager.Instance.GetPlayerName());
        Assert.True(SaveManager.Instance.HasReachEnd("ghosted"));
    }

    [Fact]
    public void TheShowcaseMovesAlongZWithTheHorizontalAxis()
    {
        // The axis is set back to 0 because the stub keeps axis values in a static dictionary that
        // outlives the test. The position is compared to 3 decimal places.
        Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
        Assert.Equal(1.05f, Program.Find("Showcase").transform.position.z, 3);
    }

    [Fact]
    public void AGraphSavedByTheLibraryPlaysInTheGameAtTheGamesPace()
    {
        var graph = new TalkGraph();
        var root = new RootNode(graph) { CharacterName = "Tom" };
        root.Content.TextContent = "Hello";
        var end = new EndingNode(graph) { EndingType = "Done" };
        graph.Nodes.AddRange(new TalkNode[] { root, end });
        graph.Connect(root, end, null);
        Application.dataPath = NewFolder();
        Directory.CreateDirectory(Application.streamingAssetsPath);
        // PreserveReferencesHandling and TypeNameHandling.All write reference ids and type names,
        // which the loader needs to rebuild shared nodes as RootNode and EndingNode.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "tom.dm"), JsonConvert.SerializeObject(graph, new JsonSerializerSettings {
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            TypeNameHandling = TypeNameHandling.All
        }));

        // dataPath points to a new folder, so tom.dm is the only file Load finds, and Characters
        // has exactly one entry.
        TalkManager.Instance.Load();
        var loaded = Assert.Single(TalkManager.Instance.Characters);
        // Connecting with a null answer made the end node the root's unanswered target, and that
        // id survives the round trip through the file.
        Assert.Equal(end.Id, loaded.Nodes[0].UnansweredNodeId);
        // The conversation is opened directly through the component, without a match card or a
        // tile.
        Program.Find("AboutSms/Conversations").GetComponent<AllConversationView>().OpenConversation(new PossibleMatch { Name = "Tom", Graph = loaded });
        // A new node is Normal, which the game paces as Medium (2 s) and Simple (0.1 s a character).
        Run("wait 2.4");
        // "Hello" has 5 characters, so it waits 2 s + 5 × 0.1 s = 2.5 s: it is still absent at 2.4
        // s and present at 2.6 s.
        Assert.DoesNotContain("Hello", Lines());
        Run("wait 0.2");
        Assert.Equal("Hello", Lines().Last());
    }

    /// <summary>
    /// Runs commands as typed into the example; it prints nothing for them unless one fails.
    /// </summary>
    private static void Run(params string[] commands)
    {
        // Output from every command is collected and checked only once all commands have run, so a
        // failure does not stop the later commands.
        var output = new StringWriter();
        foreach (var command in commands)
            Program.Execute(command, output);
        Assert.Equal(string.Empty, output.ToString());
    }

    private static string NewFolder()
    {
        // A new GUID per call gives every launch an unused folder, so no save from another test is
        // found.
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    }

    private static string TextAt(string path)
    {
        return Program.Find(path).GetComponent<Text>().text;
    }

    private static string SpriteAt(string path)
    {
        // Sprites are compared by name, for example "max" or "maxs-heart".
        return Program.Find(path).GetComponent<Image>().sprite.name;
    }

    private static IEnumerable<Transform> Children(Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
    }

    /// <summary>
    /// The texts of the open conversation's bubbles, in order.
    /// </summary>
    private static List<string> Lines()
    {
        var content = Program.Find(View + "/Scroll View/Viewport/Content").transform;
        // The text sits under BubbleMe/Text for his lines and the player's alike, so the list
        // mixes both in scene order.
        return Children(content).Select(l => l.Find("BubbleMe/Text").GetComponent<Text>().text).ToList();
    }
}
