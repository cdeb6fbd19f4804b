// One test a job of ../shared/JOBS.md, then the rules that the jobs rest on. The scenes are built by
// the example's scene builders, as the run builds them; the scripts keep static state, so each test
// starts from cleared PlayerPrefs and a freshly loaded scene, one test at a time.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Jobs {

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one. Time.timeScale is
	/// static, and a paused test would leave it at 0. The AdMob stub is a singleton whose banner
	/// set outlives scenes, and it prints only when a name is newly added or removed. The banners
	/// are dropped here so that later banner assertions see their lines.
	/// </summary>
	public Jobs () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
		admob.Admob.Instance ().removeNativeBanner ("MainMenu");
		admob.Admob.Instance ().removeNativeBanner ("Pause");
	}

	/// <summary>
	/// Captures only Console.Out while act runs and puts the old writer back in finally. An
	/// assertion that fails inside act therefore does not leave the output swallowed. Debug.Log
	/// lines go to the error stream and are not captured.
	/// </summary>
	static string Printed (Action act) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		try {
			act ();
		} finally {
			Console.SetOut (console);
		}
		return printed.ToString ();
	}

	static controllerMainMenu Menu () {
		// No frame runs here, so the menu's Start has not been called when this returns.
		Scenes.Load ("mainMenu");
		return Scenes.Get<controllerMainMenu> ("controllerMainMenu");
	}

	// A level whose loading has ended on the closed ad and whose instructions are confirmed.
	static GameManager Level (string name = "01") {
		Scenes.Load (name);
		GameManager level = Scenes.Get<GameManager> ("GameManager");
		// Job 5 shows that one frame is enough for the loading to end, so Okey can follow at once.
		// The prefs were cleared, so the taxi is number 0 unless the test set another.
		Scenes.Frames (1);
		level.Okey ();
		return level;
	}

	static void AssertFaces (GameObject looker, GameObject target) {
		Vector3 way = (target.transform.position - looker.transform.position).normalized;
		// forward is the unit facing that the last LookAt set, so the two unit vectors must round
		// to a distance of 0 at 3 decimals, under 0.0005. Where looker and target share a
		// position, the way normalizes to the zero vector and the check fails.
		Assert.Equal (0, Vector3.Distance (way, looker.transform.forward), 3);
	}

	static string Scene () {
		return SceneManager.GetActiveScene ().name;
	}

	// Job 1
	[Fact]
	public void ConsentHoldsLoadingBackUntilAccepted () {
		controllerMainMenu menu = Menu ();
		Scenes.Frames (2);
		Assert.True (menu.ppPanel.activeSelf);
		menu.decline ();
		Scenes.Frames (2);
		Assert.True (menu.declineText.activeSelf);
		Assert.True (menu.ppPanel.activeSelf);
		// Before accept, neither the two frames nor decline start the loading: the timer must
		// still be exactly 0.
		Assert.Equal (0f, menu.loadingTimer);

		menu.accept ();
		Scenes.Frames (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("accepted"));
		Assert.False (menu.ppPanel.activeSelf);
		Assert.True (menu.loadingTimer > 0);

		// Engine.keysHeld is static and read by Input.GetKey, so L is held for this one frame
		// only. It is cleared before any later frame or test can see it.
		Engine.keysHeld.Add (KeyCode.L);
		Scenes.Frames (1);
		Engine.keysHeld.Clear ();
		Assert.Equal (0, PlayerPrefs.GetInt ("accepted"));
		Assert.True (menu.ppPanel.activeSelf);
		Assert.Contains ("open: http://www.studio.example/privacypolicy.php", Printed (menu.ppLink));
	}

	// Job 2
	[Fact]
	public void ClosedAdEndsLoadingAtOnceAndShowsTheMenuBanner () {
		// Setting accepted first skips the policy panel. The AdMob stub's showInterstitial calls
		// the handler with onAdClosed before it returns, so a closed ad can end the loading within
		// the one captured frame.
		PlayerPrefs.SetInt ("accepted", 1);
		controllerMainMenu menu = Menu ();
		string printed = Printed (() => Scenes.Frames (1));
		Assert.Contains ("ad: AdMob interstitial shown", printed);
		Assert.Contains ("ad: banner MainMenu shown", printed);
		Assert.False (menu.isLoading);
		Assert.False (menu.loadingPanel.activeSelf);
		Assert.False (AudioListener.pause);
	}

	// Job 3
	[Fact]
	public void MenuButtons () {
		PlayerPrefs.SetInt ("accepted", 1);
		controllerMainMenu menu = Menu ();
		Scenes.Frames (1);
		menu.info ();
		menu.settings ();
		Assert.True (menu.infoPanel.activeSelf);
		Assert.True (menu.settingsPanel.activeSelf);
		menu.cancel ();
		Assert.False (menu.infoPanel.activeSelf);
		Assert.False (menu.settingsPanel.activeSelf);
		Assert.Matches ("open: https://.*/developer\\?id=", Printed (menu.share));
		Assert.Matches ("open: https://.*/details\\?id=", Printed (menu.rateUs));

		// The banner was added by the frame near the start of this test, after the constructor
		// removed it, so the stub prints its removal here.
		Assert.Contains ("ad: banner MainMenu removed", Printed (menu.playStart));
		Assert.Equal ("carSelection", Scene ());
	}

	// Job 4
	[Fact]
	public void ChosenTaxiIsDrivenInTheLevel () {
		Scenes.Load ("carSelection");
		// carSelectNum is static and keeps its value from earlier tests, so it is set to 0 before
		// any frame runs. previous then gives (0 + 2) % 3 = 2. The two next calls give (2 + 1) % 3
		// = 0 and then 1, the taxi that select saves.
		selectionController.carSelectNum = 0;
		selectionController selection = Scenes.Get<selectionController> ("selectionController");
		cameraSelection view = Scenes.Get<cameraSelection> ("cameraSelection");
		selection.previous ();
		Scenes.Frames (1);
		Assert.Equal (view.target [2].position, view.transform.position);
		selection.next ();
		selection.next ();
		Scenes.Frames (1);
		Assert.Equal (view.target [1].position, view.transform.position);

		selection.select ();
		Assert.Equal ("levelSelection", Scene ());
		GameManager level = Level ();
		Assert.Equal (1, level.carIndex);
		Assert.True (level.playerCars [1].activeSelf);
		Assert.False (level.playerCars [0].activeSelf);
		Assert.False (level.playerCars [2].activeSelf);
	}

	// Job 5
	[Fact]
	public void LevelStartsTheAdsLoadsAndWaitsForOk () {
		PlayerPrefManager.setTaxiNo (2);
		// A balance of 500 is read back as 700 after the first frame. Together with
		// MoneyAbove500IsKept, where 501 stays, this pins where the balance is raised.
		PlayerPrefManager.SetTotalMoney (500);
		Scenes.Load ("01");
		GameManager level = Scenes.Get<GameManager> ("GameManager");
		string printed = Printed (() => Scenes.Frames (1));
		foreach (string sdk in new [] { "Unity Ads", "StartApp", "Heyzap", "AdMob" })
			Assert.Contains ("ad: " + sdk + " started", printed);
		Assert.Equal (700, PlayerPrefManager.GetTotalMoney ());
		Assert.True (level.playerCars [2].activeSelf);
		Assert.False (level.playerCars [0].activeSelf);
		Assert.False (level.isLoading);
		Assert.True (level.instructionPanel.activeSelf);

		// Before Okey the timer must not move over ten frames; after Okey, one frame takes it
		// below the saved value.
		float timer = level.timer;
		Scenes.Frames (10);
		Assert.Equal (timer, level.timer);
		level.Okey ();
		Scenes.Frames (1);
		Assert.False (level.instructionPanel.activeSelf);
		Assert.True (level.timer < timer);
	}

	// Job 6
	[Fact]
	public void MissionStages () {
		GameManager level = Level ();
		GameObject taxi = level.playerCars [0];
		Scenes.Frames (1);
		AssertFaces (level.directionalArrow, level.pickPoint [0]);
		Assert.True (level.sensors [0].activeSelf);
		Assert.Equal ("700", level.topMoneyText.text);
		Assert.True (level.timer < 400);
		Assert.Equal (level.timer / 400, level.timeBar.fillAmount, 4);

		// Stages are reached by writing GameManager's static fields directly instead of driving
		// the taxi. The constructor does not reset them, so each test that relies on them sets
		// them itself.
		GameManager.count = 1;
		GameManager.cubeColliderBool = 1;
		GameManager.goTimerBool = true;
		float away = Vector3.Distance (level.customer [0].transform.position, taxi.transform.position);
		// 40 frames are 0.8 s of game time, in which the customer must come closer to the taxi
		// than it stood before.
		Scenes.Frames (40);
		AssertFaces (level.directionalArrow, level.pickPoint [1]);
		Assert.True (level.goPassengerText.gameObject.activeSelf);
		Assert.True (level.sensors [1].activeSelf);
		Assert.False (level.sensors [0].activeSelf);
		Assert.True (Vector3.Distance (level.customer [0].transform.position, taxi.transform.position) < away);
		Scenes.Frames (15);
		Assert.False (level.goPassengerText.gameObject.activeSelf);

		GameManager.count = 4;
		GameManager.goTimerBool = true;
		Scenes.Frames (1);
		AssertFaces (level.directionalArrow, level.dropPoint);
		Assert.True (level.goDestinationText.gameObject.activeSelf);

		GameManager.cubeColliderBool = 5;
		away = Vector3.Distance (level.customer [2].transform.position, level.destin [2].transform.position);
		Scenes.Frames (1);
		// The four flags OR together to 1 | 2 | 4 | 8 = 15, every constraint in the stub's enum.
		Assert.Equal (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation, taxi.GetComponent<Rigidbody> ().constraints);
		Assert.True (Vector3.Distance (level.customer [2].transform.position, level.destin [2].transform.position) < away);
	}

	// Job 7
	[Fact]
	public void PassengerAtDestinationCompletesTheMissionAndPaysOnce () {
		GameManager level = Level ();
		Scenes.Frames (50);
		// The stub destroys at once, so the customer already compares equal to null through
		// Object's == operator.
		level.customer [0].SendMessage ("OnTriggerEnter", level.destin [0].GetComponent<Collider> ());
		Assert.True (level.customer [0] == null);
		// The panel must still be hidden 75 frames (1.5 s) after the trigger and be shown 40
		// frames later (2.3 s in all).
		string printed = Printed (() => {
			Scenes.Frames (75);
			Assert.False (level.MissionCompletePanel.activeSelf);
			Scenes.Frames (40);
		});
		Assert.True (level.MissionCompletePanel.activeSelf);
		// The bonus is the timer times 10, truncated by the int cast. The score adds 100 to it,
		// and the saved money adds both to the 700 the level started with.
		int bonus = (int) (level.timer * 10);
		Assert.InRange (bonus, 3980, 3990);
		Assert.Equal (bonus.ToString (), level.timeBonusText.text);
		Assert.Equal ((bonus + 100).ToString (), level.totalScore.text);
		Assert.Equal (700 + bonus + 100, PlayerPrefManager.GetTotalMoney ());
		Assert.Equal (1, PlayerPrefs.GetInt ("Level01"));
		// Exactly one Unity Ads line in the captured frames: completing the mission shows that ad
		// once.
		Assert.Single (printed.Split ('\n'), line => line.StartsWith ("ad: Unity Ads shown"));

		// 50 more frames must not pay again, so the money stays at its value after completion.
		Scenes.Frames (50);
		Assert.Equal (700 + bonus + 100, PlayerPrefManager.GetTotalMoney ());
	}

	// Job 8
	[Fact]
	public void TimeRunningOutFailsTheMission () {
		GameManager level = Level ();
		// 0.01 s is less than one frame's 0.02 s step at a time scale of 1, so one frame uses up
		// the timer.
		level.timer = 0.01f;
		Scenes.Frames (1);
		Assert.True (level.MissionFailedPanel.activeSelf);
		Assert.False (level.MissionCompletePanel.activeSelf);
	}

	// Job 9
	[Fact]
	public void LevelButtons () {
		GameManager level = Level ("03");
		string printed = Printed (level.Pause);
		Assert.Contains ("ad: Heyzap interstitial shown", printed);
		Assert.Contains ("ad: banner Pause shown", printed);
		Assert.True (level.PausePanel.activeSelf);
		Assert.True (AudioListener.pause);
		float timer = level.timer;
		// While paused, ten frames leave the timer exactly where it was; after Resume, one frame
		// makes it smaller.
		Scenes.Frames (10);
		Assert.Equal (timer, level.timer);

		Assert.Contains ("ad: banner Pause removed", Printed (level.Resume));
		Assert.False (level.PausePanel.activeSelf);
		Assert.False (AudioListener.pause);
		Scenes.Frames (1);
		Assert.True (level.timer < timer);

		level.audioOff ();
		Assert.True (AudioListener.pause);
		level.audioOn ();
		Assert.False (AudioListener.pause);
		level.playerCars [0].transform.position = new Vector3 (300, 0, 40);
		// The stub's Vector3.ToString drops trailing zeros with its 0.## format, so the point
		// prints as (300, 0, 40).
		Assert.Contains ("sound: horn at (300, 0, 40)", Printed (level.hornButton));

		// Restart loads 03 again, and loading destroys every object, so Get finds a new
		// GameManager. Next on it saves a level count of 3 and leaves for levelSelection.
		level.Restart ();
		Assert.Equal ("03", Scene ());
		GameManager restarted = Scenes.Get<GameManager> ("GameManager");
		Assert.NotSame (level, restarted);
		restarted.Next ();
		Assert.Equal (3, PlayerPrefManager.GetLevelCount ());
		Assert.Equal ("levelSelection", Scene ());
		Level ().MainMenu ();
		Assert.Equal ("mainMenu", Scene ());
	}

	// Job 10
	[Fact]
	public void PassengerWalksWhileAnimBoolOrFinalWalk () {
		Animator anim = Level ().customer [1].GetComponent<Animator> ();
		Assert.True (anim.GetBool ("idle"));
		GameManager.animBool = true;
		Scenes.Frames (1);
		Assert.True (anim.GetBool ("walk"));
		Assert.False (anim.GetBool ("idle"));
		GameManager.animBool = false;
		Scenes.Frames (1);
		Assert.True (anim.GetBool ("idle"));
		Assert.False (anim.GetBool ("walk"));
		// finalWalkBool alone, with animBool false, also makes the customer walk.
		GameManager.finalWalkBool = true;
		Scenes.Frames (1);
		Assert.True (anim.GetBool ("walk"));
		Assert.False (anim.GetBool ("idle"));
	}

	// Job 11
	[Fact]
	public void SideCameraAtTheTaxiLooksAtTheCustomer () {
		Level ();
		cameraView view = Scenes.Get<cameraView> ("cameraView");
		Assert.True (view.mainCamera.activeSelf);
		Assert.False (view.sideCamera.activeSelf);
		// isCamActive is static and set here directly; the cameras swap on the next frame.
		cameraView.isCamActive = true;
		Scenes.Frames (1);
		Assert.False (view.mainCamera.activeSelf);
		Assert.True (view.sideCamera.activeSelf);
		Assert.Equal (view.taxi.transform.position, view.sideCamera.transform.position);
		AssertFaces (view.sideCamera, view.customer);
		cameraView.isCamActive = false;
		Scenes.Frames (1);
		Assert.True (view.mainCamera.activeSelf);
		Assert.False (view.sideCamera.activeSelf);
	}

	// Job 12
	[Fact]
	public void ControllerNewLevelButtons () {
		Scenes.Load ("petrolLevel");
		controllerNew level = Scenes.Get<controllerNew> ("controllerNew");
		buttons ui = Scenes.Get<buttons> ("buttons");
		// The first frame runs controllerNew.Start, which shows the welcome panel and sets
		// goTextCounter to 0, so no go text shows yet.
		Scenes.Frames (1);
		Assert.True (level.welcomePetrolPanel.activeSelf);
		Assert.False (level.goDestinationText.gameObject.activeSelf);

		ui.yesPetrol ();
		// controllerNew shows a go text while goTextCounter is above 0 and lowers it once a frame.
		// The destination text is still up on the 90th frame and gone on the 91st; goTextChoser 2
		// picks it.
		Scenes.Frames (90);
		Assert.True (level.goDestinationText.gameObject.activeSelf);
		Assert.False (level.goPassengerText.gameObject.activeSelf);
		Assert.True (level.welcomePetrolPanel.activeSelf);
		Scenes.Frames (1);
		Assert.False (level.goDestinationText.gameObject.activeSelf);
		ui.noPetrol ();
		Scenes.Frames (1);
		Assert.True (level.goDestinationText.gameObject.activeSelf);
		Assert.False (level.welcomePetrolPanel.activeSelf);

		// controllerNew.Update copies pauseNresume into Time.timeScale as 1 or 0 on every frame.
		// The stub still runs Update at scale 0, with a deltaTime of 0, so the frame after resume
		// brings the scale back to 1.
		ui.pause ();
		Scenes.Frames (1);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (level.pausePanel.activeSelf);
		ui.resume ();
		Scenes.Frames (1);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (level.pausePanel.activeSelf);

		// restart reloads petrolLevel, so a new controllerNew is found. Exit's quit line comes
		// from the stub's Application.Quit.
		ui.restart ();
		Assert.Equal ("petrolLevel", Scene ());
		Assert.NotSame (level, Scenes.Get<controllerNew> ("controllerNew"));
		Assert.Contains ("quit", Printed (ui.Exit));
	}

	// Job 13
	[Fact]
	public void SavedStateReadsBackWithItsDefaults () {
		// The constructor cleared the prefs, so each getter reads its default before anything is
		// set.
		Assert.Equal (0, PlayerPrefManager.GetTotalMoney ());
		Assert.Equal (0, PlayerPrefManager.GetTaxiNo ());
		Assert.Equal (0, PlayerPrefManager.GetCivilTaxiPurchase ());
		Assert.Equal (0, PlayerPrefManager.GetAudiTaxiPurchase ());
		Assert.Equal (0, PlayerPrefManager.GetLevelCount ());
		PlayerPrefManager.SetTotalMoney (1234);
		PlayerPrefManager.setTaxiNo (2);
		PlayerPrefManager.setCivilTaxiPurchase (1);
		PlayerPrefManager.SetAudiTaxi (1);
		PlayerPrefManager.setLevelCount (4);
		Assert.Equal (1234, PlayerPrefManager.GetTotalMoney ());
		Assert.Equal (2, PlayerPrefManager.GetTaxiNo ());
		Assert.Equal (1, PlayerPrefManager.GetCivilTaxiPurchase ());
		Assert.Equal (1, PlayerPrefManager.GetAudiTaxiPurchase ());
		Assert.Equal (4, PlayerPrefManager.GetLevelCount ());
	}

	// The rules that the jobs rest on

	[Fact]
	public void MenuLoadingWithoutAnAdRunsSixSeconds () {
		PlayerPrefs.SetInt ("accepted", 1);
		controllerMainMenu menu = Menu ();
		// adBool is set false before the first frame, so the loading runs on its timer without an
		// ad. 150 frames are 3 s, half of the 6 s loading, hence a fill of 0.5.
		menu.adBool = false;
		Scenes.Frames (150);
		Assert.True (menu.loadingPanel.activeSelf);
		Assert.True (AudioListener.pause);
		Assert.Equal (0.5f, menu.loadingBar.fillAmount, 2);
		Assert.True (Scenes.RunUntil (() => !menu.isLoading));
		// The bound 6.03 leaves room for the last 0.02 s frame and for float rounding past 6.
		Assert.InRange (menu.loadingTimer, 6f, 6.03f);
		// One more frame is needed before the panel and the paused audio follow the end of
		// loading.
		Scenes.Frames (1);
		Assert.False (menu.loadingPanel.activeSelf);
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void LevelLoadingWithoutAnAdRunsSixSecondsBeforeTheInstructions () {
		Scenes.Load ("01");
		GameManager level = Scenes.Get<GameManager> ("GameManager");
		level.adBool = false;
		// As with the menu, 150 frames (3 s) fill the bar to half, and the instructions wait for
		// the end of the 6 s loading.
		Scenes.Frames (150);
		Assert.True (level.loadingPanel.activeSelf);
		Assert.Equal (0.5f, level.loadingBar.fillAmount, 2);
		Assert.False (level.instructionPanel.activeSelf);
		Assert.True (Scenes.RunUntil (() => level.instructionPanel.activeSelf));
		Assert.InRange (level.loadingTimer, 6f, 6.03f);
		Assert.False (level.loadingPanel.activeSelf);
	}

	[Fact]
	public void MoneyAbove500IsKept () {
		PlayerPrefManager.SetTotalMoney (501);
		Level ();
		Assert.Equal (501, PlayerPrefManager.GetTotalMoney ());
	}

	[Fact]
	public void OnlyARemainingDangerPointFailsAndHidesTheCustomers () {
		GameManager level = Level ();
		Vector3 passed = level.deathSence [0].transform.position;
		GameManager.cubeColliderBool = 1;
		GameManager.count = 1;
		// After one frame at stage 1, the first danger point is destroyed. The stub also drops it
		// from Engine's object list, so standing on its old spot does not fail the mission.
		Scenes.Frames (1);
		Assert.True (level.deathSence [0] == null);
		level.playerCars [0].transform.position = passed;
		Scenes.Frames (1);
		Assert.False (level.MissionFailedPanel.activeSelf);

		// Standing 1.9 units from the second danger point is close enough for two frames to fail
		// the mission, which also hides every customer.
		level.playerCars [0].transform.position = level.deathSence [1].transform.position + new Vector3 (1.9f, 0, 0);
		Scenes.Frames (2);
		Assert.True (level.MissionFailedPanel.activeSelf);
		Assert.All (level.customer, customer => Assert.False (customer.activeSelf));
	}

	[Fact]
	public void TrafficWaveSpawnsOnceAndVanishesNearItsTarget () {
		GameManager level = Level ();
		// The count and the flag start wave 1. The first frame clears the flag again, so the wave
		// spawns once.
		GameManager.trafficGeneratorCount = 1;
		GameManager.trafficGeneratorBool = true;
		Scenes.Frames (1);
		Assert.False (GameManager.trafficGeneratorBool);
		GameObject car = GameObject.Find ("roboCar1(Clone)");
		Assert.True (car != null);
		Assert.True (GameObject.Find ("roboCar3(Clone)") != null);
		Scenes.Frames (40);
		Assert.True (car != null);
		Assert.True (Vector3.Distance (car.transform.position, level.carDestin1.transform.position) < 40);
		AssertFaces (car, level.carDestin1);
		Scenes.Frames (80);
		// By 120 frames, 2.4 s, the car has been destroyed near its target. The held reference now
		// compares equal to null, and Find no longer sees the clone.
		Assert.True (car == null);
		Assert.True (GameObject.Find ("roboCar3(Clone)") == null);
	}

	[Fact]
	public void PauseAdFallsBackFromHeyzapToUnityAdsToStartApp () {
		// The stubs mark each ad used when shown. The second and third Pause must therefore find
		// Heyzap and then Unity Ads with no ready ad, and fall to the next SDK.
		GameManager level = Level ();
		Assert.Contains ("ad: Heyzap interstitial shown", Printed (level.Pause));
		Assert.Contains ("ad: Unity Ads shown", Printed (level.Pause));
		Assert.Contains ("ad: StartApp shown", Printed (level.Pause));
	}
}
