// Plays one run of the game on the stand-in engine, doing Unity's part: loads the scenes, runs their
// frames and clicks their buttons, and prints what each step shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {

	static void Show (string what, object value) {
		Console.WriteLine ("  " + what + ": " + value);
	}

	static void Main () {
		Scenes.Load ("mainMenu");
		controllerMainMenu menu = Scenes.Get<controllerMainMenu> ("controllerMainMenu");
		Scenes.Frames (1);
		Console.WriteLine ("mainMenu, first launch");
		Show ("policy panel shown", menu.ppPanel.activeSelf);
		menu.accept ();
		Console.WriteLine ("Accept, frames until the loading ends");
		// RunUntil stops after 3000 frames, a minute of game time. Its result is dropped here, so
		// the run goes on and prints whatever state the menu reached.
		Scenes.RunUntil (() => !menu.isLoading);
		Show ("policy panel shown", menu.ppPanel.activeSelf);
		Show ("loading panel shown", menu.loadingPanel.activeSelf);
		Show ("audio paused", AudioListener.pause);
		Console.WriteLine ("Play");
		menu.playStart ();
		Show ("scene", SceneManager.GetActiveScene ().name);

		// Scenes.Get looks the object up by name among the objects of the scene now loaded. If
		// playStart had not reached carSelection, Find would give null and the GetComponent call
		// on it would throw.
		selectionController selection = Scenes.Get<selectionController> ("selectionController");
		Console.WriteLine ("next taxi, Select");
		// carSelectNum is static and 0 in a fresh process, so next gives (0 + 1) % 3 = 1, the
		// second taxi.
		selection.next ();
		Scenes.Frames (1);
		Show ("taxi", selectionController.carSelectNum);
		Show ("camera at", Scenes.Get<cameraSelection> ("cameraSelection").transform.position);
		// Scenes.Build makes no objects for levelSelection, so no button there picks a level; the
		// run loads level 01 itself below.
		selection.select ();
		Show ("scene", SceneManager.GetActiveScene ().name);

		Console.WriteLine ("level 01 chosen, frames until the loading ends");
		Scenes.Load ("01");
		GameManager level = Scenes.Get<GameManager> ("GameManager");
		Scenes.RunUntil (() => !level.isLoading);
		Show ("instruction panel shown", level.instructionPanel.activeSelf);
		Show ("time scale", Time.timeScale);
		Console.WriteLine ("OK, 5 seconds of driving");
		level.Okey ();
		// 250 frames of Scenes.step 0.02 s make 5 seconds of game time at a time scale of 1.
		Scenes.Frames (250);
		Show ("time left", level.timer);
		Console.WriteLine ("the first customer enters a destination trigger, frames until the complete panel shows");
		// Stands in for the physics engine. Every behaviour on the customer gets OnTriggerEnter
		// with the destination's Collider, which the level builder tagged destination.
		level.customer [0].SendMessage ("OnTriggerEnter", level.destin [0].GetComponent<Collider> ());
		Scenes.RunUntil (() => level.MissionCompletePanel.activeSelf);
		Show ("complete panel shown", level.MissionCompletePanel.activeSelf);
		Show ("time bonus", level.timeBonusText.text);
		Show ("score", level.totalScore.text);
		Show ("money", PlayerPrefManager.GetTotalMoney ());
		Show ("taxi driven", level.playerCars [level.carIndex].name + ", active " + level.playerCars [level.carIndex].activeSelf);
		Show ("Level01", PlayerPrefs.GetInt ("Level01"));
	}
}
