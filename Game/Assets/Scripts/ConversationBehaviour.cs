/*
 * Runs the chat screen for one possible match. SetConversationPossible builds a Conversation from
 * the match's graph, subscribes to its events and starts it. The other side's lines go through
 * coroutines: they wait a delay, show a typing bubble for a time tied to the text length, replace
 * the bubble with the real line, then show up to three answer buttons. Answer clicks return
 * through AnswerBehaviour to Conversation.ChosenAnswer. Reaching an ending shows the ending panel
 * and frees navigation. Init is lazy and guarded, so the public entry points work before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdero.Core.Talk;
using System;
using System.Collections;
using System.Collections.Generic;

public class ConversationBehaviour : NavigationView
{
    #region "  Var  "

    private Conversation _conv;

    private bool _initDone = false;
    private Transform _lineContainer;
    private ScrollRect _scroll;
    private AnswerBehaviour _answer;

    private Text _NameTitle;
    private Image _img;

    public GameObject LineMe;
    public GameObject LineHim;
    

    private Transform _endPanel;
    private Image _endImg;
    private Text _endText;

    private PossibleMatch _possibleMatch;

    /// <summary>
    /// The typing-bubble line on screen, or null; AddLine and SetTyping(false) delete it and clear
    /// this.
    /// </summary>
    private LineBehaviour _lastLineTyping;
    #endregion

    #region "  Init  "

    // Use this for initialization
    void Start()
    {
        Init();
    }


    public void SetConversationPossible(PossibleMatch conv) {
        // Needed because this is called right after Instantiate, before Unity has run Start.
        Init();
        // Navigation is blocked while the conversation is open and freed when an ending is reached.
        BlockNavigationView(true);
        _possibleMatch = conv;
        _img.sprite = conv.Picture;
        // A new Conversation is built from the match's graph on every call.
        SetConversation(new Conversation(conv.Graph));
    }

    /// <summary>
    /// Set the conversation displayed
    /// </summary>
    /// <param name="conv"></param>
    private void SetConversation(Conversation conv)
    {
        Debug.Log("Set conversation");
        _conv = conv;
        _NameTitle.text = conv.Name;
        // Handlers are attached before UpdateNode so that any events it raises already reach this
        // view.
        _conv.HeSays += _conv_HeSays;
        _conv.HeSaysMultiple += _conv_HeSaysMultiple;
        _conv.ISay += _conv_ISay;

        _conv.UpdateAnswer1 += _conv_UpdateAnswer1;
        _conv.UpdateAnswer2 += _conv_UpdateAnswer2;
        _conv.UpdateAnswer3 += _conv_UpdateAnswer3;

        _conv.ReachedEnd += _conv_ReachedEnd;
        _conv.UpdateNode();
    }

    private void _conv_HeSaysMultiple(string[] content, TalkNode node) {
        StartCoroutine(MultipleChat(content,node));
    }

    private void _conv_ReachedEnd(Ending end) {
        _endImg.sprite = end.Logo;
        // An ending named "Shy" shows as «Shy» ending.
        _endText.text = "«"+end.Name+"» ending";
        _endPanel.gameObject.SetActive(true);
        BlockNavigationView(false);
    }

    /// <summary>
    /// Each UpdateAnswer handler maps to a zero-based button: answer 1 to index 0, 2 to 1, 3 to 2.
    /// A null or empty text hides that button rather than showing it blank.
    /// </summary>
    private void _conv_UpdateAnswer3(string content) {
        Debug.Log("Set Answer 3 : " +content);
        if (string.IsNullOrEmpty(content)) {
            _answer.HideAnswer(2);
        }
        else
            _answer.SetAnswer(2, content);
    }

    private void _conv_UpdateAnswer2(string content) {
        Debug.Log("Set Answer 2 : " + content);
        if (string.IsNullOrEmpty(content)) {
            _answer.HideAnswer(1);
        }
        else
            _answer.SetAnswer(1, content);
    }

    private void _conv_UpdateAnswer1(string content) {
        Debug.Log("Set Answer 1 : " + content);
        if (string.IsNullOrEmpty(content)) {
            _answer.HideAnswer(0);
        }
        else
            _answer.SetAnswer(0, content);

    }

    private void _conv_ISay(string content, bool withLine, TalkNode node)
    {
        Debug.Log("I say : " + content);
        AddLine(content,LineSender.Me , withLine);
    }

    private void _conv_HeSays(string content, bool withLine, TalkNode node)
    {
        // With no node the line is added at once, with no delay or typing bubble.
        if (node != null) {
            StartCoroutine(ConvChat(content, withLine, node));
        }
        else {
            Debug.Log("He says : " + content);
            AddLine(content, LineSender.Other, withLine);
        }
    }


    /// <summary>
    /// Answers stay hidden for the whole burst. Each text is awaited in turn with multiple set, so
    /// ConvChat neither hides nor shows answers. After the first text the node itself is set to
    /// Medium delay and Simple typing, so later texts wait 2 s plus 0.1 s per character, and the
    /// node keeps those values afterwards.
    /// </summary>
    private IEnumerator MultipleChat(string[]  content, TalkNode node) {
        _answer.HideAllAnswers();
        foreach (var text in content) {
            yield return ConvChat(text, true, node, true);
            node.TalkingDelay = TalkingDelay.Medium;
            node.TalkingType = TalkingType.Simple;
        }
        // Answers are read at indexes 0 to 2, so the node needs at least three entries.
        if (!string.IsNullOrEmpty(node.Answers[0].Title))
            _answer.SetAnswer(0, node.Answers[0].Title);

        if (!string.IsNullOrEmpty(node.Answers[1].Title))
            _answer.SetAnswer(1, node.Answers[1].Title);

        if (!string.IsNullOrEmpty(node.Answers[2].Title))
            _answer.SetAnswer(2, node.Answers[2].Title);
    }

    /// <summary>
    /// For a 20-character text with Medium delay and Simple typing: 2 s of silence, then the bubble
    /// shows for 20 × 0.1 = 2 s, so the line appears after 4 s. A delay value that matches no case
    /// skips the first wait.
    /// </summary>
    private IEnumerator ConvChat(string content, bool withLine, TalkNode node, bool multiple = false) {
        if (!multiple)
            _answer.HideAllAnswers();

        switch (node.TalkingDelay) {
            case TalkingDelay.Small:
                yield return new WaitForSeconds(Small);
                break;
            case TalkingDelay.Medium:
                yield return new WaitForSeconds(Medium);
                break;
            case TalkingDelay.High:
                yield return new WaitForSeconds(High);
                break;
        }

        SetTyping();
        switch (node.TalkingType) {
            case TalkingType.Simple:
                yield return new WaitForSeconds(content.Length * SimpleTyping);
                break;
            case TalkingType.Long:
                yield return new WaitForSeconds(content.Length * LongTyping);
                break;
            case TalkingType.Display:
                yield return new WaitForSeconds(Giant);
                // For Display the bubble is removed after 3 s, and the length-based wait then runs
                // with no bubble shown.
                SetTyping(false);
                yield return new WaitForSeconds(content.Length * SimpleTyping);
                break;
        }


        // AddLine also removes any typing bubble still on screen.
        AddLine(content, LineSender.Other, withLine);
        if (!multiple) {
            if (!string.IsNullOrEmpty(node.Answers[0].Title))
                _answer.SetAnswer(0, node.Answers[0].Title);

            if (!string.IsNullOrEmpty(node.Answers[1].Title))
                _answer.SetAnswer(1, node.Answers[1].Title);

            if (!string.IsNullOrEmpty(node.Answers[2].Title))
                _answer.SetAnswer(2, node.Answers[2].Title);

        }



        Canvas.ForceUpdateCanvases();
    }

    /// <summary>
    /// The time defaults to now. The sender picks the prefab, LineMe for Me and LineHim otherwise.
    /// Both branches add the same line; the first one also deletes the pending typing bubble.
    /// </summary>
    public void AddLine(string text, LineSender sender, bool withLine = true, DateTime? messageTime = null) {
        DateTime time = messageTime ?? DateTime.Now;

        if (_lastLineTyping != null) {
            _lastLineTyping.DeleteMe();
            _lastLineTyping = null;
         GameObject line =     GameObject.Instantiate(sender == LineSender.Me ? LineMe : LineHim, _lineContainer);
            line.GetComponent<LineBehaviour>().SetLine(text, sender, withLine, time);
        }
        else {
            GameObject line = GameObject.Instantiate(sender == LineSender.Me ? LineMe : LineHim, _lineContainer);
            line.GetComponent<LineBehaviour>().SetLine(text, sender, withLine, time);
        }

        // The layout must update so the new line is counted before scrolling. A position of 0 is
        // the bottom, and the second update applies it.
        Canvas.ForceUpdateCanvases();
        _scroll.verticalNormalizedPosition = 0;
        Canvas.ForceUpdateCanvases();
    }

    public void SetTyping(bool isTyping = true) {
        if (isTyping) {
            // The typing bubble always uses the other side's prefab and is remembered so it can be
            // replaced.
            GameObject line = GameObject.Instantiate(LineHim, _lineContainer);
            _lastLineTyping = line.GetComponent<LineBehaviour>();
            line.GetComponent<LineBehaviour>().SetTyping(true);

            Canvas.ForceUpdateCanvases();
            _scroll.verticalNormalizedPosition = 0;
            Canvas.ForceUpdateCanvases();
        }
        else {
            if (_lastLineTyping != null) {
                _lastLineTyping.DeleteMe();
                _lastLineTyping = null;
            }
        }
    }

      /// <summary>
      /// Wires the return button to Pop, finds the child views and hides the ending panel. The flag
      /// ensures OnAnswerGiven is subscribed only once.
      /// </summary>
      private void Init()
    {
        if (_initDone)
            return;

        transform.Find("NavigationBar/Return").GetComponent<Button>().onClick.AddListener(() => {
            Debug.Log("dadsa");
            Pop();
        });

        _lineContainer = transform.Find("Scroll View/Viewport/Content");
        _scroll = transform.Find("Scroll View").GetComponent<ScrollRect>();


        _NameTitle = transform.Find("NavigationBar/Title").GetComponent<Text>();
        _img = transform.Find("NavigationBar/Picture/r/Image").GetComponent<Image>();

        _answer = transform.Find("AnswerPanel").GetComponent<AnswerBehaviour>();

       _endPanel = transform.Find("AnswerPanel/Ending");
        _endImg = _endPanel.Find("Description/Logo").GetComponent<Image>();
        _endText = _endPanel.Find("Description/Text").GetComponent<Text>();

        // Stays hidden until ReachedEnd shows it.
        _endPanel.gameObject.SetActive(false);

        _answer.OnAnswer += OnAnswerGiven;
        _initDone = true;
    }


    #endregion

    public void OnAnswerGiven(int index) {
        Debug.Log("Chosen answer : " + index);
         _conv.ChosenAnswer(index);
    }

    #region "  Static const  "
    /// <summary>
    /// Seconds of silence before typing starts, chosen by the node's TalkingDelay.
    /// </summary>
    private const float Small = 0.5f;
    private const float Medium = 2f;
    private const float High = 5f;

    /// <summary>
    /// Per-character typing times.
    /// </summary>
    private const float SimpleTyping = 0.1f;
    /// <summary>
    /// Seconds per character for Long typing.
    /// </summary>
    private const float LongTyping = 0.3f;
    /// <summary>
    /// Fixed seconds the bubble shows for Display before the length-based wait.
    /// </summary>
    private const float Giant = 3f;

    #endregion
}
