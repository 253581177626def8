using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RestartBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Reloads the scene at build index 0, restarting the whole game state.
        GetComponent<Button>().onClick.AddListener(() => Reset());
	}

    private void Reset() {
        SceneManager.LoadScene(0);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
