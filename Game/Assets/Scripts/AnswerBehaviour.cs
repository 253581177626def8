using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Drives the answer panel: each child of "Choice/Background" becomes one clickable choice,
/// numbered from 1 on screen but reported by zero-based index.
/// </summary>
public class AnswerBehaviour : MonoBehaviour {

    /// <summary>
    /// delegate for event 'OnAnswer'
    /// </summary>
    /// <param name="number">the number of the answer</param>
    public delegate void AnswerArgument(int number);

    /// <summary>
    /// This event is raised when a player choose an answer
    /// </summary>
    public event AnswerArgument OnAnswer;

    /// <summary>
    /// Lets every public method call Init() first, so calls arriving before Start still find the
    /// choices.
    /// </summary>
    private bool _initDone = false;
    
    private List<GameObject> _choices = new List<GameObject>();

	// Use this for initialization
	void Start () {
        Init();
	}

    /// <summary>
    /// Set the text of an answer
    /// </summary>
    /// <param name="index">Index of the button</param>
    /// <param name="content">The text that define the answer</param>
    public void SetAnswer(int index, string content) {
        // An index at or past the number of choice children is ignored silently.
        Init();
        if(_choices.Count > index) {
            Transform choice = _choices[index].transform;
            choice.Find("ChoiceTitle").GetComponent<Text>().text = content;
            choice.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hide the choice related to index
    /// </summary>
    public void HideAnswer(int index) {
        Init();
        if(_choices.Count > index) {
            _choices[index].SetActive(false);
        }
        
    }

    /// <summary>
    /// Show the answer choice related to index
    /// </summary>
    public void ShowAnser(int index) {
        Init();
        if(_choices.Count > index) {
            _choices[index].SetActive(true);
        }
    }

    /// <summary>
    /// Hide all the choice
    /// </summary>
    public void HideAllAnswers() {
        Init();
        foreach (var item in _choices) {
            item.SetActive(false);
        }
    }

    #region "  Init  "

    private void Init() {
        if (_initDone)
            return;

        Transform parent = transform.Find("Choice/Background");
        for (int i = 0; i < parent.childCount; i++) {
            _choices.Add(parent.GetChild(i).gameObject);
            _choices.Last().transform.Find("Number").GetComponent<Text>().text = (i + 1).ToString() + ".";
            // Copies the loop variable so each listener keeps its own index; capturing i directly
            // would give every button the final count.
            int j = i;
            _choices.Last().GetComponent<Button>().onClick.AddListener(() => OnClick(j));
        }
        _initDone = true;
        // Runs after _initDone is set, since HideAllAnswers calls Init again and would otherwise
        // recurse.
        HideAllAnswers();
    }

    #endregion

    #region "  EVENT Handling  "

    /// <summary>
    /// Raises the click event.
    /// </summary>
    /// <param name="i">the number of the answer</param>
    public void OnClick(int i) {
        Debug.Log("Answerrrrrr n :" + i);
        // With no subscriber the click is only logged.
        if (OnAnswer != null)
            OnAnswer(i);
    }
    #endregion
}
