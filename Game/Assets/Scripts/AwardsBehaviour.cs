/*
 * On Start, creates one award tile for each ending that TalkManager lists, under the scroll view's
 * content, and fills it through SetAward.
 */
using UnityEngine;

public class AwardsBehaviour : MonoBehaviour {

	public GameObject Tile;

    private Transform _content;

	// Use this for initialization
	void Start () {

        foreach (var end in TalkManager.Instance.ListEndings()) {
            CreateAward(end);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}



    private void CreateAward(Ending end) {
        // The content transform is looked up again for every award rather than once.
        _content = transform.Find("Scroll View/Viewport/Content");
        GameObject award = GameObject.Instantiate(Tile, _content);
        AwardTileBehaviour beh = award.GetComponent<AwardTileBehaviour>();
        beh.SetAward(end);
    }
}
