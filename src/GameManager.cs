/*
 * Runs one timed taxi mission scene. A loading phase of about six seconds comes first, then an
 * instruction panel that freezes time until Okey is pressed, then a countdown during which the
 * player picks up passengers and drives them to a drop point. The stage comes from public static
 * fields such as count, cubeColliderBool and trafficGeneratorCount, which Update only reads and
 * which Start resets. Each frame Update uses them to aim the arrow, switch sensors, walk customers
 * toward the car and spawn and steer traffic waves. A timeout, a death zone or missionCompleteBool
 * leads to OnMissionEnd, which scores the run, saves money and level progress to player prefs and
 * shows an ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Start deactivates the first three entries and activates the one at the saved taxi index, so
	/// the array needs at least three cars and the saved index must fall inside it.
	/// </summary>
	public GameObject[] playerCars;
	public Text     totalScore;
	public int      score;

	public Text      timeBonusText;
	/// <summary>
	/// Set in OnMissionEnd to the seconds left times ten, truncated; for example, 123.47 seconds
	/// left gives 1234.
	/// </summary>
	public int       timeBonus;

	/// <summary>
	/// Update copies isMissionComplete from the static missionCompleteBool. It sets isMissionFailed
	/// when the timer runs out or the car comes near a death zone. Nothing in this class clears
	/// either flag after Start, so once either is set the countdown stops for the rest of the
	/// scene.
	/// </summary>
	public bool		 isMissionComplete ;
	public bool		 isMissionFailed ;
	public bool		 isPausePanel;

	public GameObject MissionCompletePanel;
	public GameObject MissionFailedPanel;
	public GameObject PausePanel;
	/// <summary>
	/// Counts down from 1 inside OnMissionEnd, which runs once per frame, so the result panels
	/// appear about one second of scaled time after the end handling begins.
	/// </summary>
	private float delayTimer ;

	/// <summary>
	/// Both start at 400 in Start; the ratio drives the time bar, so 100 seconds left fills it to
	/// 0.25.
	/// </summary>
	public  float    timer;
	public	float    totalTimer;
	public  Image    timeBar;
	public  GameObject directionalArrow;

	/// <summary>
	/// Needs four entries, indices 0 to 3, because Update addresses each one directly.
	/// </summary>
	public GameObject[] pickPoint;
	public  GameObject dropPoint;

	public GameObject[] destin;
	public GameObject[] customer;

	/// <summary>
	/// Chooses the arrow target: 0 to 3 point at the matching pick point and 4 points at the drop
	/// point. Any other value leaves the arrow facing its last target.
	/// </summary>
	public static int count;
	/// <summary>
	/// An int stage number from 0 to 5 despite its name. Each value picks the active sensor, the
	/// customer who walks to the car, or the frozen final state.
	/// </summary>
	public static int cubeColliderBool;
	public static bool finalWalkBool;
	public static bool missionCompleteBool;

	public Text goPassengerText,goDestinationText;
	/// <summary>
	/// Gates the "go" prompts. goTextWaiter sets it true, waits one second and clears it, so a
	/// prompt stays visible for about a second after its stage begins.
	/// </summary>
	public static bool goTimerBool;
	public static bool animBool;

	bool petrolDeduct;

	public Text    topMoneyText;
	/// <summary>
	/// Passed to PlayerPrefManager.setLevelCount when Next is pressed.
	/// </summary>
	public int      countLevel;

	public int   carIndex;

	/// <summary>
	/// Update runs the end-of-mission logic only while this is true. Start clears it, and so does
	/// the success branch of OnMissionEnd, which stops further calls after a win.
	/// </summary>
	public static bool iscompleteBool;

	//**********************Loading***********

	public GameObject       loadingPanel;
	/// <summary>
	/// Start replaces loadingPanel and loadingBar with objects found by name, so the scene must
	/// contain objects named "Loading" and "LoadingBar".
	/// </summary>
	public Image            loadingBar;
	public float            loadingTimer;
	/// <summary>
	/// True at scene start. It clears once loadingTimer passes 6 or the interstitial reports it was
	/// closed.
	/// </summary>
	public bool             isLoading = true;

	/// <summary>
	/// OnMissionEnd clears this once it shows an ad, so at most one end-of-mission ad plays per
	/// scene load, even though the failure path keeps calling that method every frame.
	/// </summary>
	public bool             adBool = true;

	public GameObject       instructionPanel ;

	/// <summary>
	/// True from Start until Okey runs. While it is set after loading, Update holds the instruction
	/// panel open with time and audio stopped.
	/// </summary>
	bool hault;

	/// <summary>
	/// When true, Update deactivates every object in things2Gide each frame. Pause and OnMissionEnd
	/// set it; Resume and Okey clear it.
	/// </summary>
	bool boolThings2Hide;

	//*********Waypoints********
	public static bool      pickDropCarpetBool;

	/// <summary>
	/// Four sensors; at stages 0 to 3 Update turns on only the one at the stage index.
	/// </summary>
	public GameObject[] sensors;

	//*********Traffic**********
	public static int       trafficGeneratorCount;
	public Transform        carInstantiator1;
	public Transform        carInstantiator1b;
	public Transform        carInstantiator1c;
	public Transform        carInstantiator2a;
	public Transform        carInstantiator2b;
	public Transform        carInstantiator2c;
	public Transform        carInstantiator3;
	public Transform        carInstantiatorLast1;
	public Transform        carInstantiatorLast2;
	public GameObject       carDestin1;
	public GameObject       carDestin2;
	public GameObject       carDestin3;
	public GameObject       carDestinLast;
	public static bool      trafficGeneratorBool;
	public GameObject       roboCar1;
	public GameObject       roboCar2;
	public GameObject       roboCar3;
	public GameObject       roboCar4;


	//************Horn************
	public AudioClip horn;

	GameObject trafficCar1;
	GameObject trafficCar2;
	GameObject trafficCar3;

	/// <summary>
	/// Four death-zone objects. Stage n destroys entry n-1, so a zone stops counting once its
	/// customer has been reached.
	/// </summary>
	public GameObject[] deathSence;

	//**********Pause******
	public GameObject       audioListenerMainCamera;

	/// <summary>
	/// The controls that Start, Update, Pause, Resume, Okey and OnMissionEnd show and hide
	/// together.
	/// </summary>
	public GameObject[] things2Gide;


	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		foreach (GameObject things in things2Gide) {
			things.gameObject.SetActive (true);
		}

		iscompleteBool = false;
		// *************Add Cars here**************
		playerCars[0].SetActive(false);
		playerCars[1].SetActive(false);
		playerCars[2].SetActive(false);
		carIndex = PlayerPrefManager.GetTaxiNo ();
		playerCars[carIndex].SetActive(true);
		loadingPanel = GameObject.Find ("Loading");
		loadingBar = GameObject.Find ("LoadingBar").GetComponent<Image> ();

		// Sets a money floor: a saved balance of 500 or less becomes 700. For example, 300 becomes
		// 700, while 900 is written back unchanged.
		if (PlayerPrefManager.GetTotalMoney () <= 500) {
			PlayerPrefManager.SetTotalMoney (700);
		} else if (PlayerPrefManager.GetTotalMoney () >= 500) {
			PlayerPrefManager.SetTotalMoney (PlayerPrefManager.GetTotalMoney ());
		} else {
			PlayerPrefManager.SetTotalMoney (700);
		}

		// Restart, MainMenu and Next set the time scale to 0 before loading a scene, so it has to
		// be restored here or the reloaded level would stay frozen.
		Time.timeScale = 1f;
		count = 0;
		cubeColliderBool = 0;
		finalWalkBool = false;
		MissionFailedPanel.gameObject.SetActive (false);
		MissionCompletePanel.gameObject.SetActive (false);
		missionCompleteBool = false;
		isMissionFailed = false;

		goPassengerText.gameObject.SetActive (false);
		goDestinationText.gameObject.SetActive (false);
		goTimerBool = true;

		PausePanel.SetActive (false);
		animBool = false;

		petrolDeduct = false;

		// 400 seconds of play at normal speed before the mission fails on time.
		delayTimer = 1;
		timer				   = 400;
		totalTimer = 400;


		admob.Admob.Instance().removeNativeBanner("carSelection");
		admob.Admob.Instance ().removeNativeBanner ("MainMenu");

		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		StartApp.StartAppWrapper.init ();
		StartApp.StartAppWrapper.loadAd ();

		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.fetch("default");

		// With this handler, closing the interstitial ends the loading phase early. OnDestroy
		// removes it so the Admob instance keeps no handler bound to a destroyed manager after a
		// scene change.
		admob.Admob.Instance().interstitialEventHandler += onInterstitialEvent;//for interstitial ad event

		admob.Admob.Instance().initAdmob("BannerId", "YOUR_ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance ().loadInterstitial ();

		//***************Panel*************
		instructionPanel.SetActive (false);
		hault = true;
		boolThings2Hide = true;
		pickDropCarpetBool = false;
		trafficGeneratorCount = 0;
		trafficGeneratorBool = false;

		// The controls end Start hidden; Okey or Resume shows them again.
		foreach (GameObject things in things2Gide) {

			things.gameObject.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {

		// During loading, audio stays paused and the bar fills by loadingTimer / 6, so 3 seconds
		// in gives 0.5. loadingTimer grows by scaled frame time until it passes 6.
		if (isLoading) {
			loadingPanel.SetActive (true);

			AudioListener.pause = true;
			if (loadingTimer <= 6) {
				
				loadingTimer += Time.deltaTime;

				// Checked every loading frame, so an interstitial is requested whenever one
				// becomes ready while adBool is set.
				if (adBool && admob.Admob.Instance ().isInterstitialReady ()) {
					
					admob.Admob.Instance().showInterstitial();
				} 

				if (loadingTimer > 6) {
					isLoading = false;
				}
			}
			loadingBar.fillAmount = loadingTimer / 6;
		}

		if (!isLoading) {
			loadingPanel.SetActive (false);

			// While hault is set, the time scale of 0 stops the countdown because deltaTime
			// becomes 0, yet Update keeps running and re-applies the freeze every frame.
			if (hault) {
				instructionPanel.gameObject.SetActive (true);
				AudioListener.pause = true;
				Time.timeScale = 0f;
			} else if(!hault){
				instructionPanel.gameObject.SetActive (false);
				foreach (GameObject things in things2Gide) {

					things.gameObject.SetActive (!boolThings2Hide);
				}
			}

			//**********Add to hide

			if (boolThings2Hide) {
				foreach (GameObject things2Hide in things2Gide) {

					things2Hide.gameObject.SetActive (false);
				}
			} else if (!boolThings2Hide) {
				foreach (GameObject things2Show in things2Gide) {
					things2Show.gameObject.SetActive (true);
				}
			}

			// Unity's overloaded null check is true for destroyed objects, so a missing or
			// destroyed car is replaced by the object tagged "Player".
			if (!playerCars [carIndex]) {

				playerCars [carIndex] = GameObject.FindGameObjectWithTag ("Player");

			}

			if (!directionalArrow) {

				directionalArrow = GameObject.FindGameObjectWithTag ("Arrow");

			}
				
			// The countdown runs only while no outcome is decided. At a time scale of 0 deltaTime
			// is 0, so pausing also stops it.
			if (!isMissionComplete && !isMissionFailed) {

				timer = timer - Time.deltaTime;
				MissionCompletePanel.gameObject.SetActive (false);
			}

			// Copied one frame after stage 5 sets the static flag, because the stage logic runs
			// later in this same Update.
			if (missionCompleteBool) {

				isMissionComplete = true;
			}

			if (timer <= 0) {
				isMissionFailed = true;
			}

			//if Mission is Failed
			if (isMissionFailed) {
				MissionFailedPanel.SetActive (true);	
			} else if (!isMissionFailed) {
				MissionFailedPanel.SetActive (false);
			}

			//if Mission has ended
			if (isMissionComplete || isMissionFailed) {
				Debug.Log ("Mission is Completed: ..................... ");
				if (iscompleteBool) {
					if (goTimerBool) {
						StartCoroutine (goTextWaiter ());
					} else if (!goTimerBool) {
						Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!   :Mission is Completed: !!!!!!!!!!!!!!!!!!!!!!! ");
						OnMissionEnd ();
					} 
				}
			} 


			timeBar.fillAmount = timer / totalTimer;

			//Direction towards pickpoint1
			if (count == 0) {

				// At stage 0 the arrow aims at the first pick point even though the customer block
				// below keeps it deactivated.
				directionalArrow.transform.LookAt (pickPoint [0].transform.position);
			}

			// if touch pickpoint1
			if (count == 1) {

				// Arriving at the first pick point hides it. The passenger prompt stays up while
				// goTimerBool is true, and a new waiter starts every frame until the flag clears.
				directionalArrow.transform.LookAt (pickPoint [1].transform.position);
				pickPoint [0].gameObject.SetActive (false);

				if (goTimerBool) {
					goPassengerText.gameObject.SetActive (true);
					StartCoroutine (goTextWaiter ());
				} else if (!goTimerBool) {
					goPassengerText.gameObject.SetActive (false);
				}

			
			} else if (count == 2) {

				directionalArrow.transform.LookAt (pickPoint [2].transform.position);

				if (goTimerBool) {
					goPassengerText.gameObject.SetActive (true);
					StartCoroutine (goTextWaiter ());
				} else if (!goTimerBool) {
					goPassengerText.gameObject.SetActive (false);
				}
			
			} else if (count == 3) {

				directionalArrow.transform.LookAt (pickPoint [3].transform.position);

				if (goTimerBool) {
					goPassengerText.gameObject.SetActive (true);
					StartCoroutine (goTextWaiter ());
				} else if (!goTimerBool) {
					goPassengerText.gameObject.SetActive (false);
				}
			} else if (count == 4) {

				// Once the pick points are done, the arrow targets the drop point and the
				// destination prompt replaces the passenger prompt.
				directionalArrow.transform.LookAt (dropPoint.transform.position);

				if (goTimerBool) {
					goDestinationText.gameObject.SetActive (true);
					StartCoroutine (goTextWaiter ());
				} else if (!goTimerBool) {
					goDestinationText.gameObject.SetActive (false);
				}
			}

				
			//customer direction
			if (cubeColliderBool == 0) {
				// Stage 0: only the first sensor is active and all pick points are hidden.
				sensors[0].gameObject.SetActive(true);
				sensors[1].gameObject.SetActive(false);
				sensors[2].gameObject.SetActive(false);
				sensors[3].gameObject.SetActive(false);

				pickPoint [0].gameObject.SetActive (false);
				pickPoint [1].gameObject.SetActive (false);
				pickPoint [2].gameObject.SetActive (false);
				pickPoint [3].gameObject.SetActive (false);		
			} else if (cubeColliderBool == 1) {
				// Stages 1 to 4 share a pattern. Stage n enables sensor n, destroys death zone n-1
				// and moves customer n-1 toward the car by 0.05 units per frame. The step is fixed
				// per frame, so it ignores Time.timeScale and frame rate.
				sensors[0].gameObject.SetActive(false);
				sensors[1].gameObject.SetActive(true);
				sensors[2].gameObject.SetActive(false);
				sensors[3].gameObject.SetActive(false);

				Destroy(deathSence[0]);
				customer [0].transform.position = Vector3.MoveTowards (customer [0].transform.position, playerCars[carIndex].transform.position, 0.05f);
			} else if (cubeColliderBool == 2) {
				sensors[0].gameObject.SetActive(false);
				sensors[1].gameObject.SetActive(false);
				sensors[2].gameObject.SetActive(true);
				sensors[3].gameObject.SetActive(false);

				Destroy(deathSence[1]);
				customer [1].transform.position = Vector3.MoveTowards (customer [1].transform.position, playerCars[carIndex].transform.position, 0.05f);
			} else if (cubeColliderBool == 3) {
				sensors[0].gameObject.SetActive(false);
				sensors[1].gameObject.SetActive(false);
				sensors[2].gameObject.SetActive(false);
				sensors[3].gameObject.SetActive(true);

				Destroy(deathSence[2]);
				customer [2].transform.position = Vector3.MoveTowards (customer [2].transform.position, playerCars[carIndex].transform.position, 0.05f);
			} else if (cubeColliderBool == 4) {
				// Stage 4 only turns off sensor 0, so sensor 3 keeps the state stage 3 left it in.
				sensors[0].gameObject.SetActive(false);

				Destroy(deathSence[3]);
				customer [3].transform.position = Vector3.MoveTowards (customer [3].transform.position, playerCars[carIndex].transform.position, 0.05f);
			} else if (cubeColliderBool == 5) {

				// Stage 5 freezes the car's position and rotation and raises the static completion
				// flags, which Update turns into isMissionComplete on the next frame.
				playerCars [carIndex].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

				animBool = true;
				missionCompleteBool = true;

				finalWalkBool = true;

			} 

			// Once finalWalkBool is set, every frame detaches all four customers from their
			// parents, shows them, turns them toward their destinations and moves them by fixed
			// per-frame steps of 0.07, 0.06, 0.04 and 0.04. Each customer is also put on layer 15.
			if (finalWalkBool) {

				customer [0].transform.SetParent (null);
				customer [0].gameObject.SetActive (true);
				customer [0].transform.LookAt (destin[0].transform);
				customer [0].transform.position = Vector3.MoveTowards (customer [0].transform.position, destin[0].transform.position, 0.07f);

				customer [0].layer = 15;

				customer[1].transform.SetParent (null);
				customer [1].gameObject.SetActive (true);
				customer [1].transform.LookAt (destin[1].transform);
				customer [1].transform.position = Vector3.MoveTowards (customer [1].transform.position, destin[1].transform.position, 0.06f);

				customer [1].layer = 15;

				customer [2].transform.SetParent (null);
				customer [2].gameObject.SetActive (true);
				customer [2].transform.LookAt (destin[2].transform);
				customer [2].transform.position = Vector3.MoveTowards (customer [2].transform.position, destin[2].transform.position, 0.04f);

				customer [2].layer = 15;

				customer [3].transform.SetParent (null);
				customer [3].gameObject.SetActive (true);
				customer [3].transform.LookAt (destin[3].transform);
				customer [3].transform.position = Vector3.MoveTowards (customer [3].transform.position, destin[3].transform.position, 0.04f);

				customer [3].layer = 15;



			}

			Debug.Log("trafficgeneratorCount is:  " + trafficGeneratorCount);
			// Wave 1 spawns three cars once, then steers them toward carDestin1 at 0.7, 0.6 and
			// 0.5 units per frame and destroys each within 5 units. For example, a car 20 units
			// away at 0.7 per frame gets inside 5 units after 22 frames.
			if(trafficGeneratorCount == 1){
				if (trafficGeneratorBool) {
					
					// trafficCar1 to trafficCar3 are reused across stages. A new wave overwrites the
					// references, and any car still moving from the previous wave is no longer steered
					// or destroyed.
					trafficCar1 = Instantiate (roboCar1, carInstantiator1.position, carInstantiator1.rotation);
					trafficCar2 = Instantiate (roboCar2, carInstantiator1b.position, carInstantiator1b.rotation);
					trafficCar3 = Instantiate (roboCar3, carInstantiator1c.position, carInstantiator1c.rotation);

					trafficGeneratorBool = false;

				}

				// After Destroy takes effect these checks read true for null, so destroyed cars
				// are skipped on later frames.
				if (trafficCar1 != null) {

					trafficCar1.transform.LookAt (carDestin1.transform);
				}

				if (trafficCar2 != null) {

					trafficCar2.transform.LookAt (carDestin1.transform);
				}

				if (trafficCar3 != null) {

					trafficCar3.transform.LookAt (carDestin1.transform);
				}

				if (trafficCar1 != null) {

					trafficCar1.transform.position = Vector3.MoveTowards (trafficCar1.transform.position, carDestin1.transform.position, 0.7f);
				}

				if (trafficCar2 != null) {

					trafficCar2.transform.position = Vector3.MoveTowards (trafficCar2.transform.position, carDestin1.transform.position, 0.6f);

				}

				if (trafficCar3 != null) {

					trafficCar3.transform.position = Vector3.MoveTowards (trafficCar3.transform.position, carDestin1.transform.position, 0.5f);
				}

				//Breaking
				if (trafficCar1 != null && Vector3.Distance (trafficCar1.transform.position, carDestin1.transform.position) <= 5f) { 
					Destroy (trafficCar1);
					Debug.Log ("I am not nul");
				}

				if (trafficCar2 != null && Vector3.Distance (trafficCar2.transform.position, carDestin1.transform.position) <= 5f) {
					Destroy (trafficCar2);
				}


				if (trafficCar3 != null && Vector3.Distance (trafficCar3.transform.position, carDestin1.transform.position) <= 5f) {
					Destroy (trafficCar3);
				}


			} else if (trafficGeneratorCount == 2) {
				// Wave 2 uses the same steps as wave 1, with the second set of spawn points and
				// carDestin2.
				if (trafficGeneratorBool) {


					trafficCar1 = Instantiate (roboCar1, carInstantiator2a.position, carInstantiator2a.rotation);
					trafficCar2 = Instantiate (roboCar2, carInstantiator2b.position, carInstantiator2b.rotation);
					trafficCar3 = Instantiate (roboCar3, carInstantiator2c.position, carInstantiator2c.rotation);

					trafficGeneratorBool = false;

				} 


				if (trafficCar1 != null) {

					trafficCar1.transform.LookAt (carDestin2.transform);
				}

				if (trafficCar2 != null) {

					trafficCar2.transform.LookAt (carDestin2.transform);
				}


				if (trafficCar3 != null) {

					trafficCar3.transform.LookAt (carDestin2.transform);
				}

				if (trafficCar1 != null) {

					trafficCar1.transform.position = Vector3.MoveTowards (trafficCar1.transform.position, carDestin2.transform.position, 0.7f);
				}


				if (trafficCar2 != null) {

					trafficCar2.transform.position = Vector3.MoveTowards (trafficCar2.transform.position, carDestin2.transform.position, 0.6f);
				}


				if (trafficCar3 != null) {

					trafficCar3.transform.position = Vector3.MoveTowards (trafficCar3.transform.position, carDestin2.transform.position, 0.5f);

				}

				//Breaking
				if (trafficCar1 != null && Vector3.Distance (trafficCar1.transform.position, carDestin2.transform.position) <= 5f) { 
					Destroy (trafficCar1);
					Debug.Log ("I am not nul");
				}

				if (trafficCar2 != null && Vector3.Distance (trafficCar2.transform.position, carDestin2.transform.position) <= 5f) {
					Destroy (trafficCar2);
				}


				if (trafficCar3 != null && Vector3.Distance (trafficCar3.transform.position, carDestin2.transform.position) <= 5f) {
					Destroy (trafficCar3);
				}


			} else if (trafficGeneratorCount == 3) {
				// Wave 3 spawns and steers only trafficCar1; trafficCar2 and trafficCar3 are not
				// touched in this branch.
				if (trafficGeneratorBool) {
					
					trafficCar1 = Instantiate (roboCar1, carInstantiator3.position, carInstantiator3.rotation);


					trafficGeneratorBool =false;
				}

				if (trafficCar1 != null) {

					trafficCar1.transform.LookAt (carDestin3.transform);
				}

			
				if (trafficCar1 != null) {

					trafficCar1.transform.position = Vector3.MoveTowards (trafficCar1.transform.position, carDestin3.transform.position, 0.6f);
				}
			

				//Breaking
				if (trafficCar1 != null && Vector3.Distance (trafficCar1.transform.position, carDestin3.transform.position) <= 5f) { 
					Destroy (trafficCar1);

				}



			} else if (trafficGeneratorCount == 4) {
				// Wave 4 spawns two cars at the last spawn points and sends them to carDestinLast
				// at 0.6 and 0.5 units per frame.
				if (trafficGeneratorBool) {
					
					trafficCar1 = Instantiate (roboCar1, carInstantiatorLast1.position, carInstantiatorLast1.rotation);
					trafficCar2 = Instantiate (roboCar2, carInstantiatorLast2.position, carInstantiatorLast2.rotation);

					trafficGeneratorBool=false;
				}

				if (trafficCar1 != null) {

					trafficCar1.transform.LookAt (carDestinLast.transform);
				}
				if (trafficCar2 != null) {

					trafficCar2.transform.LookAt (carDestinLast.transform);
				}

				if (trafficCar1 != null) {

					trafficCar1.transform.position = Vector3.MoveTowards (trafficCar1.transform.position, carDestinLast.transform.position , 0.6f);
				}

				if (trafficCar2 != null) {

					trafficCar2.transform.position = Vector3.MoveTowards (trafficCar2.transform.position, carDestinLast.transform.position , 0.5f);
				}


				//Breaking
				if (trafficCar1 != null && Vector3.Distance (trafficCar1.transform.position, carDestinLast.transform.position) <= 5f) { 
					Destroy (trafficCar1);
				}

				if (trafficCar2 != null && Vector3.Distance (trafficCar2.transform.position, carDestinLast.transform.position) <= 5f) { 
					Destroy (trafficCar2);
				}


			}

			// The zones are checked in order, and the first one still alive within 2 units of the
			// car fails the mission, hides the passenger prompt and deactivates every customer.
			if (deathSence [0] != null && Vector3.Distance (playerCars[carIndex].transform.position, deathSence [0].transform.position) <= 2) {
				isMissionFailed = true;
				goPassengerText.gameObject.SetActive (false);

				foreach (GameObject hide in customer) {

					hide.gameObject.SetActive (false);
				} 

			}else if(deathSence [1] != null && Vector3.Distance (playerCars[carIndex].transform.position, deathSence [1].transform.position) <= 2){
				isMissionFailed = true;
				goPassengerText.gameObject.SetActive (false);

				foreach (GameObject hide in customer) {

					hide.gameObject.SetActive (false);
				} 
			}else if(deathSence [2] != null && Vector3.Distance (playerCars[carIndex].transform.position, deathSence [2].transform.position) <= 2){
				isMissionFailed = true;
				goPassengerText.gameObject.SetActive (false);

				foreach (GameObject hide in customer) {

					hide.gameObject.SetActive (false);
				} 
			}else if(deathSence [3] != null && Vector3.Distance (playerCars[carIndex].transform.position, deathSence [3].transform.position) <= 2){
				isMissionFailed = true;
				goPassengerText.gameObject.SetActive (false);

				foreach (GameObject hide in customer) {

					hide.gameObject.SetActive (false);
				} 
			}

			// Refreshed every frame from saved prefs, so the money added in OnMissionEnd shows up
			// at once.
			topMoneyText.text = (PlayerPrefManager.GetTotalMoney () ).ToString();
		}
	
	}






	/// <summary>
	/// Called every frame while Update's end branch is active, so the score is recomputed each
	/// time. For example, 250 seconds left gives timeBonus 2500 and score 2600. The panels, money
	/// and unlocks apply only once delayTimer reaches zero and goTimerBool is false. After a win,
	/// clearing iscompleteBool stops the calls, so money is added once. After a failure the calls
	/// continue, and adBool limits them to one ad.
	/// </summary>
	public void OnMissionEnd(){//***********

		admob.Admob.Instance().showNativeBannerRelative (new admob.AdSize (360, 100), admob.AdPosition.TOP_RIGHT, 0, "YOUR_ADMOB_NATIVE_BANNER_ID", "Pause");

		// Raising drag slows the car while the result screen comes up.
		playerCars[carIndex].GetComponent<Rigidbody> ().drag = 5f;

		timeBonus = (int) (timer * 10);
		score = timeBonus + 100;
		delayTimer -= Time.deltaTime;
		if (delayTimer <= 0) {
			if (!goTimerBool) {
				
				if (isMissionComplete) {
					
					MissionCompletePanel.SetActive (true);
					timeBonusText.text = timeBonus.ToString ();
					timeBonusText.gameObject.SetActive (true);

					totalScore.text = score.ToString ();
					totalScore.gameObject.SetActive (true);

					// Adds the score to the saved balance; with 700 saved and a score of 2600 the
					// new total is 3300.
					PlayerPrefManager.SetTotalMoney (score + PlayerPrefManager.GetTotalMoney ());


					// Scene names "01" to "10" set the matching LevelNN key to 1. Any other scene
					// name unlocks nothing.
					if (SceneManager.GetActiveScene().name == "01") {
						PlayerPrefs.SetInt ("Level01", 1);
					}
					if (SceneManager.GetActiveScene().name == "02") {
						PlayerPrefs.SetInt ("Level02", 1);
					}

					if (SceneManager.GetActiveScene().name == "03") {
						PlayerPrefs.SetInt ("Level03", 1);
					}
					if (SceneManager.GetActiveScene().name == "04") {
						PlayerPrefs.SetInt ("Level04", 1);
					}
					if (SceneManager.GetActiveScene().name == "05") {
						PlayerPrefs.SetInt ("Level05", 1);
					}

					if (SceneManager.GetActiveScene().name == "06") {
						PlayerPrefs.SetInt ("Level06", 1);
					}
					if (SceneManager.GetActiveScene().name == "07") {
						PlayerPrefs.SetInt ("Level07", 1);
					}

					if (SceneManager.GetActiveScene().name == "08") {
						PlayerPrefs.SetInt ("Level08", 1);
					}
					if (SceneManager.GetActiveScene().name == "09") {
						PlayerPrefs.SetInt ("Level09", 1);
					}
					if (SceneManager.GetActiveScene().name == "10") {
						PlayerPrefs.SetInt ("Level10", 1);
					}
					iscompleteBool = false;

					// Shows the Advertisement ad if it is ready, otherwise the StartAppWrapper ad.
					// adBool clears either way, so no further end-of-mission ad is attempted.
					if (adBool) {
						if (Advertisement.IsReady ()) {
							Advertisement.Show ();
							adBool = false;
						} else {
							StartApp.StartAppWrapper.showAd ();
							adBool = false;
						}
					}
				} 
				if (isMissionFailed) {
					MissionFailedPanel.SetActive (true);

					if (adBool) {
						if (Advertisement.IsReady ()) {
							Advertisement.Show ();
							adBool = false;
						} else {
							StartApp.StartAppWrapper.showAd ();
							adBool = false;
						}
					}
				}
			}
		}
		// Update reads this and hides the controls every following frame.
		boolThings2Hide = true;
	}

	/// <summary>
	/// Tries HZInterstitialAd first, then Advertisement, then StartAppWrapper. It then freezes
	/// time, which stops the countdown and goTextWaiter but not Update's fixed per-frame movements.
	/// </summary>
	public void Pause(){
		if (HZInterstitialAd.isAvailable("default")) {
			// We have an interstitial, so we can show them a full-screen ad!
			HZInterstitialAd.show("default");
		} else if (Advertisement.IsReady ()) {
			Advertisement.Show ();
		} else {
			StartApp.StartAppWrapper.showAd ();
		}


		admob.Admob.Instance().showNativeBannerRelative (new admob.AdSize (360, 100), admob.AdPosition.TOP_RIGHT, 0, "YOUR_ADMOB_NATIVE_BANNER_ID", "Pause");

		boolThings2Hide = true;
		Time.timeScale = 0.0f;
		PausePanel.SetActive (true);
		AudioListener.pause = true;
		foreach (GameObject things in things2Gide) {

			things.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// The time scale is left at 0 here; Start of the reloaded scene sets it back to 1.
	/// </summary>
	public void Restart(){
		Time.timeScale = 0.0f;
		AudioListener.pause = false;
		admob.Admob.Instance ().removeNativeBanner ("Pause");
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void MainMenu(){
		Time.timeScale = 0.0f;
		AudioListener.pause = false;
		admob.Admob.Instance ().removeNativeBanner ("Pause");
		SceneManager.LoadScene("mainMenu");
	}

	public void Resume(){
		Time.timeScale = 1.0f;
		PausePanel.SetActive (false);
		AudioListener.pause = false;
		admob.Admob.Instance ().removeNativeBanner ("Pause");
		boolThings2Hide = false;
		foreach (GameObject things in things2Gide) {

			things.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Saves countLevel through PlayerPrefManager before opening level selection.
	/// </summary>
	public void Next(){
		Time.timeScale = 0.0f;
		AudioListener.pause = false;
		PlayerPrefManager.setLevelCount (countLevel);
		admob.Admob.Instance ().removeNativeBanner ("Pause");
		SceneManager.LoadScene("levelSelection");
	}

	public void Okey(){

		// Dismisses the instruction panel and restores normal time, controls and audio.
		Time.timeScale = 1;
		admob.Admob.Instance ().removeNativeBanner ("Pause");
		instructionPanel.SetActive (false);

		foreach (GameObject things in things2Gide) {

			things.gameObject.SetActive (true);
		}
		AudioListener.pause = false;
		// Clearing hault ends the frozen instruction state; time runs again from here.
		hault = false;
		boolThings2Hide = false;
	}

	public void hornButton(){
		// Plays the horn once at the player car's current position.
		AudioSource.PlayClipAtPoint (horn, playerCars [carIndex].transform.position);
		Instantiate (horn ,Camera.main.transform.position , Camera.main.transform.rotation );
	}

	/// <summary>
	/// Only a global toggle; the loading and instruction phases of Update set AudioListener.pause
	/// to true every frame and override it.
	/// </summary>
	public void audioOn(){
		AudioListener.pause = false;
	}

	public void audioOff(){
		AudioListener.pause = true;
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so pausing stretches the one-second prompt window.
	/// </summary>
	IEnumerator goTextWaiter(){
		goTimerBool = true;
		yield return new WaitForSeconds (1f);
		goTimerBool = false;
	}

	/// <summary>
	/// Closing the interstitial ends loading immediately, even before the six-second bar fills.
	/// </summary>
	private void onInterstitialEvent(string eventName, string msg){
		if (eventName == admob.AdmobEvent.onAdClosed) {

			isLoading = false;
		}
	}

	void OnDestroy () {
		admob.Admob.Instance ().interstitialEventHandler -= onInterstitialEvent;
	}
}
