using UnityEngine;

public class Loading : MonoBehaviour {

    Vector3  eulerAngles;
	// Use this for initialization

	void Start () {
        eulerAngles = transform.localEulerAngles;      
	}
	
	// Update is called once per frame
	void Update () {

        // Turns clockwise at 90 degrees per second regardless of frame rate.
        eulerAngles.z -= 90f * Time.deltaTime;

        transform.localEulerAngles = eulerAngles;
	   
	}
}
