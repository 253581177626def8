using UnityEngine;

public class ShowcaseMovement : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Horizontal input moves the object along world Z at one unit per second at full axis.
        transform.position += Vector3.forward * Input.GetAxis("Horizontal") * Time.deltaTime;
    }
}
