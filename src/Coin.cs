using UnityEngine;

public class Coin : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) {
		if (!other.GetComponent<PlayerBehaviour>()){
			return;
		}
		GameController gameController = FindObjectOfType(typeof(GameController)) as GameController;
		gameController.AddGold();
		gameObject.SetActive(false);
	}
}
