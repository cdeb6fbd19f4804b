/*
 * Switches between a main and a side camera from the static isCamActive flag, checked every frame.
 * The side camera always sits at the taxi's position and, while active, turns to face the
 * customer.
 */
using UnityEngine;

public class cameraView : MonoBehaviour {

    public static bool isCamActive;
    public GameObject taxi, customer;
    public GameObject mainCamera, sideCamera;

    // Use this for initialization
    void Start () {
        
        isCamActive = false;
        mainCamera.SetActive(true);
        sideCamera.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {

        sideCamera.transform.position = taxi.transform.position;
        if (!isCamActive)
        {
            mainCamera.SetActive(true);
            sideCamera.SetActive(false);
        }
        else if (isCamActive)
        {
            sideCamera.SetActive(true);
            sideCamera.transform.LookAt(customer.transform);
            mainCamera.SetActive(false);
        }
	}
}
