using UnityEngine;
using UnityEngine.UI;

public class controllerNew : MonoBehaviour {

	// Set by the buttons script; applied every frame.
	public static bool yesPetrol;
	public static bool welcomePetrolPanelShow;
	public static int goTextChoser;
	public static int goTextCounter;
	public static bool pauseNresume;

	public GameObject pausePanel, welcomePetrolPanel;
	public Text goPassengerText, goDestinationText;

	// Use this for initialization
	void Start () {
		pauseNresume = true;
		welcomePetrolPanelShow = true;
		goTextCounter = 0;
	}

	// Update is called once per frame
	void Update () {
		Time.timeScale = pauseNresume ? 1f : 0f;
		pausePanel.SetActive (!pauseNresume);
		welcomePetrolPanel.SetActive (welcomePetrolPanelShow);

		// goTextChoser 1 is the passenger text, 2 the destination text, each shown for
		// goTextCounter frames.
		bool showGoText = goTextCounter > 0;
		goPassengerText.gameObject.SetActive (showGoText && goTextChoser == 1);
		goDestinationText.gameObject.SetActive (showGoText && goTextChoser == 2);
		if (showGoText) {
			goTextCounter--;
		}
	}
}
