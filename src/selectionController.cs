using UnityEngine;

public class selectionController : MonoBehaviour {

	// Index into the three taxis, GameManager's playerCars[0..2]; cameraSelection follows it.
	public static int carSelectNum;

	public void next(){
		carSelectNum = (carSelectNum + 1) % 3;
	}

	public void previous(){
		carSelectNum = (carSelectNum + 2) % 3;
	}

	public void select(){
		PlayerPrefManager.setTaxiNo (carSelectNum);
		Application.LoadLevel ("levelSelection");
	}
}
