/*
 * One tile in the conversation list. SetConversation stores a PossibleMatch and writes its name
 * and picture to child components. A click on the tile's Button passes that match to
 * AllConversationView.OpenConversation. The back-reference can only be set from outside; the list
 * view sets it when it creates the tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConversationDetailBehaviour : MonoBehaviour
{
    private PossibleMatch _conv;
    private Text _name;
    private Image _img;

    private bool _initDone = false;

    public AllConversationView AllConversation { private get; set; }

    // Use this for initialization
    void Start()
    {
        InitReference();
    }

    private void InitReference() {
        if (_initDone)
            return;

        _name = transform.Find("Name").GetComponent<Text>();
        _img = transform.Find("Profile/Image").GetComponent<Image>();

        GetComponent<Button>().onClick.AddListener(() => SelectConversation());

        _initDone=true;
    }

    private void SelectConversation() {
        // A tile with no back-reference ignores clicks.
        if(AllConversation != null)
        AllConversation.OpenConversation(_conv);
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void SetConversation(PossibleMatch conversation) {
        // The tile may be filled right after Instantiate, before Start runs.
        if (!_initDone)
            InitReference();
        _conv = conversation;
        InitTile();
    }

    private void InitTile() {
        _name.text = _conv.Name;
        _img.sprite = _conv.Picture;
     
    }
}
