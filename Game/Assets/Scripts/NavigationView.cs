/// <summary>
/// A view opened into an AppBehaviour's NavigationViewContainer; Pop asks the app to close it,
/// unless navigation is blocked.
/// </summary>
public class NavigationView : ViewBehaviour {

    private AppBehaviour _app;
    private bool _navigationBlocked = false;

    public void SetNavigationControler(AppBehaviour app) {
        _app = app;
    }

    public void BlockNavigationView(bool block) {
        _navigationBlocked = block;
    }

    public void Pop() {
        if (_navigationBlocked)
            return;
        _app.Close(this);
    }
}
