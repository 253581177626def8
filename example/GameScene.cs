/*
 * Builds the game's scene in code for the host. DataPath finds the game's data folder, and Build
 * creates each object by a slash-separated path through Make, adds its components, sets the public
 * fields and binds the button listeners. Program registers Build with SceneManager, whose
 * LoadScene calls it and then wakes the active roots. Objects under the inactive "Prefabs" root
 * are left out of ActiveTree, so their scripts get no Awake, Start or Update until a copy is made
 * somewhere active.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as Unity would load it: every object the scripts look up, at the
/// paths of their Find calls, and each script's public fields set as the inspector would set them.
/// Prefabs wait under the inactive root "Prefabs".
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The game's data folder, with Unity's Resources and StreamingAssets in it.
    /// </summary>
    public static string DataPath()
    {
        // Starts at the folder of the running binary and climbs one parent at a time until one
        // holds Game/Assets; at the file-system root without a match, Parent is null and the next
        // FullName throws.
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(folder.FullName, "Game", "Assets")))
            folder = folder.Parent;
        return Path.Combine(folder.FullName, "Game", "Assets");
    }

    public static void Build()
    {
        var prefabs = Make(null, "Prefabs");
        // Deactivated straight after creation, so the Wake that LoadScene runs after Build skips
        // this whole subtree.
        prefabs.SetActive(false);
        var lineMe = Line(prefabs, "LineMe");
        var lineHim = Line(prefabs, "LineHim");

        var tile = Make<ConversationDetailBehaviour>(prefabs, "ConversationTile").gameObject;
        tile.AddComponent<Button>();
        Make<Text>(tile, "Name");
        Make<Image>(tile, "Profile/Image");

        // LineMe and LineHim point outside this tree, so Instantiate gives each copy of the view
        // the same two bubble prefabs rather than copying them.
        var view = Make<ConversationBehaviour>(prefabs, "ConversationDetailView");
        view.LineMe = lineMe;
        view.LineHim = lineHim;
        Make<Button>(view.gameObject, "NavigationBar/Return");
        Make<Text>(view.gameObject, "NavigationBar/Title");
        Make<Image>(view.gameObject, "NavigationBar/Picture/r/Image");
        Make<ScrollRect>(view.gameObject, "Scroll View");
        Make(view.gameObject, "Scroll View/Viewport/Content");
        Make<AnswerBehaviour>(view.gameObject, "AnswerPanel");
        // Makes Choice1 to Choice3, each with Number and ChoiceTitle; the second and third passes
        // reuse the AnswerPanel/Choice/Background made by the first.
        for (int i = 1; i <= 3; i++)
        {
            var choice = Make<Button>(view.gameObject, "AnswerPanel/Choice/Background/Choice" + i).gameObject;
            Make<Text>(choice, "Number");
            Make<Text>(choice, "ChoiceTitle");
        }
        Make<Image>(view.gameObject, "AnswerPanel/Ending/Description/Logo");
        Make<Text>(view.gameObject, "AnswerPanel/Ending/Description/Text");

        var award = Make<AwardTileBehaviour>(prefabs, "AwardTile");
        // Colours are value-type public fields, so Instantiate copies them into every award tile.
        award.gray = new Color(0.5f, 0.5f, 0.5f);
        award.Red = new Color(1, 0, 0);
        Make<Text>(award.gameObject, "Name");
        Make<Image>(award.gameObject, "Profile");
        Make<Image>(award.gameObject, "Profile/Image");
        Make<Text>(award.gameObject, "CharName");

        var firstLaunch = Make<FirstLaunchBehaviour>(null, "FirstLaunch");
        Make<InputField>(firstLaunch.gameObject, "InputField");
        Make<Button>(firstLaunch.gameObject, "Ok").onClick.AddListener(firstLaunch.OnClick);

        var match = Make<CurrentMatchBehaviour>(null, "Match");
        // Shares the object with CurrentMatchBehaviour; its Awake runs in LoadScene's Wake, before
        // the first frame starts any script.
        var matching = match.gameObject.AddComponent<MatchingBehaviour>();
        matching.CurrentMatch = match;
        // Two card slots, each an Animator with an Image child.
        foreach (var slot in new[] { "Image1", "Image2" })
        {
            Make<Animator>(match.gameObject, slot);
            Make<Image>(match.gameObject, slot + "/Image");
        }
        Make<Text>(match.gameObject, "BottomChoice/Name");
        Make<Text>(match.gameObject, "BottomChoice/Subtitle");
        Make<Button>(match.gameObject, "Restart").gameObject.AddComponent<RestartBehaviour>();

        matching.Choice = Make<ChoiceBehaviour>(null, "Choice");
        matching.Choice.YesColor = new Color(0, 1, 0);
        matching.Choice.NoColor = new Color(1, 0, 0);
        matching.Choice.gameObject.AddComponent<Animator>();
        // Image and Button sit on the same object; each button calls Choose with a fixed answer.
        Make<Image>(matching.Choice.gameObject, "Yes").gameObject.AddComponent<Button>().onClick.AddListener(() => matching.Choose(true));
        Make<Image>(matching.Choice.gameObject, "No").gameObject.AddComponent<Button>().onClick.AddListener(() => matching.Choose(false));

        var app = Make<AppBehaviour>(null, "AboutSms");
        matching.Conversations = Make<AllConversationView>(app.gameObject, "Conversations");
        matching.Conversations.ConversationTile = tile;
        matching.Conversations.ConversationDetailView = view.gameObject;
        Make(matching.Conversations.gameObject, "Scroll View/Viewport/Content");
        // An empty child whose transform stacks the opened navigation views; AppBehaviour.Close
        // scans it from the last child.
        app.NavigationViewContainer = Make(app.gameObject, "Navigation").transform;

        var awards = Make<AwardsBehaviour>(null, "Awards");
        awards.Tile = award.gameObject;
        Make(awards.gameObject, "Scroll View/Viewport/Content");

        var notification = Make<NotificationBehaviour>(null, "Notification");
        notification.gameObject.AddComponent<Animator>();
        // A click anywhere on the panel hides the notification.
        Make<Button>(notification.gameObject, "Panel").onClick.AddListener(notification.Hide);
        Make<Image>(notification.gameObject, "Panel/Header/Logo");
        Make<Text>(notification.gameObject, "Panel/Header/Title");
        Make<Text>(notification.gameObject, "Panel/Body/Text");

        Make<InstalationView>(null, "Instalation");
        Make<ShowcaseMovement>(null, "Showcase");
    }

    /// <summary>
    /// A chat bubble prefab as LineBehaviour finds its parts.
    /// </summary>
    private static GameObject Line(GameObject prefabs, string name)
    {
        // Every part goes under BubbleMe; BubbleMe/Text/Image reuses the Text object made two
        // lines above.
        var line = Make<LineBehaviour>(prefabs, name).gameObject;
        line.AddComponent<VerticalLayoutGroup>();
        Make<Text>(line, "BubbleMe/Text");
        Make<Text>(line, "BubbleMe/Time");
        Make<Image>(line, "BubbleMe/Text/Image");
        Make<Text>(line, "BubbleMe/Text/Image/Dots").text = "...";
        return line;
    }

    /// <summary>
    /// The new() constraint is needed because AddComponent&lt;T&gt; carries it.
    /// </summary>
    private static T Make<T>(GameObject parent, string path) where T : Component, new()
    {
        // Each call adds a new component, so a second call on the same path adds a second one of
        // that type, and GetComponent returns the first.
        return Make(parent, path).AddComponent<T>();
    }

    /// <summary>
    /// The object at the path under parent (a root without one), made along with the objects on
    /// its way that are not there yet.
    /// </summary>
    private static GameObject Make(GameObject parent, string path)
    {
        // With no parent the first name is never looked up, so each call makes a new root:
        // Make(null, "Prefabs") twice gives two roots.
        Transform found = parent == null ? null : parent.transform;
        foreach (var name in path.Split('/'))
        {
            // Takes the first child of that name, active or not, so Make(view, "Scroll
            // View/Viewport/Content") reuses Scroll View and creates only Viewport and Content.
            var child = found == null ? null : found.Find(name);
            if (child == null)
            {
                // A new GameObject enters Roots, and SetParent takes it out again once it has a
                // parent.
                child = new GameObject(name).transform;
                if (found != null)
                    child.SetParent(found);
            }
            found = child;
        }
        return found.gameObject;
    }
}
