/*
 * Asks for the player's name. OnClick saves a non-empty input through SaveManager and then
 * deactivates this object; an empty field leaves the screen as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstLaunchBehaviour : MonoBehaviour {

    private InputField _name;
	// Use this for initialization
	void Start () {
        _name = transform.Find("InputField").GetComponent<InputField>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick() {
        if(!string.IsNullOrEmpty(_name.text)) {
            SaveManager.Instance.SetPlayerName(_name.text);
            Next();
        }
    }


    private void Next() {
        gameObject.SetActive(false);
    }
}
