/*
 * Shows notifications raised by NotificationManager. Start finds the child views and subscribes
 * SetNotification to its event. Each notification fills the logo, title and text and plays the
 * "Show" trigger; Hide plays "Hide".
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationBehaviour : MonoBehaviour {

    private Animator _anim;
    private Image _logo;

    private Text _title;
    private Text _content;

    // Use this for initialization
    void Start () {
        InitReference();
        NotificationManager.Instance.NewNotification += SetNotification;
    }

    private void InitReference() {
        _anim = GetComponent<Animator>();
        _logo = transform.Find("Panel/Header/Logo").GetComponent<Image>();
        _title = transform.Find("Panel/Header/Title").GetComponent<Text>();
        _content = transform.Find("Panel/Body/Text").GetComponent<Text>();
    }

    public void SetNotification(Notification notification) {
        // If a reference is missing, this view unsubscribes so later notifications skip it, then
        // logs and returns.
        if (_logo == null || _title == null || _content == null || _anim == null) {
            NotificationManager.Instance.NewNotification -= SetNotification;
            Debug.LogWarning("NotificationBehaviour::SetNotification::Init was not done");
            return;
        }

        // A failed assignment is caught and logged with the names of the null references instead
        // of throwing back to the event's raiser.
        try {
            _logo.sprite = notification.Icon;
            _title.text = notification.Title;
            _content.text = notification.Content;
            _anim.SetTrigger("Show");
        } catch {
            string txt = string.Empty;
            // Unity's overloaded equality makes this true once the component has been destroyed.
            if (this == null) {
                txt += "this = null /";
            }else if(transform == null) {
                txt += "transfom = null /";
            }

            if (_logo == null) {
                txt += "logo=null/";
            }if (_title == null) {
                txt += "title=null/";
            }if (_content == null) {
                txt += "content=null/";
            }if (_anim == null) {
                txt += "anim=null/";
            }

            Debug.LogWarning("NotificationBehaviour::SetNotification::Attribution error :" +txt);
        }
    }

    public void Hide() {
        _anim.SetTrigger("Hide");
    }
}
