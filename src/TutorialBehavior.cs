using UnityEngine;

/// <summary>
/// Starts a run on a tap in the tutorial, once the game allows play and more than half a second
/// has passed since a dialog reset countTimeCanTouch.
/// </summary>
public class TutorialBehavior : MonoBehaviour {

	public float countTimeCanTouch;
	GameController gameController;

	// Use this for initialization
	void Start () {
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
	}

	void Update () {
		countTimeCanTouch += Time.deltaTime;
		if (gameController.GetCurrentState() == GameStates.TUTORIAL && gameController.CanPlay()
		    && countTimeCanTouch > 0.5f && Input.GetMouseButtonDown(0)){
			gameController.StartGame();
			gameController.PlayDuckSoundWhenStart();
		}
	}
}
