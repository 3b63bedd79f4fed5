using UnityEngine;

/// <summary>
/// The player's character: it rises while the screen is held and sinks when it is let go. At 0 HP
/// it dies and ends the run.
/// </summary>
public class PlayerBehaviour : MonoBehaviour {

	public bool isDead;
	public float Speed = 3f;

	GameController gameController;
	Vector3 startPosition;

	// Use this for initialization
	void Start () {
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		startPosition = transform.position;
	}

	void Update () {
		if (gameController.GetCurrentState() != GameStates.INGAME || isDead){
			return;
		}
		if (gameController.HP <= 0){
			isDead = true;
			gameController.GoToGameOver();
			return;
		}
		float direction = Input.GetMouseButton(0) ? 1f : -1f;
		Vector3 position = transform.position + new Vector3(0, direction * Speed, 0) * Time.deltaTime;
		// Kept within the spawners' range
		position.y = Mathf.Clamp(position.y, -1.2f, 1.5f);
		transform.position = position;
	}

	public void resetPlayerPosition(){
		isDead = false;
		transform.position = startPosition;
	}
}
