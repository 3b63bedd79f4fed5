/*
 * Shows the end-of-round panel with the final and best score, saving a new best to PlayerPrefs
 * under "Score" and picking one of three random tips. HideGameOver closes the panel and rearms the
 * lose branch, so after each restart the lose tip is chosen only once.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour {
	
	public TextMesh finalScore;
	public TextMesh bestScore;
	public GameObject content;
	public GameObject newBestScore;
	float currentTimeGameOver;
	public GameObject rateButton;
	bool playSoundLose;

	public GameObject particleIfWin;
	public TextMesh Tip;
	
	// Use this for initialization
	void Start () {
		HideGameOver();
		particleIfWin.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetGameOver(int scoreInGame, bool isTapOnZombie)
	{	
		int tipIndex;
		// A new best is saved at once, so repeated calls with the same score match neither branch.
		if (scoreInGame>PlayerPrefs.GetInt("Score"))
		{
			PlayerPrefs.SetInt("Score",scoreInGame);
			newBestScore.SetActive(true);

			SoundController.PlaySound(soundsGame.best);

			particleIfWin.SetActive(true);
			
			// Integer Random.Range excludes 3, so the tip index is 0, 1 or 2.
			tipIndex = Random.Range(0,3);
			switch (tipIndex){
			case 0: Tip.text = "Hold down Right button to build up power for a larger blast"; break;
			case 1: Tip.text = "Collect 7 Gems to use Berserk Skill"; break;
			case 2: Tip.text = "You could buy character in Shop"; break;
			}
		}
		
		// playSoundLose lets this run only once until HideGameOver sets it again; a score equal to
		// the best takes neither branch.
		if(scoreInGame<PlayerPrefs.GetInt("Score")&&playSoundLose)
		{
			playSoundLose=false;
			particleIfWin.SetActive(false);
			tipIndex = Random.Range(0,3);
			switch (tipIndex){
			case 0: Tip.text = "Hold down Right button to build up power for a larger blast"; break;
			case 1: Tip.text = "Collect 7 Gems to use Berserk Skill"; break;
			case 2: Tip.text = "You could buy character in Shop"; break;
			}
		}
		
		finalScore.text=scoreInGame.ToString()+"m";
		bestScore.text=PlayerPrefs.GetInt("Score").ToString()+"m";
		content.SetActive(true);
	}
	
	public void HideGameOver()
	{
		content.SetActive(false);
		newBestScore.SetActive(false);
		playSoundLose=true;
	}
	
}
