using UnityEngine;

/// <summary>
/// The player's characters, each named by its shop IDNumber and with its HP bonus. When n is 1 (at
/// start and after each reset) only the selected character is shown and its bonus applied.
/// </summary>
public class ManagePlayers : MonoBehaviour {

	public int n = 1;
	public GameObject[] Characters;
	public float[] PlusHP;

	GameController gameController;

	// Use this for initialization
	void Start () {
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
	}

	void Update () {
		if (n != 1){
			return;
		}
		// The first character is shown when none is selected.
		int selected = 0;
		for (int i = 0; i < Characters.Length; i ++){
			if (Characters[i].name == PlayerPrefs.GetString("SelectedItem")){
				selected = i;
			}
		}
		for (int i = 0; i < Characters.Length; i ++){
			Characters[i].SetActive(i == selected);
		}
		gameController.getPlusHPOfChar(PlusHP[selected]);
		n = 0;
	}
}
