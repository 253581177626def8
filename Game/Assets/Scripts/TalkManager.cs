/*
 * Loads character dialogue graphs from JSON files with the ".dm" extension and exposes them
 * through a lazily created shared instance. Load must run first, because Characters stays null
 * until it does and every other member walks that list. From the loaded graphs the class builds
 * one Conversation per character, reads each character's name from its RootNode, pairs portrait
 * sprites with graphs by name, and lists every ending with its deep link, award logo and
 * completion flag from SaveManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obdero.Core.Talk;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class TalkManager {

    private static TalkManager _instance;

    private List<Conversation> _conversations;

    private TalkManager() { }

    /// <summary>
    /// The instance is created on first access with no locking, so every caller shares one object
    /// and its Characters list.
    /// </summary>
    public static TalkManager Instance {
        get {
            if (_instance == null) {
                _instance = new TalkManager();
            }
            return _instance;
        }
    }

    public List<TalkGraph> Characters { get; set; }

    public List<Conversation> Conversations
    {
        get
        {
            // An empty list counts as not built, so with no characters loaded each read calls
            // CreateConversations again.
            if (_conversations == null || _conversations.Count == 0)
            {
                CreateConversations();
            }
            return _conversations;
        }
    }

    /// <summary>
    /// Replaces any earlier list with one Conversation per graph, in the same order as Characters.
    /// </summary>
    public void CreateConversations()
    {
        _conversations = new List<Conversation>();

        foreach (TalkGraph givenCharacter in Characters)
        {

            _conversations.Add(new Conversation(givenCharacter));

        }
    }

    /// <summary>
    /// Returns one name per graph, in Characters order.
    /// </summary>
    public List<string> CharacterName()
    {
        var names = new List<string>();

        foreach (var c in Characters)
        {
            // The name comes from the graph's first RootNode, wherever it stands.
            var character = (c.Nodes.Where(n => n is RootNode).FirstOrDefault() as RootNode).CharacterName;
            Debug.Log("Char : " + character);
            names.Add(character);
        }

        return names;
    }

    public void Load() {
        Debug.Log("Importing characters...");
        // Resetting the list first keeps a second Load from adding every graph twice.
        Characters = new List<TalkGraph>();
        LoadCharacters();

        // Load discards the lists these two calls return.
        ListCharacterFromImages();
        ListEndings();
    }

    /// <summary>
    /// Turns each sprite under Resources/Img into one match. The sprite name gets its first letter
    /// upper-cased, and Graph is set to the first graph whose root name matches it ignoring case.
    /// For example, a sprite "luna" becomes "Luna" and pairs with a graph whose CharacterName is
    /// "LUNA". With no match, Graph stays null.
    /// </summary>
    public List<PossibleMatch> ListCharacterFromImages() {
        var result = new List<PossibleMatch>();
        var subs = new List<string> { "Aquarius", "Pisces", "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius", "Capricorn" };

        Sprite[] sprites = Resources.LoadAll<Sprite>("Img/");
        foreach (Sprite pict in sprites) {
            var possible = new PossibleMatch {
                Name = FirstCharToUpper(pict.name),
                Picture = pict,
                Subtitle = subs[UnityEngine.Random.Range(0, subs.Count)]
            };
            foreach (var c in Characters) {
                var characterName = string.Empty;
                // If the first node is the root, its name is read directly. Otherwise the search
                // falls back to the first RootNode anywhere in the graph.
                var root = c.Nodes.FirstOrDefault();
                if (root is RootNode) {
                    characterName = (root as RootNode).CharacterName;
                }
                else {
                    root = c.Nodes.Where(n => n is RootNode).FirstOrDefault();
                    characterName = (root as RootNode).CharacterName;
                }
                if (characterName.ToLower() == possible.Name.ToLower()) {
                    possible.Graph = c;
                    break;
                }
            }
            result.Add(possible);
        }
        
        return result;
    }

    /// <summary>
    /// Uses the same name matching, but takes the names of ".png" files at the top of the streaming
    /// assets folder. It then loads the sprite of the same name from Resources/Img.
    /// </summary>
    public List<PossibleMatch> ListCharacterFromImages_old() {
        var result = new List<PossibleMatch>();

        var pngPath = new DirectoryInfo(System.IO.Path.Combine(Application.dataPath, "Resources\\Img"));

        var dirInfo = new DirectoryInfo(Application.streamingAssetsPath);
        FileInfo[] fileInfo = dirInfo.GetFiles("*.*");
        var subs = new List<string> { "Aquarius", "Pisces", "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius", "Capricorn" };
        foreach (var fi in fileInfo) {
            if (fi.Extension == ".png") {
                var possible = new PossibleMatch
                {
                    Name = FirstCharToUpper(fi.Name.Split('.')[0]),
                    Picture = Resources.Load<Sprite>("Img/" + fi.Name.Split('.')[0]),
                    Subtitle = subs[UnityEngine.Random.Range(0, subs.Count)]
                };
                foreach (var c in Characters)
                {
                    var characterName = string.Empty;
                    var root = c.Nodes.FirstOrDefault();
                    if (root is RootNode)
                    {
                        characterName = (root as RootNode).CharacterName;
                    }
                    else
                    {
                        root = c.Nodes.Where(n => n is RootNode).FirstOrDefault();
                        characterName = (root as RootNode).CharacterName;
                    }
                    if (characterName.ToLower() == possible.Name.ToLower())
                    {
                        possible.Graph = c;
                        break;
                    }
                }
                result.Add(possible);
            }
        }

        return result;
    }

    /// <summary>
    /// Builds one Ending for each EndingNode in every graph, tagged with that graph's character
    /// name.
    /// </summary>
    public List<Ending> ListEndings() {
        var result = new List<Ending>();

        foreach (var c in Characters) {
            var characterName = string.Empty;
            var root = c.Nodes.FirstOrDefault();
            if (root is RootNode) {
                characterName = (root as RootNode).CharacterName;
            }
            else {
                root = c.Nodes.Where(n => n is RootNode).FirstOrDefault();
                characterName = (root as RootNode).CharacterName;
            }

            var endings = c.Nodes.Where(n => n is EndingNode).ToList();
            foreach (var e in endings) {
                var ending = new Ending {
                    Character = characterName,
                    Name = (e as EndingNode).EndingType,
                    DeepLink = ComputeDeeplink((e as EndingNode).EndingType),
                    IsDone = SaveManager.Instance.HasReachEnd(ComputeDeeplink((e as EndingNode).EndingType)),
                    Logo = Resources.Load<Sprite>("Awards/" + ComputeDeeplink((e as EndingNode).EndingType))
                };
                result.Add(ending);
            }
        }

        return result;
    }

    /// <summary>
    /// Without a SearchOption, GetFiles reads only the top level of the streaming assets folder,
    /// and the ".dm" extension check is case-sensitive.
    /// </summary>
    private void LoadCharacters() {
        var dirInfo = new DirectoryInfo(Application.streamingAssetsPath);
        FileInfo[] fileInfo = dirInfo.GetFiles("*.*");
        foreach (var fi in fileInfo) {
            if (fi.Extension == ".dm") {
                Debug.Log("File found : " + fi.Name);

                StreamReader reader = fi.OpenText();
                var fileContent = reader.ReadToEnd();
                reader.Close();

                Debug.Log("File content : " + fileContent);

                // TypeNameHandling.All restores each node as its stored subtype, which the
                // RootNode and EndingNode type checks depend on. PreserveReferencesHandling keeps
                // a node that is referenced twice as one shared object.
                var thisCharacter = JsonConvert.DeserializeObject<TalkGraph>(fileContent, new JsonSerializerSettings() {
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                    TypeNameHandling = TypeNameHandling.All
                });
                Characters.Add(thisCharacter);
            }
        }
    }

    /// <summary>
    /// Differs from LoadCharacters by searching every folder under the data path recursively.
    /// </summary>
    private void LoadCharacters_old()
    {
        var dirInfo = new DirectoryInfo(Application.dataPath);
        FileInfo[] fileInfo = dirInfo.GetFiles("*.*", SearchOption.AllDirectories);
        foreach (var fi in fileInfo)
        {
            if (fi.Extension == ".dm")
            {
                Debug.Log("File found : " + fi.Name);

                StreamReader reader = fi.OpenText();
                var fileContent = reader.ReadToEnd();
                reader.Close();

                Debug.Log("File content : " + fileContent);

                var thisCharacter = JsonConvert.DeserializeObject<TalkGraph>(fileContent, new JsonSerializerSettings()
                {
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                    TypeNameHandling = TypeNameHandling.All
                });
                Characters.Add(thisCharacter);
            }
        }
    }

    /// <summary>
    /// Null or empty input throws. Otherwise only the first character is upper-cased and the rest
    /// is kept, so "luna" gives "Luna".
    /// </summary>
    public static string FirstCharToUpper(string input)
    {
        if (String.IsNullOrEmpty(input))
            throw new ArgumentException("ARGH!");
        char a = input.First();
        return a.ToString().ToUpper() + input.Substring(1);
    }

    /// <summary>
    /// Lower-cases the text, turns spaces into hyphens and drops apostrophes. For example, "Happy
    /// End's" gives "happy-end's" and then "happy-ends".
    /// </summary>
    public string ComputeDeeplink(string input) {
        return input.ToLower().Replace(" ", "-").Replace("\'", string.Empty);
    }

}

/// <summary>
/// Pairs a portrait sprite with a display name, a randomly chosen subtitle and the matching
/// dialogue graph, if one was found.
/// </summary>
public class PossibleMatch {

    public string Name { get; set; }

    public string Subtitle { get; set; }

    public Sprite Picture { get; set; }

    public TalkGraph Graph { get; set; }
}
