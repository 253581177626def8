using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the characters and deals the match cards one after another; a yes on a match that has a
/// character puts its conversation in the list.
/// </summary>
public class MatchingBehaviour : MonoBehaviour {

    public CurrentMatchBehaviour CurrentMatch;
    public ChoiceBehaviour Choice;
    public AllConversationView Conversations;

    private List<PossibleMatch> _matches;
    /// <summary>
    /// Index of the card on screen.
    /// </summary>
    private int _current = 0;

    void Awake() {
        // Runs before every Start, so each script that reads the characters finds them.
        TalkManager.Instance.Load();
    }

    void Start() {
        _matches = TalkManager.Instance.ListCharacterFromImages();
        CurrentMatch.AddNextSprite(_matches[0]);
        CurrentMatch.ShowNext();
        if (_matches.Count > 1)
            CurrentMatch.AddNextSprite(_matches[1]);
    }

    /// <summary>
    /// A drag of the card: -1 is fully yes and +1 is fully no.
    /// </summary>
    public void Drag(float ratio) {
        Choice.SetYesNoRatio(ratio);
        CurrentMatch.SetRatio(ratio);
    }

    public void Choose(bool yes) {
        // After the last card there is nothing left to choose.
        if (_current >= _matches.Count)
            return;
        Choice.DefinitiveChoice(yes);
        PossibleMatch match = CurrentMatch.GetActualPossibleMatch();
        if (yes && match.Graph != null)
            Conversations.AddConversation(match);

        _current++;
        bool next = _current < _matches.Count;
        // Each OnChoiceMade goes with one AddNextSprite, so the slots stay in step.
        CurrentMatch.OnChoiceMade(yes, next);
        if (!next)
            CurrentMatch.EndView();
        else if (_current + 1 < _matches.Count)
            CurrentMatch.AddNextSprite(_matches[_current + 1]);
    }
}
