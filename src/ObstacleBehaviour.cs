using UnityEngine;

public class ObstacleBehaviour : MonoBehaviour {

	public float Damage = 30f;

	void OnTriggerEnter2D (Collider2D other) {
		if (!other.GetComponent<PlayerBehaviour>()){
			return;
		}
		GameController gameController = FindObjectOfType(typeof(GameController)) as GameController;
		gameController.Hurt(Damage);
		gameController.FlashLight();
		gameObject.SetActive(false);
	}
}
