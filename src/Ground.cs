/*
 * Scrolls a ground piece left at the game's global speed while the game is in progress and the
 * player is alive, and disables it once it passes x = -25.
 */
using UnityEngine;

public class Ground : MonoBehaviour {
	
	public float Speed = -4f;
	
	
	GameController gameController;
	PlayerBehaviour playerBehaviour;
	
	public bool canAddScoreIfPassThis = true;
	
	
	// Use this for initialization
	void Start () {
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;

		// Speed is copied only once, so later changes to GlobalSpeed don't reach this piece.
		Speed = gameController.GlobalSpeed;
	}
	
	void OnEnable(){
	}
	
	// Update is called once per frame
	void Update () {
		
		if (gameController.GetCurrentState() != GameStates.INGAME)
		{
			return ;
		}

		if(playerBehaviour.isDead)
		{
			return;
		}
		transform.position += new Vector3(Speed, 0, 0) * Time.deltaTime;
		
		if(transform.position.x<-25)
		{
			gameObject.SetActive(false);
		}
	}
}
