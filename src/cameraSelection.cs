using UnityEngine;

public class cameraSelection : MonoBehaviour {

	public Transform[] target;

	// Use this for initialization
	void Start () {
			
	}
	// Update is called once per frame
	void Update () {
			// carSelectNum must stay within the target array's length.
			transform.position = target[selectionController.carSelectNum].transform.position;
	}
}
