/*
 * Shows possible matches one after another by alternating two image slots. AddNextSprite loads
 * matches into the slots in turn. _displayedImageFirst marks which slot is on screen. OnChoiceMade
 * plays Yes or No on the visible slot, flips to the other slot and, by default, shows it through
 * ShowNext. A slot must be filled by AddNextSprite before ShowNext or GetActualPossibleMatch reads
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentMatchBehaviour : MonoBehaviour {

    private Text _name;
    private Text _subtitle;

    private GameObject _bottom;

    private Image _image1;
    private Image _image2;

    private Animator _imageAnim1;
    private Animator _imageAnim2;

    private bool _initDone =false;

    /// <summary>
    /// The slot that the next AddNextSprite fills; it flips after each call.
    /// </summary>
    private bool _attributionOnFirstImage = true;
    /// <summary>
    /// True when Image1 and _match1 are the slot on screen.
    /// </summary>
    private bool _displayedImageFirst = true;

    private PossibleMatch _match1;
    private PossibleMatch _match2;

    private GameObject _endView;

    private bool _stopMatching = false;
	// Use this for initialization
	void Start () {
        Init();
	}

    private void Init() {
       if(_initDone)
            return;
        _image1 = transform.Find("Image1/Image").GetComponent<Image>();
        _image2 = transform.Find("Image2/Image").GetComponent<Image>();

        _imageAnim1 = transform.Find("Image1").GetComponent<Animator>();
        _imageAnim2 = transform.Find("Image2").GetComponent<Animator>();

        _name = transform.Find("BottomChoice/Name").GetComponent<Text>();
        _subtitle = transform.Find("BottomChoice/Subtitle").GetComponent<Text>();

        _bottom = transform.Find("BottomChoice").gameObject;

        _endView = transform.Find("Restart").gameObject;
        _endView.SetActive(false);
        _initDone = true;

    }



    public void InitPicture() {
        _imageAnim1.SetTrigger("Appear");
        _imageAnim2.SetTrigger("Hide");
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void OnChoiceMade(bool yes, bool next = true) {
        Debug.Log("choice made");
        Init();
        Animator tohide = _imageAnim2;
        if (_displayedImageFirst) {
            tohide = _imageAnim1;
        }
        // Only the visible slot gets the Yes or No trigger; the name panel hides until ShowNext.
        tohide.SetTrigger(yes ? "Yes" : "No");

        _bottom.SetActive(false);
        // Flipping before ShowNext makes it present the other slot. Starting from slot 1, a choice
        // flips to slot 2, so ShowNext shows _match2.
        _displayedImageFirst = !_displayedImageFirst;
        if(next)
        ShowNext();
    }

    public void ShowNext() {
        Debug.Log("Show next");
        Init();
        Animator toshow = _imageAnim2;
        Animator tohide = _imageAnim1;
        if (_displayedImageFirst) {
            toshow = _imageAnim1;
            tohide = _imageAnim2;
            _name.text = _match1.Name;
            _subtitle.text = _match1.Subtitle;
        } else {
            _name.text = _match2.Name;
            _subtitle.text = _match2.Subtitle;
        }

        _bottom.SetActive(true);

        toshow.SetTrigger("Appear");
    }

    public void SetRatio(float ratio) {
        Init();
        Animator toshow = _imageAnim2;
        if (_displayedImageFirst) {
            toshow = _imageAnim1;
        }

        // The Opacity parameter of the visible slot's Animator follows the ratio passed in.
        toshow.SetFloat("Opacity", ratio);
        
    }

    public PossibleMatch GetActualPossibleMatch() {
        PossibleMatch match = _match2;
        if (_displayedImageFirst) {
            match = _match1;
        }

        return match;
    }

    public void EndView() {
        _endView.SetActive(true);
    }

    public void AddNextSprite(PossibleMatch possibleMatch) {
        Init();
        if (_attributionOnFirstImage) {
            _image1.sprite = possibleMatch.Picture;
            _match1 = possibleMatch;
        }
        else
        {
            _image2.sprite = possibleMatch.Picture;
            _match2 = possibleMatch;
        }
            

        // Matches loaded in order A, B, C go to slot 1, slot 2, then slot 1 again.
        _attributionOnFirstImage = !_attributionOnFirstImage;
    }

    public void BlockNext() {
        _stopMatching = true;
    }
}
