using UnityEngine;

/// <summary>
/// Holds the navigation views opened over the app, the last one on top.
/// </summary>
public class AppBehaviour : MonoBehaviour {

    public Transform NavigationViewContainer;

    /// <summary>
    /// Destroys the view; the view under it, if there is one, appears again.
    /// </summary>
    public void Close(NavigationView view) {
        Transform closed = view.transform;
        Destroy(view.gameObject);
        for (int i = NavigationViewContainer.childCount - 1; i >= 0; i--) {
            Transform under = NavigationViewContainer.GetChild(i);
            if (under != closed) {
                ViewBehaviour underView = under.GetComponent<ViewBehaviour>();
                if (underView != null)
                    underView.OnAppear();
                return;
            }
        }
    }
}
