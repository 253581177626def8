/*
 * Fills one award tile from an Ending: its name, logo and character text go into child components.
 * The profile background takes the Red color when the ending is done and the gray color otherwise.
 * SetAward calls Init on every use, so the child lookups run again each time and nothing is cached
 * between calls.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// the class AwardTileBehaviour.
/// </summary>
public class AwardTileBehaviour : MonoBehaviour
{
    /// <summary>
    /// The gray color.
    /// </summary>
    public Color gray;

    /// <summary>
    /// The Red color.
    /// </summary>
    public Color Red;

    private Text _name;
    private Image _logo;
    private Image _logoBackground;
    private Ending _end;
    private Text _charName;

    /// <summary>
    /// To the set award.
    /// </summary>
    /// <param name="end">The end.</param>
    public void SetAward(Ending end)
    {
        this._end = end;
        this.Init();

        if (this._end.IsDone)
        {
            this._logoBackground.color = this.Red;
        }
        else
        {
            this._logoBackground.color = this.gray;
        }

        this._name.text = this._end.Name;
        this._logo.sprite = this._end.Logo;
        this._charName.text = this._end.Character;
    }

    private void Init()
    {
        // Child paths must match the tile prefab, or Find returns null and the GetComponent call
        // that follows throws.
        this._name = this.transform.Find("Name").GetComponent<Text>();
        this._logoBackground = this.transform.Find("Profile").GetComponent<Image>();
        this._logo = this.transform.Find("Profile/Image").GetComponent<Image>();
        this._charName = this.transform.Find("CharName").GetComponent<Text>();
    }
}
