/*
 * Runs the game's state machine, moving among START, TUTORIAL, INGAME and GAMEOVER from Update and
 * from public calls such as StartGame, GoToGameOver and GoToTutorial. Each frame it also refreshes
 * the score and gold text, slows time while a message box is open, and eases the HP bars toward HP
 * and HPMax. Gold is kept both in the Gold field and in PlayerPrefs under "Gold", and AddGold and
 * PlayerBuyLife write each change back. On death it schedules Chartboost interstitials, and on
 * restart it clears coins, obstacles, mods and hearts and refills HP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ChartboostSDK;

public class GameController : MonoBehaviour {
	
	/// <summary>
	/// Starts at START so the first Update shows the gold count and moves straight on to TUTORIAL.
	/// </summary>
	GameStates currentState=GameStates.START;
	
	public TextMesh bestScoreOnTut;
	public float Score=0;
	public int ScoreSubmit;
	GameOverController gameOverController;
	PlayerBehaviour playerBehaviour;
	ManagePlayers managePlayers;
	public GameObject GameOver;
	public GameObject Tutorial;
	public GameObject MainMenu;
	public Text ScoreGame;
	public Transform Player;
	/// <summary>
	/// Horizontal speed in units per second; each Ground copies it once in its own Start.
	/// </summary>
	public float GlobalSpeed = -12f;
	public float GlobalSlowSpeed = -12f;
	
	/// <summary>
	/// Seconds spent in GAMEOVER; GoToGameOver resets it, and it must pass 1 before the result
	/// panel is filled.
	/// </summary>
	float currentTimeToPopUpScoreSum;
	bool canPlay = false;
	[Header("Time")]
	float countTime;
	
	[Header("PositionStartPlayer")]
	Vector3 startPositionPlayer;
	
	bool bannerIsShowing=false;
	[Header("Ad Config")]
	bool canShowBanner=true;
	// Inter Dead Count, for ads
	public int DeadCount=0;
	
	//check is when showing intersttitial ad, if tap on the zombie, don't must show
	bool isTapOnZombie=false;
	
	public Text GoldNumber;
	public Text GoldNumberShadow;
	public int Gold;
	public int LifeCost=10;
	
	public GameObject ShowScore;
	
	public GameObject BoxMessage;
	public GameObject ExitGameMessage;
	public GameObject BuyLifeMessage;
	public GameObject HowtoPlayBox;

	public GameObject HPObject;
	public float HP;
	public float HPMax=100;
	private GameObject HPTube;
	private GameObject HPTubeBack;
	private Text HPTextNumber;
	bool canShowAd=true;

	public GameObject Guide;
	public GameObject FLight;

	void Start () {
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("StartGame");	
		}
		Score = 0;
		bannerIsShowing=true;
		startPositionPlayer=Player.position;
		gameOverController=FindObjectOfType(typeof(GameOverController)) as GameOverController;
		managePlayers=FindObjectOfType(typeof(ManagePlayers)) as ManagePlayers;
		playerBehaviour=FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;

		// On first run the key is created with 0 and Gold keeps its default of 0; otherwise the
		// saved count is loaded.
		if(!PlayerPrefs.HasKey("Gold"))
		{
			PlayerPrefs.SetInt("Gold",0);
		}
		else
		{
			Gold=PlayerPrefs.GetInt("Gold");
		}
		
		CloseBox();
		ShowSmallBanner();

		// The HP tube, its background and the percentage text are looked up as siblings of
		// HPObject, so that hierarchy must exist before Update runs.
		HPTube = HPObject.transform.parent.transform.Find("HPTube").gameObject;
		HPTubeBack = HPObject.transform.parent.transform.Find("BG").gameObject;
		HPTextNumber = HPObject.transform.parent.transform.Find("HPShow/HPNumber").GetComponent<Text>();
		Chartboost.cacheMoreApps(CBLocation.Default);
		if(canShowAd==true){
			Chartboost.cacheInterstitial(CBLocation.Default);
		}
	}
	
	void Update () {
		switch(currentState)
		{
		case GameStates.START:
			GoldNumber.text = PlayerPrefs.GetInt("Gold").ToString();
			GoldNumberShadow.text = PlayerPrefs.GetInt("Gold").ToString();

			// START lasts a single frame.
			currentState=GameStates.TUTORIAL;
			
			//for add
			ShowSmallBanner();
			
			break;
		case GameStates.MAINMENU:
			
			break;
		case GameStates.TUTORIAL:
			//Show Best Score
			bestScoreOnTut.text = PlayerPrefs.GetInt("Score").ToString()+"m";
			countTime+=Time.deltaTime;
			Tutorial.SetActive(true);
			ShowScore.SetActive(false);
			Guide.SetActive(true);
			ScoreGame.text=Mathf.RoundToInt(Score).ToString();
			// After more than one second in TUTORIAL canPlay turns on; countTime then restarts, so
			// it keeps cycling while canPlay stays true.
			if (countTime>1.0f)
			{
				countTime=0;
				canPlay=true;
			}
			//FOR ADS
			ShowSmallBanner();
			
			break;
		case GameStates.SHOP:
			break;
		case GameStates.INGAME:
			Tutorial.SetActive(false);
			ShowScore.SetActive(true);
			Guide.SetActive(false);
			ScoreGame.text=Mathf.RoundToInt(Score).ToString()+"m";
			GoldNumber.text = PlayerPrefs.GetInt("Gold").ToString();
			GoldNumberShadow.text = PlayerPrefs.GetInt("Gold").ToString();
			// AddScore stops adding once the player is dead, so the distance freezes at the moment
			// of death.
			AddScore();
			HideSmallBanner();
			break;
		case GameStates.GAMEOVER:
			ShowScore.SetActive(false);
			currentTimeToPopUpScoreSum+=Time.deltaTime;
			// The counter is not reset here, so once past one second SetGameOver runs every frame
			// while the state stays GAMEOVER; GameOverController handles the repeated calls.
			if (currentTimeToPopUpScoreSum>1.0f)
			{
				gameOverController.SetGameOver(Mathf.RoundToInt(Score),isTapOnZombie);
				canPlay=false;
			}	
			ShowSmallBanner();
			break;
		}

		if (Application.platform==RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Escape))
			{
				ExitBoxShow();	
			}
		}

		// Any open message box slows time almost to a stop; with all of them closed, time runs at
		// normal speed.
		if(BoxMessage.activeSelf||ExitGameMessage.activeSelf||HowtoPlayBox.activeSelf){
			Time.timeScale=0.0001f;
		}else if(!BoxMessage.activeSelf||!ExitGameMessage.activeSelf||!HowtoPlayBox.activeSelf){
			Time.timeScale=1f;
		}

		//hp show
		if(HPTube.transform.localScale.y < HPMax/100)
		{
			HPTube.transform.localScale = Vector3.MoveTowards(HPTube.transform.localScale, new Vector3(HPTube.transform.localScale.x,HPMax /100,HPTube.transform.localScale.z), Time.deltaTime * .2f);
			HPTubeBack.transform.localScale = Vector3.MoveTowards(HPTubeBack.transform.localScale, new Vector3(HPTubeBack.transform.localScale.x,HPMax /100,HPTubeBack.transform.localScale.z), Time.deltaTime * .2f);
			HPTextNumber.text = "+"+(HPMax-100 ).ToString()+"%";
		}

		// The fill bar eases toward HP/100 at 1 per second, so HP 45 gives a target scale of 0.45.
		HPObject.transform.localScale = Vector3.MoveTowards(HPObject.transform.localScale, new Vector3( HPObject.transform.localScale.x, HP /100,HPObject.transform.localScale.z), Time.deltaTime * 1f);
	}

	public void PlayDuckSoundWhenStart(){
		//play sound background
		SoundController.PlaySound(soundsGame.background);
	}

	public void AddScore(){
		if(playerBehaviour.isDead){
			return;
		}
		// Score grows by elapsed seconds, so about one metre per second of play.
		Score+= Time.deltaTime;
	}

	public void AddGold(){
		Gold ++;
		PlayerPrefs.SetInt("Gold",Gold);
	}
	
	public GameStates GetCurrentState()
	{
		return currentState;
	}
	
	public void GoToTutorial()
	{
		if ((currentState == GameStates.MAINMENU ) || true)
		{
			// Puts the player back where it stood at Start, then clears the round before the
			// tutorial shows again.
			Player.position=startPositionPlayer;
			Player.gameObject.SetActive(true);
			currentState=GameStates.TUTORIAL;
			gameOverController.HideGameOver();

			Score = 0;
			isTapOnZombie=false;
			ResetGame();
		}
	}
	
	public void GoToGameOver()
	{
		currentState=GameStates.GAMEOVER;
		currentTimeToPopUpScoreSum=0;
		
		//DEAD COUNT for ad	
		DeadCount+=1;
		// Deaths one to seven each schedule an interstitial 0.3 s later; from the eighth death on,
		// none is scheduled.
		if (DeadCount==1){
			Invoke ("ShowInterstitialNow",0.3f);
			canShowBanner=false;
		}
		else if (DeadCount==2){
			Invoke ("ShowInterstitialNow",0.3f);
		}
		else if (DeadCount==3){
			Invoke ("ShowInterstitialNow",0.3f);
		}
		else if (DeadCount==4){
			Invoke ("ShowInterstitialNow",0.3f);
		}
		else if (DeadCount==5){
			Invoke ("ShowInterstitialNow",0.3f);
		}
		else if (DeadCount==6){
			Invoke ("ShowInterstitialNow",0.3f);
		}
		else if (DeadCount==7){
			Invoke ("ShowInterstitialNow",0.3f);
		}
	}
	
	void ShowInterstitialNow()
	{
		if(canShowAd==true){
			// If no ad is ready it only caches one, for a later death.
			if(Chartboost.hasInterstitial(CBLocation.Default))
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}
			else
			{
				Chartboost.cacheInterstitial(CBLocation.Default);
			}
		}
	}


	/// <summary>
	/// FindObjectsOfType returns only active objects, so anything already disabled is left as it
	/// is.
	/// </summary>
	public void ResetGame()
	{

		PlayerBehaviour [] arr=  FindObjectsOfType(typeof(PlayerBehaviour)) as PlayerBehaviour [];

		foreach (PlayerBehaviour item in arr){
			item.resetPlayerPosition();
		}

		Coin [] arrCoinInScene = FindObjectsOfType(typeof(Coin)) as Coin [];
		foreach(Coin item in arrCoinInScene){
			item.gameObject.SetActive(false);
		}

		ObstacleBehaviour [] arrObstacleInScene = FindObjectsOfType(typeof(ObstacleBehaviour)) as ObstacleBehaviour [];
		foreach(ObstacleBehaviour item in arrObstacleInScene){
			item.gameObject.SetActive(false);
		}

		Mod [] arrModInScene= FindObjectsOfType(typeof(Mod)) as Mod [];
		foreach(Mod item in arrModInScene){
			item.gameObject.SetActive(false);
		}

		HPHeart [] arrHeartInScene = FindObjectsOfType(typeof(HPHeart)) as HPHeart [];
		foreach(HPHeart item in arrHeartInScene){
			item.gameObject.SetActive(false);
		}

		ScoreGame.text = Score.ToString();
		
			managePlayers.n = 1;

		// HP refills to the current HPMax, which getPlusHPOfChar may have raised above 100.
		HP = HPMax;
	}

	public void getPlusHPOfChar(float PlusHPOfChar=0){
		// A bonus of 30 gives HPMax 130 and a full HP of 130.
		HPMax = 100 + PlusHPOfChar;
		HP=HPMax;
		print(HP);
	}

	public void StartGame()
	{
		currentState=GameStates.INGAME;
		Score = 0;
	}
	
	public bool CanPlay()
	{
		return canPlay ;
	}

	public void Hurt(float HowHPHurt)
	{
		HP =HP - HowHPHurt;
		// HP is clamped at 0 and never goes negative.
		if(HP <= 0)
		{
			HP = 0;
		}
	}

	public void AddHP(float HowHPAdded)
	{
		HP = HP + HowHPAdded;
		// Healing is capped at HPMax.
		if (HP > HPMax){
			HP = HPMax;
		}
	}

	//For Ads
	void ShowSmallBanner(){
		if((bannerIsShowing==false)&&(canShowAd)){
			bannerIsShowing=true;
		}
		
	}
	void HideSmallBanner(){
		if((bannerIsShowing==true)&&(canShowAd)){
			bannerIsShowing=false;
		}
	}
	public void ExitGame(){
		Application.Quit();
	}
	
	/// <summary>
	/// Hides all four boxes; each of the *Show methods calls this first, so only one box is open at
	/// a time.
	/// </summary>
	public void CloseBox(){
		BoxMessage.SetActive(false);
		ExitGameMessage.SetActive(false);
		BuyLifeMessage.SetActive(false);
		HowtoPlayBox.SetActive(false);
	}

	public void MessageBoxShow(){
		CloseBox();
		BoxMessage.SetActive(true);
	}

	public void HowtoPlayBoxShow(){
		TutorialBehavior tutorialB = FindObjectOfType(typeof(TutorialBehavior)) as TutorialBehavior;
		tutorialB.countTimeCanTouch =0;
		CloseBox();
		HowtoPlayBox.SetActive(true);
	}

	public void ExitBoxShow(){
		CloseBox();
		ExitGameMessage.SetActive(true);
	}
	
	public void BuyLifeBoxShow(bool hasEnoughGold){
		CloseBox();
		BuyLifeMessage.SetActive(true);
	}
	
	public void PlayerBuyLife()
	{
		// Subtracts LifeCost without checking the balance, so callers must confirm there is enough
		// gold first.
		Gold = Gold - LifeCost;
		PlayerPrefs.SetInt("Gold",Gold);
		
	}
	
	public void RateGame(){
		CloseBox();
		if(!PlayerPrefs.HasKey("Rated"))
		{
			PlayerPrefs.SetString("Rated","true");
			print("chua rate lan nao, hien thong bao len");
		}
		else
		{
			print("da rated, ko hien nua");
		}
		
		// Opens the URL stored under URL_GAME whether or not the game was rated before.
		Application.OpenURL(PlayerPrefs.GetString("URL_GAME"));
	}

	public void FlashLight(){
		StartCoroutine(StartFlash(0.1f));
	}

	public void DownloadAds(){
		CloseBox();
		Application.OpenURL(PlayerPrefs.GetString("URL_MYADS"));
	}

	IEnumerator StartFlash(float aTime) {
		Image img=FLight.GetComponent<Image>();
		
		// Each loop lerps alpha from its current value toward the target by t, which rises from 0
		// to 1 over about aTime seconds, so 0.1 gives a quick fade up to 0.5 and then back to 0.
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
			Color newColor = new Color(1f,1f,1f,Mathf.Lerp(img.color.a, 0.5f, t));
			print(img.color.a);
			img.color = newColor;
			yield return null;
		}

		yield return new WaitForSeconds (0.0f);
		
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
			Color newColor = new Color(1f,1f,1f,Mathf.Lerp(img.color.a, 0, t));
			print(img.color.a);
			img.color = newColor;
			yield return null;
		}
	}

	public void ShowMoreApps(){
		TutorialBehavior tutorialB = FindObjectOfType(typeof(TutorialBehavior)) as TutorialBehavior;
		tutorialB.countTimeCanTouch =0;
		Debug.Log ("show more apps");
		Chartboost.showMoreApps(CBLocation.Default);
	}
	
}
