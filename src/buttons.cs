/*
 * UI button handlers: restart reloads the active scene by its index and Exit quits. The others set
 * static fields on controllerNew for the petrol choice and the pause state.
 */
using UnityEngine;

public class buttons : MonoBehaviour {

	public void restart(){
		Application.LoadLevel (Application.loadedLevel);
	}

	public void Exit(){
		Application.Quit ();
	}

	public void yesPetrol(){
		controllerNew.yesPetrol = true;	
		controllerNew.goTextChoser = 2;
		controllerNew.goTextCounter = 90;
	}

	public void noPetrol(){
		controllerNew.yesPetrol = false;
		controllerNew.welcomePetrolPanelShow = false;
		controllerNew.goTextChoser = 2;
		controllerNew.goTextCounter = 90;
	}

	public void pause(){
		controllerNew.pauseNresume = false;
	}

	public void resume(){
		controllerNew.pauseNresume = true;
	}
}
