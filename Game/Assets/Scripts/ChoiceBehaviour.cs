using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Swipe feedback: maps a yes/no drag ratio to the animator's Ratio parameter.
/// </summary>
public class ChoiceBehaviour : MonoBehaviour {

    private Image _yes;
    private Image _no;

    public Color YesColor;
	public Color NoColor;
    private RectTransform _rect;

    private float _ratio;

    private Animator _anim;

	// Use this for initialization
	void Start () {
        InitReference();
        SetYesNoRatio(_ratio);
	}

    /// <summary>
    /// choice definitly made, animation has to be launch
    /// </summary>
    /// <param name="yes"></param>
    public void DefinitiveChoice(bool yes) {

        // Ratio is pushed to the extreme for the trigger; the animation resets it to the neutral
        // 0.5 for the next card.
        if (yes) {
            _anim.SetFloat("Ratio", 1);
            _anim.SetTrigger("Yes");
            
        }
        else {
            _anim.SetFloat("Ratio", 0);
            _anim.SetTrigger("No");
        }
        StartCoroutine(ChoiceMadeAnimation(yes));
    }

    #region "  Animation  "

    /// <summary>
    /// Waits half a second, then sets Ratio back to the neutral 0.5.
    /// </summary>
    private IEnumerator ChoiceMadeAnimation(bool yes) {
        yield return new WaitForSeconds(0.5f);
        _anim.SetFloat("Ratio", 0.5f);
    }

    #endregion

    /// <summary>
    /// set the choice animation
    /// </summary>
    /// <param name="ratio">-1 is fully yes and +1 is fully no</param>
    public void SetYesNoRatio(float ratio) {
        // Maps -1..+1 onto 0..1; for example -1 gives 0, 0 gives 0.5, 1 gives 1.
        float move = (ratio + 1) / 2;

        _anim.SetFloat("Ratio", move);

        SetMatchImage(Mathf.Abs(ratio));
    }

    private void SetMatchImage(float ratio) {
        // Interpolates from 1 at no drag to 0.3 at full drag; for example 0.5 gives 0.65.
        float result = Mathf.Lerp(1, 0.3f, ratio);

    }


    /// <summary>
    /// change the size of an image
    /// </summary>
    /// <param name="ratio">the image is less or moore heavy according to the ratio [0,1]</param>
    private void SetImageSize(float ratio) {
        float min = 250;
        float max = 600;
        // Example: ratio 0.5 gives a side of 425.
        float e = Mathf.Lerp(min, max, ratio);

        _rect.sizeDelta = new Vector2(e, e);
    }

    /// <summary>
    /// change the color of an image according to its alpha
    /// </summary>
    /// <param name="img"></param>
    /// <param name="ratioNo"></param>
    /// <param name="mainColor"></param>
    private void SetAlpha(Image img, float ratioNo, Color mainColor) {
        img.color = new Color(img.color.r, img.color.g, img.color.b, ratioNo);
    }

    private void InitReference() {
        _yes = transform.Find("Yes").GetComponent<Image>();
        _no = transform.Find("No").GetComponent<Image>();
        _anim = GetComponent<Animator>();
        _rect = GetComponent<RectTransform>();
    }

	// Update is called once per frame
	void Update () {
	
	}
}
