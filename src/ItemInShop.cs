/*
 * Drives one shop entry: ownership is a "true" or "false" string in PlayerPrefs under IDNumber,
 * and the chosen item's ID is stored under "SelectedItem". Start creates the ownership key and
 * picks a price label and a buy action. Update polls PlayerPrefs each frame to hide the buy button
 * once the item is owned and to show the selected marker. Buying checks saved gold against Price
 * and hands the sale and its message box to the scene's StoreController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemInShop : MonoBehaviour {
	
	Soomla.Store.ValmeraAssets.StoreController storeController;
	public string IDNumber="Item ID";
	public int Price=5000;
	
	int Gold;
	GameObject BuyBtn;
	GameObject PriceText;
	GameObject Selected;
	Button ItemWrapper;
	
	// Use this for initialization
	void Start () {
		storeController= FindObjectOfType(typeof(Soomla.Store.ValmeraAssets.StoreController)) as Soomla.Store.ValmeraAssets.StoreController;

		//the first time get The Key
		if(!PlayerPrefs.HasKey(IDNumber))
		{
			PlayerPrefs.SetString(IDNumber,"false");
		}
		else{
			print("Had HasKey IDNUmber");
		}

		// This runs before the special prices below are set to 0, so only items priced 0 or less
		// are owned from the start.
		if (Price<=0){
			PlayerPrefs.SetString(IDNumber,"true");
		}
		
		BuyBtn = this.transform.Find ("BuyBtn").gameObject;
		PriceText = this.transform.Find ("BuyBtn/Text").gameObject;
		Selected = this.transform.Find ("Selected").gameObject;
		ItemWrapper = this.gameObject.GetComponent<Button>();
		
		ItemWrapper.onClick.AddListener(() =>
		                                {
											SelectItem();
		});

		// Prices 10, 11 and 12 are labelled FREE: 10 goes through the rate box, 11 through the
		// like box, and 12 calls BuyItem with Price 0, which any gold balance meets.
		if (Price==10){
			PriceText.GetComponent<Text>().text = "FREE";
			BuyBtn.GetComponent<Button>().onClick.AddListener(() =>
			                                                  {
				FreeItem();
			});
			Price=0;
		} 
		else if (Price==11){
			
			PriceText.GetComponent<Text>().text = "FREE";
			BuyBtn.GetComponent<Button>().onClick.AddListener(() =>
			                                                  {
				FreeItemByLikeFaceBook();
			});
			Price=0;
		}
		else if(Price==12){
			PriceText.GetComponent<Text>().text = "FREE";
			BuyBtn.GetComponent<Button>().onClick.AddListener(() =>
			                                                  {
				BuyItem();
			});
			Price=0;
		}
		else {
			PriceText.GetComponent<Text>().text = Price.ToString();
			BuyBtn.GetComponent<Button>().onClick.AddListener(() =>
			                                                  {
				BuyItem();
			});
		}
	}
	
	void Update () {
		if(PlayerPrefs.GetString(IDNumber) == "true")
		{
			BuyBtn.SetActive(false);
		}
		else
		{
			BuyBtn.SetActive(true);
		}
		
		//currentSelected
		if(PlayerPrefs.GetString("SelectedItem") == IDNumber)
		{
			Selected.SetActive(true);
		}
		else
		{
			Selected.SetActive(false);
		}
	}
	
	public void BuyItem()
	{
		if(PlayerPrefs.GetString(IDNumber)=="false")
		{
			Gold = PlayerPrefs.GetInt("Gold");

			// Ownership is saved before PlayerBuyItem and SelectItem run, so SelectItem already
			// sees the item as owned.
			if(Gold>=Price)
			{
				PlayerPrefs.SetString(IDNumber,"true");
				print ("Gold:"+ Gold+"------Price:"+Price+"-----Gold-Price:"+(Gold-Price));

				storeController.PlayerBuyItem(Price);
				
				storeController.MessageBoxShow("You have bought successfully!");
				SelectItem();
				PlayerPrefs.Save();

				if(GoogleAnalytics.instance){
					GoogleAnalytics.instance.LogScreen("Buy character"+IDNumber);
				}
			}
			else
			{
				print ("You dont' have enough Gold");
				storeController.BuyBox.SetActive(true);
			}
			
		}
		else {
			print("You have bought this Item already");
		}
	}

	public void FreeItem(){
		storeController.RateBoxShowToGetFreeChar(IDNumber);

	}

	public void FreeItemByLikeFaceBook(){
		storeController.LikeBoxShowToGetFreeChar(IDNumber);
		
	}

	public void SelectItem()
	{
		// Unowned items can't be selected, and the previous selection stays.
		if(PlayerPrefs.GetString(IDNumber) =="true")
		{
			PlayerPrefs.SetString("SelectedItem",IDNumber);
			print ("SelectedItem in Shop :" +PlayerPrefs.GetString("SelectedItem"));
		}
		else {
			print ("You have NOT bought this Item, Please Buy");
		}
	}
}
