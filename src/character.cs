/*
 * Sets a character's idle and walk Animator bools each frame from GameManager's static flags, and
 * finalWalkBool is checked last so it forces walking. Reaching a trigger tagged destination marks
 * the mission complete in GameManager and destroys the character.
 */
using UnityEngine;

public class character : MonoBehaviour {

	public Animator _anim;

	// Use this for initialization
	void Start () {
		_anim.SetBool("idle", true);
		_anim.SetBool("walk", false);
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.animBool) {
			_anim.SetBool ("walk", true);
			_anim.SetBool ("idle", false);
		}

		if (!GameManager.animBool) {
			_anim.SetBool ("idle", true);
			_anim.SetBool ("walk", false);
		}

		if( GameManager.finalWalkBool){	
			_anim.SetBool("idle", false);
			_anim.SetBool("walk", true);
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "destination") {
			GameManager.missionCompleteBool = true;
			GameManager.animBool = false;
			GameManager.iscompleteBool = true;
			Destroy (this.gameObject);
		}
	}
}
