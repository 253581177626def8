using UnityEngine;

/// <summary>
/// Base of the app's views.
/// </summary>
public class ViewBehaviour : MonoBehaviour {

    /// <summary>
    /// Brings the view on screen.
    /// </summary>
    public virtual void OnAppear() {
        gameObject.SetActive(true);
    }
}
