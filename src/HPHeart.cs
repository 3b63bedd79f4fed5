using UnityEngine;

public class HPHeart : MonoBehaviour {

	public float HP = 20f;

	void OnTriggerEnter2D (Collider2D other) {
		if (!other.GetComponent<PlayerBehaviour>()){
			return;
		}
		GameController gameController = FindObjectOfType(typeof(GameController)) as GameController;
		gameController.AddHP(HP);
		gameObject.SetActive(false);
	}
}
