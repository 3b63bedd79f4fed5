using UnityEngine;
using UnityEngine.UI;

namespace Soomla.Store.ValmeraAssets {

	/// <summary>
	/// The shop panel: pays for characters with gold and shows the shop's boxes. A character
	/// offered for rating or liking is kept until that box's OK button calls GetFreeChar.
	/// </summary>
	public class StoreController : MonoBehaviour {

		public GameObject BuyBox;
		public GameObject MessageBox;
		public Text MessageText;
		public GameObject RateBox;
		public GameObject LikeBox;

		string freeCharID;

		public void PlayerBuyItem(int price){
			GameController gameController = FindObjectOfType(typeof(GameController)) as GameController;
			gameController.Gold = gameController.Gold - price;
			PlayerPrefs.SetInt("Gold", gameController.Gold);
		}

		public void MessageBoxShow(string text){
			MessageText.text = text;
			MessageBox.SetActive(true);
		}

		public void RateBoxShowToGetFreeChar(string id){
			freeCharID = id;
			RateBox.SetActive(true);
		}

		public void LikeBoxShowToGetFreeChar(string id){
			freeCharID = id;
			LikeBox.SetActive(true);
		}

		// urlKey is "URL_GAME" from the rate box, "URL_FACEBOOK" from the like box.
		public void GetFreeChar(string urlKey){
			Application.OpenURL(PlayerPrefs.GetString(urlKey));
			PlayerPrefs.SetString(freeCharID, "true");
			RateBox.SetActive(false);
			LikeBox.SetActive(false);
		}
	}
}
