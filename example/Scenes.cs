// Does Unity's part of loading a scene: builds the objects of the scenes that the scripts name and
// wires the scripts' fields, as the scene files would. The engine calls Build when the code loads a
// scene by name; the run and the tests load scenes and run frames through here.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {

	public const float step = 0.02f;

	static Scenes () {
		Engine.scenesInBuild = new [] { "mainMenu", "carSelection", "levelSelection", "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "petrolLevel" };
		Engine.buildScene = Build;
	}

	public static void Load (string name) {
		SceneManager.LoadScene (name);
	}

	public static T Get<T> (string name) where T : Component {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame (step);
	}

	// Runs frames until done, a minute of game time at the most; tells whether it got there.
	public static bool RunUntil (System.Func<bool> done) {
		for (int i = 0; i < 3000 && !done (); i++)
			Engine.Frame (step);
		return done ();
	}

	static void Build (string name) {
		if (name == "mainMenu")
			MainMenu ();
		else if (name == "carSelection")
			CarSelection ();
		else if (name == "petrolLevel")
			PetrolLevel ();
		else if (name != "levelSelection")
			Level (name);
	}

	static GameObject Obj (string name, float x = 0, float z = 0) {
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (x, 0, z);
		return o;
	}

	static Text Label (string name) {
		return Obj (name).AddComponent<Text> ();
	}

	static GameObject[] Row (string name, int count, float x, float z) {
		GameObject[] row = new GameObject [count];
		for (int i = 0; i < count; i++)
			row [i] = Obj (name + i, x + 20 * i, z);
		return row;
	}

	static void MainMenu () {
		controllerMainMenu menu = Obj ("controllerMainMenu").AddComponent<controllerMainMenu> ();
		menu.ppPanel = Obj ("ppPanel");
		menu.declineText = Obj ("declineText");
		menu.loadingPanel = Obj ("loadingPanel");
		menu.loadingBar = Obj ("loadingBar").AddComponent<Image> ();
		menu.infoPanel = Obj ("infoPanel");
		menu.settingsPanel = Obj ("settingsPanel");
	}

	static void CarSelection () {
		Obj ("selectionController").AddComponent<selectionController> ();
		cameraSelection view = Obj ("cameraSelection").AddComponent<cameraSelection> ();
		GameObject[] taxis = Row ("taxi", 3, 0, 0);
		view.target = new [] { taxis [0].transform, taxis [1].transform, taxis [2].transform };
	}

	// A level, "01" to "10": the taxi starts at the origin, the pick points, customers and sensors lie
	// ahead, the danger points off to the side, and each traffic wave drives 60 along z to its target.
	static void Level (string name) {
		GameManager level = Obj ("GameManager").AddComponent<GameManager> ();
		level.playerCars = new [] { Obj ("taxi0"), Obj ("taxi1"), Obj ("taxi2") };
		foreach (GameObject taxi in level.playerCars) {
			taxi.tag = "Player";
			taxi.AddComponent<Rigidbody> ();
		}
		level.totalScore = Label ("totalScore");
		level.timeBonusText = Label ("timeBonusText");
		level.MissionCompletePanel = Obj ("MissionCompletePanel");
		level.MissionFailedPanel = Obj ("MissionFailedPanel");
		level.PausePanel = Obj ("PausePanel");
		level.timeBar = Obj ("timeBar").AddComponent<Image> ();
		level.directionalArrow = Obj ("arrow");
		level.directionalArrow.tag = "Arrow";
		level.pickPoint = Row ("pickPoint", 4, 0, 50);
		level.dropPoint = Obj ("dropPoint", 0, 200);
		level.sensors = Row ("sensor", 4, 0, 50);
		level.customer = Row ("customer", 4, 5, 50);
		level.destin = Row ("destin", 4, 5, 200);
		for (int i = 0; i < 4; i++) {
			level.customer [i].AddComponent<character> ()._anim = level.customer [i].AddComponent<Animator> ();
			level.destin [i].tag = "destination";
			level.destin [i].AddComponent<Collider> ();
		}
		level.deathSence = Row ("danger", 4, -100, 100);
		level.goPassengerText = Label ("goPassengerText");
		level.goDestinationText = Label ("goDestinationText");
		level.topMoneyText = Label ("topMoneyText");
		level.countLevel = int.Parse (name);
		Obj ("Loading");
		Obj ("LoadingBar").AddComponent<Image> ();
		level.instructionPanel = Obj ("instructionPanel");
		level.things2Gide = new [] { Obj ("controls") };

		level.carInstantiator1 = Obj ("carInstantiator1", 100, 0).transform;
		level.carInstantiator1b = Obj ("carInstantiator1b", 110, 0).transform;
		level.carInstantiator1c = Obj ("carInstantiator1c", 120, 0).transform;
		level.carInstantiator2a = Obj ("carInstantiator2a", 200, 0).transform;
		level.carInstantiator2b = Obj ("carInstantiator2b", 210, 0).transform;
		level.carInstantiator2c = Obj ("carInstantiator2c", 220, 0).transform;
		level.carInstantiator3 = Obj ("carInstantiator3", 300, 0).transform;
		level.carInstantiatorLast1 = Obj ("carInstantiatorLast1", 400, 0).transform;
		level.carInstantiatorLast2 = Obj ("carInstantiatorLast2", 410, 0).transform;
		level.carDestin1 = Obj ("carDestin1", 110, 60);
		level.carDestin2 = Obj ("carDestin2", 210, 60);
		level.carDestin3 = Obj ("carDestin3", 300, 60);
		level.carDestinLast = Obj ("carDestinLast", 405, 60);
		level.roboCar1 = Obj ("roboCar1", 0, -500);
		level.roboCar2 = Obj ("roboCar2", 0, -500);
		level.roboCar3 = Obj ("roboCar3", 0, -500);
		level.roboCar4 = Obj ("roboCar4", 0, -500);
		level.horn = new AudioClip { name = "horn" };

		GameObject mainCamera = Obj ("mainCamera", 0, -10);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera> ();
		level.audioListenerMainCamera = mainCamera;
		cameraView view = Obj ("cameraView").AddComponent<cameraView> ();
		view.taxi = level.playerCars [PlayerPrefManager.GetTaxiNo ()];
		view.customer = level.customer [0];
		view.mainCamera = mainCamera;
		view.sideCamera = Obj ("sideCamera");
	}

	// A level run by controllerNew, with the buttons script on its canvas.
	static void PetrolLevel () {
		Obj ("buttons").AddComponent<buttons> ();
		controllerNew level = Obj ("controllerNew").AddComponent<controllerNew> ();
		level.pausePanel = Obj ("pausePanel");
		level.welcomePetrolPanel = Obj ("welcomePetrolPanel");
		level.goPassengerText = Label ("goPassengerText");
		level.goDestinationText = Label ("goDestinationText");
	}
}
