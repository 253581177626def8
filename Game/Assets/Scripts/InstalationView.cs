using UnityEngine;

/// <summary>
/// Adds nothing to ViewBehaviour yet; OnAppear only forwards to the base.
/// </summary>
public class InstalationView : ViewBehaviour {



	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void OnAppear() {
        base.OnAppear();
    }
}
