/*
 * Shows one chat bubble, either as a message with its time or as a typing indicator of dots.
 * References are found lazily behind a flag, so SetLine or SetTyping can be the first call.
 * CheckSize sets the text's height from the generated line count. DeleteMe removes the bubble when
 * a typing indicator gives way to the real line.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LineBehaviour : MonoBehaviour {

    #region "  Var  "
    private bool _initDone = false;

    private Text _contentText;
    private Text _timeText;

    private LineSender _sender;

    private VerticalLayoutGroup _vertical;
    private Image _line;

    private GameObject _dots;
    #endregion

    // Use this for initialization
    void Start () {
	
	}

    #region "  Init  "
    private void InitReference() {
        if (_initDone)
            return;

        _contentText = transform.Find("BubbleMe/Text").GetComponent<Text>();

       _timeText = transform.Find("BubbleMe/Time").GetComponent<Text>();
        _line = transform.Find("BubbleMe/Text/Image").GetComponent<Image>();
        _dots = transform.Find("BubbleMe/Text/Image/Dots").gameObject;

       _vertical = GetComponent<VerticalLayoutGroup>();

        _initDone = true;
    }

    #endregion

    #region "  Text attribution  "

    public void SetLine(string text, LineSender sender, bool withLine, DateTime time) {
        _sender = sender;
        InitReference();
        // A bubble reused for a message must not keep showing the typing dots.
        _dots.SetActive(false);
        _contentText.text = text;

        _line.gameObject.SetActive(withLine);

        if (!withLine) {
            // Without the line image, the bottom padding drops to zero so no gap is left.
            _vertical.padding.bottom = 0;
        }

        // Shows a 24-hour time, such as 14:05.
        _timeText.text = time.ToString("HH:mm"); 



        CheckSize(text);
        Canvas.ForceUpdateCanvases();
    }

    public void SetTyping(bool typing=true) {
        InitReference();
        _dots.SetActive(typing);
        if (!typing)
            return;
        // Three spaces keep a one-line bubble to hold the dots.
        _contentText.text = "   ";
        _timeText.text = string.Empty;
        CheckSize("   ");
        Canvas.ForceUpdateCanvases();

    }

    public void DeleteMe() {
        Destroy(gameObject);
        Destroy(this);
    }

    #endregion

    private void CheckSize(string s) {
        Canvas.ForceUpdateCanvases();
        TextGenerator textGenerator = _contentText.cachedTextGenerator;
        int numberOfLines = textGenerator.lineCount;
       RectTransform rect = _contentText.GetComponent<RectTransform>();
        Debug.Log("number of line :" + numberOfLines);
        // Each text line adds 55 units plus a fixed 15; two lines give 15 + 2 × 55 = 125.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 15 + numberOfLines * 55);
    }


    private int CalculateLengthOfMessage(string message) {
        int totalLength = 0;

        Font font = _contentText.font;
        CharacterInfo characterInfo = new CharacterInfo();

        char[] arr = message.ToCharArray();

        foreach (char c in arr) {
            font.GetCharacterInfo(c, out characterInfo, 14);
            totalLength += characterInfo.advance;
        }

        return totalLength;
    }
   

	// Update is called once per frame
	void Update () {
	
	}
}
