/*
 * Builds a scrollable list of conversation tiles and opens a conversation screen when a tile is
 * picked. AddConversation creates a tile under the content transform and gives it a back-reference
 * to this view. The tile's click calls OpenConversation, which creates the detail prefab under the
 * navigation container of the object named "AboutSms" and hands it the match.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllConversationView : ViewBehaviour {


    private Transform _content;

    public GameObject ConversationTile;
    public GameObject ConversationDetailView;

    private bool _initDone = false;

	// Use this for initialization
	void Start () {
        InitReference();
        Populate();
	}

    private void Populate() {
    }


    public void AddConversation(PossibleMatch match) {
        // Called first because AddConversation can run before Start has set _content.
        InitReference();
        Debug.Log("Add conversation on allconversationview with name:" + match.Name);
        CreateConversation(match);
    }

    public void OpenConversation(PossibleMatch conv) {
        Debug.Log("open conv with :" +conv.Name);
        AppBehaviour app = GameObject.Find("AboutSms").GetComponent<AppBehaviour>();

        GameObject convView = GameObject.Instantiate(ConversationDetailView, app.NavigationViewContainer);
        convView.GetComponent<NavigationView>().SetNavigationControler(app);
        convView.GetComponent<ConversationBehaviour>().SetConversationPossible(conv);
 
    }

    #region "  Instantiate prefab  "

    private void CreateConversation(PossibleMatch conversation) {
        GameObject conversationTile = GameObject.Instantiate(ConversationTile, _content);

            ConversationDetailBehaviour beh = conversationTile.GetComponent<ConversationDetailBehaviour>();

            beh.AllConversation = this;

            beh.SetConversation(conversation);
    }

    private void InitReference() {
        // The flag makes repeat calls from Start and AddConversation cost nothing.
        if(_initDone)
            return;

        _content = transform.Find("Scroll View/Viewport/Content").transform;
        _initDone = true;
    }


    #endregion

}
