/*
 * Runs a timed game where the player taps numbered eggs in ascending order. Start builds every
 * sprite, GUI style and menu in code, and sets up the orthographic camera so world units match
 * screen pixels. It then leaves the scene on the title menu. Update counts down the clock once the
 * first egg is tapped, and sends each mouse release to menu buttons, settings buttons, bonus eggs
 * or numbered eggs depending on isGameOver and isSettings. evaluate either advances targetNum and
 * refills the tapped slot from the next shuffled set, or ends the round through runGameOver. OnGUI
 * redraws numbers and labels every frame from shared string fields, while HOTween tweens move
 * sprites, colours and the settings panel.
 */
using UnityEngine;
using Holoville.HOTween;

using System.Runtime.InteropServices;

public class GameScene : MonoBehaviour
{
	/// <summary>
	/// Assigned in the Inspector because they are public; playScoringSFX plays one of the five
	/// score clips at random for correct taps and clipDrop for wrong ones.
	/// </summary>
	public AudioClip clipDrop,
				clipScore1,
				clipScore2,
				clipScore3,
				clipScore4,
				clipScore5;

	/// <summary>
	/// Endless colour loops created by changeToWarningColor; stopBgFlash kills them when a round
	/// ends.
	/// </summary>
	Sequence bgColorLoop, textColorLoop;

	/// <summary>
	/// shouldShowAd is 1 or 0, read from PlayerPrefs in initVariables; adCountdown counts game
	/// overs left before the next interstitial.
	/// </summary>
	int shouldShowAd,adCountdown;
	/// <summary>
	/// Screen height divided by 960, used to scale sprites, gaps and font sizes to the device.
	/// </summary>
	float worldScale;
	/// <summary>
	/// One sprite per slot; the index matches curNumbers and numberString.
	/// </summary>
	SpriteRenderer[] egg;
	SpriteRenderer btnShare, btnSettings, btnBack, btnLeaderboard, btnRetry;
	/// <summary>
	/// Bonus eggs stay in place and are hidden by alpha 0; isTimeOn marks which ones are active.
	/// </summary>
	SpriteRenderer[] eggTime;
	SpriteRenderer logoTitle;

	GameObject goSettings;
	SpriteRenderer btnSound, btnRemoveAd, btnRestorePurchase, btnMoreGames;

	GUIStyle numberStyle;
	Rect[] numberPosition;
	string[] numberString;

	GUIStyle topLabelStyle; Rect topLabelPosition; string topLabelString;
	/// <summary>
	/// OnGUI copies goBtmLabel's position into btmLabelPosition every frame, so tweening that
	/// GameObject moves the label; its y is read as a top-down GUI coordinate.
	/// </summary>
	GUIStyle btmLabelStyle; public Rect btmLabelPosition; string btmLabelString; GameObject goBtmLabel;
	GUIStyle topValStyle; Rect topValPosition; string topValString;

	/// <summary>
	/// curNumbers is what each slot shows; nextNumbers holds the shuffled next set, and a slot
	/// takes its value from there when it is tapped correctly.
	/// </summary>
	int[] curNumbers, nextNumbers;
	/// <summary>
	/// currentSet counts the sets generated so far; targetNum is the next number to tap, so
	/// targetNum - 1 is the score.
	/// </summary>
	int currentSet, targetNum;

	bool isGameOver, isStarted, isSettings;
	/// <summary>
	/// Stored as 1 or 0 under "eggs.sound" so it survives restarts.
	/// </summary>
	int isSoundOn;

	int hiscore,lastScore;
	Rect topHiScorePosition;
	string topHiScoreString;

	/// <summary>
	/// Seconds left in the round; reset to 30 by initVariables.
	/// </summary>
	float timeLeft;

	/// <summary>
	/// Correct or wrong egg taps left before the bottom hint text is cleared.
	/// </summary>
	int btmTextDisplayCountLeft;

	/// <summary>
	/// Correct taps left before a bonus egg is revealed.
	/// </summary>
	int tapLeftToNextTimeBonus;
	bool[] isTimeOn;
	Color mainColor;

	GoogleAdMob admob;
	bool isWarningOn;

	/// <summary>
	/// Native plugin entry points bound with DllImport("__Internal"), which resolves them against
	/// code linked into the app binary.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _loadProducts();
	
	[DllImport("__Internal")]
	private static extern void _buyIAP(string name);
	
	[DllImport("__Internal")]
	private static extern void _restorePurchase();

	[DllImport("__Internal")]
	private static extern bool _getPurchaseStatus();
	
	[DllImport("__Internal")]
	private static extern void _shareScore(int s,int hs);

	void Start()
	{
		// Activate makes Play Games the Social.Active platform, which DoLeaderboard later casts
		// to; the sign-in result is only logged.
		GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => {
            Debug.Log("LOG IN:"+success);
        });
        
		

		Application.targetFrameRate = 60;
		HOTween.Init(true);
		
		// On a 1920-pixel-tall screen worldScale is 2.0, so a 48-point base font becomes 96.
		worldScale = Screen.height/960.0f;

		mainColor = selectColor();
		
		// Defaults give a best score of 0 and sound on for a first launch.
		hiscore = PlayerPrefs.GetInt("eggs.hiscore",0);
		isSoundOn = PlayerPrefs.GetInt("eggs.sound",1);

		setUpCameraFor2D();

		nextNumbers = new int[Constants.maxEggCount];
		curNumbers = new int[Constants.maxEggCount];
		isTimeOn = new bool[Constants.maxTimeEggCount];


		// initEggs must run before initNumbers, which reads egg positions. initTop must run before
		// initVariables, which sets btnRetry's colour.
		initEggs();
		initNumbers();

		adCountdown = 10;

		initTop();

		initVariables();
		
		// startGame fills the slots, and runGameOver switches straight to the menu state, dimming
		// the eggs and popping in the buttons. With targetNum at 1 the score is 0, which never
		// beats the stored best. goToFirstStartState then clears the score text, leaving only the
		// best line.
		startGame();
		runGameOver();
		goToFirstStartState();
		
		initSettings();
		

		// The admob component exists only when this check passes at start-up;
		// checkShouldShowInterstitial calls it whenever shouldShowAd is 1.
		if(shouldShowAd == 1){
			Debug.Log ("shouldShowAd==YES");
			GameObject go = new GameObject("admob");
			admob = go.AddComponent<GoogleAdMob>();
		}
	}

	/// <summary>
	/// Starting from 10, the counter drops once per game over and the interstitial shows on the
	/// 11th. The counter is then reset to 10 and a fresh interstitial is requested.
	/// </summary>
	void checkShouldShowInterstitial(){
		if(shouldShowAd == 0){
			return;
		}
		if(adCountdown == 0){
			admob.ShowInterstitial();
			admob.RequestInterstitial();
			adCountdown = 10;
		}else{
			adCountdown--;
		}
	}

	void checkRemoveAd(){
	}

	void Update()
	{
		// The clock runs only between the first egg tap and game over.
		if(!isGameOver && isStarted){
			timeLeft -= Time.deltaTime;
			topValString = timeLeft.ToString("00.00");

			// timeLeft is clamped to 0 so the display never shows a negative value; runGameOver
			// then reads targetNum to show the score.
			if(timeLeft <= 0){
				playScoringSFX (false);
				checkShouldShowInterstitial();
				timeLeft=0;
				runGameOver();
				animateEggsOut();
				stopBgFlash();
			}
		}

		// mousePosition is in pixels with its origin at the bottom left. The camera maps world
		// units to pixels, so it is compared directly with transform positions.
		if (Input.GetMouseButtonUp(0))
		{
			Vector3 mousePos = Input.mousePosition;
			
			// The leaderboard and back buttons share one spot; isSettings decides which of the two
			// is tested.
			if (isGameOver && !isSettings)
			{
				// The hit box is the texture size times the x scale for both sides, so a button
				// popped out to scale 0 has an empty box.
				if(isPointInBound(btnRetry.transform.position.x,btnRetry.transform.position.y,
				                  btnRetry.sprite.texture.width*btnRetry.transform.localScale.x,btnRetry.sprite.texture.height*btnRetry.transform.localScale.x,
				                  mousePos)){
					tapRetryBtn();
					return;
				}else if(isPointInBound(btnLeaderboard.transform.position.x,btnLeaderboard.transform.position.y,
				                  btnLeaderboard.sprite.texture.width*btnLeaderboard.transform.localScale.x,btnLeaderboard.sprite.texture.height*btnLeaderboard.transform.localScale.x,
				                  mousePos)){
					tapLBBtn();
					return;
				}else if(isPointInBound(btnShare.transform.position.x,btnShare.transform.position.y,
				                  btnShare.sprite.texture.width*btnShare.transform.localScale.x,btnShare.sprite.texture.height*btnShare.transform.localScale.x,
				                  mousePos)){
					tapShareBtn();
					return;
				}else if(isPointInBound(btnSettings.transform.position.x,btnSettings.transform.position.y,
				                  btnSettings.sprite.texture.width*btnSettings.transform.localScale.x,btnSettings.sprite.texture.height*btnSettings.transform.localScale.x,
				                  mousePos)){
					tapSettingsBtn();
					// Later releases are tested against the settings buttons until the back button
					// clears this flag.
					isSettings = true;
					return;
				}
			}

			if(isGameOver && isSettings)
			{
				if(isPointInBound(btnBack.transform.position.x,btnBack.transform.position.y,
				                  btnBack.sprite.texture.width*btnBack.transform.localScale.x,btnBack.sprite.texture.height*btnBack.transform.localScale.x,
				                  mousePos)){
					tapBackBtn();
					isSettings = false;
					checkRemoveAd();
					return;
				}else if(isPointInBound(btnMoreGames.transform.position.x,btnMoreGames.transform.position.y,
				                  btnMoreGames.sprite.texture.width*btnMoreGames.transform.localScale.x,btnMoreGames.sprite.texture.height*btnMoreGames.transform.localScale.x,
				                  mousePos)){
					tapMoreGamesBtn();
					return;
				}else if(isPointInBound(btnRemoveAd.transform.position.x,btnRemoveAd.transform.position.y,
				                  btnRemoveAd.sprite.texture.width*btnRemoveAd.transform.localScale.x,btnRemoveAd.sprite.texture.height*btnRemoveAd.transform.localScale.x,
				                  mousePos)){
					tapIAPBtn();
					return;
				}else if(isPointInBound(btnRestorePurchase.transform.position.x,btnRestorePurchase.transform.position.y,
				                  btnRestorePurchase.sprite.texture.width*btnRestorePurchase.transform.localScale.x,btnRestorePurchase.sprite.texture.height*btnRestorePurchase.transform.localScale.x,
				                  mousePos)){
					tapRestoreBtn();
					return;
				}else if(isPointInBound(btnSound.transform.position.x,btnSound.transform.position.y,
				                  btnSound.sprite.texture.width*btnSound.transform.localScale.x,btnSound.sprite.texture.height*btnSound.transform.localScale.x,
				                  mousePos)){
					tapSoundBtn();
					return;
				}
			}
			

			// Bonus eggs are tested first, and the return stops the same tap from also counting on
			// a numbered egg.
			if(!isGameOver){
				for(int i=0;i<Constants.maxTimeEggCount;i++){
					if(isPointInBound(eggTime[i].transform.position.x,eggTime[i].transform.position.y,
					                  eggTime[i].sprite.texture.width*eggTime[i].transform.localScale.x,eggTime[i].sprite.texture.height*eggTime[i].transform.localScale.x,
					                  mousePos)
					   && isTimeOn[i]){
							giveTimeBonus();
							animatePopTime(eggTime[i].transform.position);
							return;
					   }
				}

				for(int i=0;i<Constants.maxEggCount;i++){
					if(isPointInBound(egg[i].transform.position.x,egg[i].transform.position.y,
					                  egg[i].sprite.texture.width*egg[i].transform.localScale.x,egg[i].sprite.texture.height*egg[i].transform.localScale.x,
					                  mousePos)){
						// Any egg tap, right or wrong, hides a visible bonus, so a bonus lasts
						// only until the next egg tap.
						if(isTimeOn[0]||isTimeOn[1]||isTimeOn[2]||isTimeOn[3]){
							hideTimeBonus();
						}
						evaluate(i);
						checkBtmText();
						// This is set after evaluate, so even when the first tap is wrong the
						// clock stays stopped, because Update also requires !isGameOver.
						if(!isStarted){
							isStarted = true;
						}
						// isWarningOn stops a second looping flash from being created while one
						// runs, and isGameOver stops a wrong tap from starting one after the round
						// ends. initVariables clears it for the next round.
						if(timeLeft<5 && !isWarningOn && !isGameOver){
							Debug.Log ("warning");
							isWarningOn = true;
							changeToWarningColor();
						}
						// Only the first egg found under the pointer is evaluated.
						break;
					}
				}
			}

		}

	}

	/// <summary>
	/// GUI coordinates start at the top left, so egg y is flipped; a zero-size Rect with
	/// MiddleCenter centres the text on that point. Example: egg y 400 on a 960-pixel screen with
	/// scale 1 gives label y 960 - 400 - 4 = 556.
	/// </summary>
	void OnGUI(){
		for(int i=0;i<Constants.maxEggCount;i++){
			numberPosition[i] = new Rect(egg[i].transform.localPosition.x-2*worldScale,Screen.height-egg[i].transform.localPosition.y-4*worldScale,0,0);
			GUI.Label(numberPosition[i],numberString[i],numberStyle);
		}

		GUI.Label (topLabelPosition,topLabelString,topLabelStyle);
		GUI.Label (topValPosition,topValString,topValStyle);

		GUI.Label (topHiScorePosition,topHiScoreString,topLabelStyle);

		// The raw world y is used as a GUI y, so 1.45 × height lies below the bottom edge and 0.95
		// × height sits near it.
		btmLabelPosition.x = goBtmLabel.transform.position.x;
		btmLabelPosition.y = goBtmLabel.transform.position.y;
		GUI.Label (btmLabelPosition,btmLabelString,btmLabelStyle);
	}

	/// <summary>
	/// Buttons are placed at absolute positions and parented to goSettings while it sits at the
	/// origin. goSettings is then lifted one screen height, so the panel starts above the view.
	/// tapSettingsBtn slides it down to 0 and tapBackBtn returns it.
	/// </summary>
	void initSettings(){
		
		GameObject go = new GameObject("btnRemoveAd");
		btnRemoveAd = go.AddComponent<SpriteRenderer>();
		btnRemoveAd.sprite = Constants.sprRemoveAd;
		btnRemoveAd.sortingLayerName = "MenuLayer";
		
		
		
		
		// Adds 1.5 screen heights to these two buttons only; remove-ad sits at (0.8 + 1.5) ×
		// height within the panel.
		float yOffset = 1.5f;
		
		
		btnRemoveAd.transform.localPosition = new Vector3(Screen.width*0.5f,Screen.height*(0.8f+yOffset),0);
		btnRemoveAd.transform.localScale = new Vector3(worldScale,worldScale,1);
		
		
		go = new GameObject("btnRestorePurchase");
		btnRestorePurchase = go.AddComponent<SpriteRenderer>();
		btnRestorePurchase.sprite = Constants.sprRestorePurchase;
		btnRestorePurchase.sortingLayerName = "MenuLayer";
		
		
		
		
		btnRestorePurchase.transform.localPosition = new Vector3(Screen.width*0.5f,Screen.height*(0.65f+yOffset),0);
		btnRestorePurchase.transform.localScale = new Vector3(worldScale,worldScale,1);
		
		
		go = new GameObject("btnSound");
		btnSound = go.AddComponent<SpriteRenderer>();
		// The sprite follows the saved sound flag.
		btnSound.sprite = isSoundOn==1 ? Constants.sprSoundOn : Constants.sprSoundOff;
		btnSound.sortingLayerName = "MenuLayer";
		
		
		
		
		btnSound.transform.localPosition = new Vector3(Screen.width*0.5f,Screen.height*0.5f,0);
		btnSound.transform.localScale = new Vector3(worldScale,worldScale,1);
		
		
		go = new GameObject("btnMoreGames");
		btnMoreGames = go.AddComponent<SpriteRenderer>();
		btnMoreGames.sprite = Constants.sprMoreGames;
		btnMoreGames.sortingLayerName = "MenuLayer";
		
		
		
		
		btnMoreGames.transform.localPosition = new Vector3(Screen.width*0.5f,Screen.height*0.35f,0);
		btnMoreGames.transform.localScale = new Vector3(worldScale,worldScale,1);
		
		go = new GameObject("btnBack");
		btnBack = go.AddComponent<SpriteRenderer>();
		btnBack.sprite = Constants.sprBack;
		btnBack.sortingLayerName = "MenuLayer";
		
		
		
		
		btnBack.transform.localPosition = new Vector3(Screen.width*0.15f,Screen.height*0.125f,0);
		btnBack.transform.localScale = new Vector3(worldScale,worldScale,1);

		goSettings = new GameObject("goSettings");
		goSettings.transform.localScale = new Vector3(1, 1, 1);
		
		// goSettings is at the origin with scale 1 when these are parented, so each child keeps
		// its position, and moving the parent moves them all together.
		btnBack.transform.parent = goSettings.transform;
		btnSound.transform.parent = goSettings.transform;
		btnRestorePurchase.transform.parent = goSettings.transform;
		btnRemoveAd.transform.parent = goSettings.transform;
		btnMoreGames.transform.parent = goSettings.transform;
		
		goSettings.transform.localPosition = new Vector3(0, Screen.height, 1);
	}

	/// <summary>
	/// A 3×3 grid with cells 2 and 8 skipped fills seven slots: cells 0 and 1, cells 3 to 5, and
	/// cells 6 and 7. The middle row is shifted 75 scaled units left. With scale 1 and width 640,
	/// row 0 gets x 250 and 390, and row 1 starts at 175. y is one screen height below the play
	/// position; animateEggsIn lifts the eggs by that amount.
	/// </summary>
	void initEggs(){
		egg = new SpriteRenderer[Constants.maxEggCount];
		int counter=0;
		float _xGap,_xOffset,_yGap;

		_xGap = 140*worldScale;
		_xOffset = -70 * worldScale;

		_yGap = 140*worldScale;

		for(int j=0;j<3;j++){
			for(int k=0;k<3;k++){
				int cell = j*3 + k;
				if(cell==2 || cell==8){
					continue;
				}
				GameObject go = new GameObject("egg"+counter);
				egg[counter] = go.AddComponent<SpriteRenderer>();
				egg[counter].sprite = Constants.sprEgg;
				float xoffset = 0;
				if(j==1){
					xoffset = -75*worldScale;
				}
				egg[counter].transform.localPosition = new Vector3(Screen.width*0.5f+( k*_xGap )+xoffset+_xOffset,
				                                                   Screen.height*0.5f+( j*-1*_yGap ) - (Screen.height),0);
				egg[counter].transform.localScale = new Vector3(worldScale,worldScale,1);
				
				counter++;
			}
		}

		// Bonus eggs sit outside the row ends: left of egg 0, right of egg 1, left of egg 5 and
		// right of egg 6. Adding the screen height puts them at on-screen height, since the eggs
		// are still parked below.
		eggTime = new SpriteRenderer[Constants.maxTimeEggCount];

		GameObject _go;
		_go = new GameObject("eggTime1");
		eggTime[0] = _go.AddComponent<SpriteRenderer>();
		eggTime[0].sprite = Constants.sprEggTime;
		eggTime[0].transform.localPosition = new Vector3(egg[0].transform.localPosition.x-_xGap,egg[0].transform.localPosition.y + Screen.height,0);
		eggTime[0].transform.localScale = new Vector3(worldScale,worldScale,1);
		_go = new GameObject("eggTime2");
		eggTime[1] = _go.AddComponent<SpriteRenderer>();
		eggTime[1].sprite = Constants.sprEggTime;
		eggTime[1].transform.localPosition = new Vector3(egg[1].transform.localPosition.x+_xGap,egg[1].transform.localPosition.y + Screen.height,0);
		eggTime[1].transform.localScale = new Vector3(worldScale,worldScale,1);
		_go = new GameObject("eggTime3");
		eggTime[2] = _go.AddComponent<SpriteRenderer>();
		eggTime[2].sprite = Constants.sprEggTime;
		eggTime[2].transform.localPosition = new Vector3(egg[5].transform.localPosition.x-_xGap,egg[5].transform.localPosition.y + Screen.height,0);
		eggTime[2].transform.localScale = new Vector3(worldScale,worldScale,1);
		_go = new GameObject("eggTime4");
		eggTime[3] = _go.AddComponent<SpriteRenderer>();
		eggTime[3].sprite = Constants.sprEggTime;
		eggTime[3].transform.localPosition = new Vector3(egg[6].transform.localPosition.x+_xGap,egg[6].transform.localPosition.y + Screen.height,0);
		eggTime[3].transform.localScale = new Vector3(worldScale,worldScale,1);

		eggTime[0].color = new Color(1,1,1,0);
		eggTime[1].color = new Color(1,1,1,0);
		eggTime[2].color = new Color(1,1,1,0);
		eggTime[3].color = new Color(1,1,1,0);

	}

	/// <summary>
	/// Resets per-round state; runs from Start and again from each startGame.
	/// </summary>
	void initVariables(){
		btmTextDisplayCountLeft = 5;
		isWarningOn = false;

		currentSet = 0;
		isGameOver = false;
		targetNum = 1;
		timeLeft = 30;
		isStarted = false;
		isSettings = false;
		// Read from the "eggs.music" key with a default of 1.
		shouldShowAd = PlayerPrefs.GetInt("eggs.music",1);
		
		// Random.Range with ints excludes the upper bound, so the first bonus comes after 8 to 11
		// correct taps.
		tapLeftToNextTimeBonus = Random.Range(8,12);
		Debug.Log ("tapLeftToNextTimeBonus = " + tapLeftToNextTimeBonus);
		
		isTimeOn[0] = false;
		isTimeOn[1] = false;
		isTimeOn[2] = false;
		isTimeOn[3] = false;
		
		eggTime[0].color = new Color(1,1,1,0);
		eggTime[1].color = new Color(1,1,1,0);
		eggTime[2].color = new Color(1,1,1,0);
		eggTime[3].color = new Color(1,1,1,0);
		
		btnRetry.color = new Color(1,1,1,1);

		btmLabelString = "tap the numbers from\nthe smallest to the largest";
	}

	/// <summary>
	/// Picks one of five fixed colours, given as 0–255 RGB and divided down to Unity's 0–1 range.
	/// </summary>
	Color selectColor(){
		float _r = 0,_b = 0,_g = 0;

		int indexPickColor = Random.Range(0,5);
		switch(indexPickColor){
		case 0:
			_r = 99;_g = 214;_b = 101;
			break;
		case 1:
			_r = 255;_g = 207;_b = 35;
			break;
		case 2:
			_r = 255;_g = 154;_b = 10;
			break;
		case 3:
			_r = 188;_g = 75;_b = 177;
			break;
		case 4:
			_r = 10;_g = 183;_b = 240;
			break;
		}

		return new Color(_r/255.0f,_g/255.0f,_b/255.0f);
	}

	/// <summary>
	/// Each loop tweens to red in 0.75 s and back to mainColor in 1 s, repeating forever (loops =
	/// -1) until stopBgFlash kills it. Tweening numberStyle.normal changes the style OnGUI draws
	/// with.
	/// </summary>
	void changeToWarningColor(){
		Color alertCol = new Color(253/255.0f,71/255.0f,77/255.0f);
		
		Tweener bgT = HOTween.To (Camera.main,0.75f,"backgroundColor",alertCol);
		Tweener textT = HOTween.To (numberStyle.normal,0.75f,"textColor",alertCol);

		Tweener bgT2 = HOTween.To (Camera.main,1f,"backgroundColor",mainColor);
		Tweener textT2 = HOTween.To (numberStyle.normal,1f,"textColor",mainColor);

		bgColorLoop = new Sequence ();
		bgColorLoop.Append (bgT);
		bgColorLoop.Append (bgT2);
		bgColorLoop.loopType = LoopType.Restart;
		bgColorLoop.loops = -1;
		bgColorLoop.Play ();

		textColorLoop = new Sequence ();
		textColorLoop.Append (textT);
		textColorLoop.Append (textT2);
		textColorLoop.loopType = LoopType.Restart;
		textColorLoop.loops = -1;
		textColorLoop.Play ();
	}

	/// <summary>
	/// The null and empty checks cover rounds where no warning was started; both colours then ease
	/// back to mainColor over 1 s.
	/// </summary>
	void stopBgFlash(){
		if(bgColorLoop!=null && !bgColorLoop.isEmpty){
			bgColorLoop.Kill();
		}
		if(textColorLoop!=null && !textColorLoop.isEmpty){
			textColorLoop.Kill();
		}

		HOTween.To (Camera.main,1f,"backgroundColor",mainColor);
		HOTween.To (numberStyle.normal,1f,"textColor",mainColor);
	}

	/// <summary>
	/// Picks a new random colour each retry, which can match the previous one, and fades to it over
	/// 1.5 s.
	/// </summary>
	void changeColor(){
		mainColor = selectColor();
		HOTween.To (Camera.main,1.5f,"backgroundColor",mainColor);
		HOTween.To (numberStyle.normal,1.5f,"textColor",mainColor);
	}

	/// <summary>
	/// The "9" placeholders are overwritten by startGame before any round is shown.
	/// </summary>
	void initNumbers(){
		numberStyle = new GUIStyle ();
		numberStyle.font = Constants.boldfontname;
		numberStyle.normal.textColor = mainColor;
		numberStyle.alignment = TextAnchor.MiddleCenter;
		numberStyle.fontSize = (int)(48*worldScale);

		numberPosition = new Rect[Constants.maxEggCount];
		numberString = new string[Constants.maxEggCount];
		
		for(int i=0;i<Constants.maxEggCount;i++){
			numberPosition[i] = new Rect(egg[i].transform.localPosition.x,Screen.height - egg[i].transform.localPosition.y,0,0);
			numberString[i] = "9";
		}
	}

	/// <summary>
	/// Menu buttons are created at full scale; runGameOver and the tap handlers pop them in and out
	/// by tweening localScale.
	/// </summary>
	void initTop(){
		topLabelStyle = new GUIStyle ();
		topLabelStyle.font = Constants.boldfontname;
		topLabelStyle.normal.textColor = new Color(1,1,1,1);
		topLabelStyle.alignment = TextAnchor.MiddleCenter;
		topLabelStyle.fontSize = (int)(72*worldScale);
		topLabelPosition = new Rect(Screen.width*0.5f,Screen.height*0.15f,0,0);
		topLabelString = string.Empty;

		topValStyle = new GUIStyle ();
		topValStyle.font = Constants.boldfontname;
		topValStyle.normal.textColor = new Color(1,1,1,1);
		topValStyle.alignment = TextAnchor.MiddleCenter;
		topValStyle.fontSize = (int)(156*worldScale);
		topValPosition = new Rect(Screen.width*0.5f,Screen.height*0.25f,0,0);
		topValString = ".U.P.C.O.U.N.T.";

		topHiScorePosition = new Rect(Screen.width*0.5f,Screen.height*0.375f,0,0);
		topHiScoreString = "best: "+ hiscore;
		

		GameObject go = new GameObject("retry");
		btnRetry = go.AddComponent<SpriteRenderer>();
		btnRetry.sprite = Constants.sprBtnPlay;
		btnRetry.sortingLayerName = "MenuLayer";
		
		
		
		
		btnRetry.transform.localPosition = new Vector3(Screen.width*0.5f,Screen.height*0.35f,0);
		btnRetry.transform.localScale = new Vector3(worldScale,worldScale,1);

		go = new GameObject("btnLeaderboard");
		btnLeaderboard = go.AddComponent<SpriteRenderer>();
		btnLeaderboard.sprite = Constants.sprLeaderboard;
		btnLeaderboard.sortingLayerName = "MenuLayer";
		
		
		
		
		btnLeaderboard.transform.localPosition = new Vector3(Screen.width*0.15f,Screen.height*0.125f,0);
		btnLeaderboard.transform.localScale = new Vector3(worldScale,worldScale,1);
	
		go = new GameObject("btnShare");
		btnShare = go.AddComponent<SpriteRenderer>();
		btnShare.sprite = Constants.sprShare;
		btnShare.sortingLayerName = "MenuLayer";
		
		
		
		
		btnShare.transform.localPosition = new Vector3(Screen.width*0.5f,Screen.height*0.125f,0);
		btnShare.transform.localScale = new Vector3(worldScale,worldScale,1);

		btnShare.color = new Color(0,0,0,0);
	
		go = new GameObject("btnSettings");
		btnSettings = go.AddComponent<SpriteRenderer>();
		btnSettings.sprite = Constants.sprSettings;
		btnSettings.sortingLayerName = "MenuLayer";
		
		
		
		
		btnSettings.transform.localPosition = new Vector3(Screen.width*0.85f,Screen.height*0.125f,0);
		btnSettings.transform.localScale = new Vector3(worldScale,worldScale,1);

		go = new GameObject("logoTitle");
		logoTitle = go.AddComponent<SpriteRenderer>();
		logoTitle.sprite = Constants.logoTitle;
		logoTitle.sortingLayerName = "MenuLayer";
		
		
		
		
		logoTitle.transform.localPosition = new Vector3(Screen.width*0.5f,Screen.height*0.825f,0);
		logoTitle.transform.localScale = new Vector3(worldScale,worldScale,1);

		btmLabelStyle = new GUIStyle ();
		btmLabelStyle.font = Constants.boldfontname;
		btmLabelStyle.normal.textColor = new Color(1,1,1,1);
		btmLabelStyle.alignment = TextAnchor.MiddleCenter;
		btmLabelStyle.fontSize = (int)(36*worldScale);
		goBtmLabel = new GameObject("btmLabel");
		// Starts below the screen; animateEggsIn raises it to 0.95 × height.
		goBtmLabel.transform.position = new Vector3(Screen.width*0.5f,Screen.height*1.45f,0);
		btmLabelPosition = new Rect(Screen.width*0.5f,Screen.height*1.45f,0,0);
		btmLabelString = "tap the numbers from\nthe smallest to the largest";
	}

	/// <summary>
	/// Title state: no timer or score text, only the best score.
	/// </summary>
	void goToFirstStartState(){
		topValString = string.Empty;
		topLabelString = string.Empty;
		topHiScoreString = "best: "+ hiscore;

	}

	/// <summary>
	/// Slots get set 0 in shuffled order, currentSet becomes 1, and nextNumbers is filled with the
	/// following set. With seven slots the screen shows 1–7 and next holds 8–14.
	/// </summary>
	void startGame(){
		initVariables();

		generateNextNumbers();

		for(int i=0;i<Constants.maxEggCount;i++){
			moveNextToCurrentNumberInSlot(i);
			numberString[i] = string.Empty + curNumbers[i];
		}

		currentSet++;
		generateNextNumbers();

		// Stays until the first tap starts the clock, after which Update writes the "00.00"
		// format.
		topValString = "30:00";
		topLabelString = "time left";
		topHiScoreString = string.Empty;
		topValStyle.fontSize = (int)(144*worldScale);
		topLabelStyle.fontSize = (int)(72*worldScale);

		for(int i=0;i<Constants.maxEggCount;i++){
			egg[i].color = new Color(1,1,1,1);
		}

	}

	/// <summary>
	/// Set n holds n × count + 1 to (n + 1) × count; with seven slots and currentSet 2 that is
	/// 15–21. Each index is then swapped with a random index.
	/// </summary>
	void generateNextNumbers(){
		for(int i=0;i<Constants.maxEggCount;i++){
			nextNumbers[i] = i + 1 + (currentSet*Constants.maxEggCount);
		}

		for(int i=0;i<Constants.maxEggCount;i++){
			int temp = nextNumbers[i];
			int r = Random.Range(0,Constants.maxEggCount);
			nextNumbers[i] = nextNumbers[r];
			nextNumbers[r] = temp;
		}
	}

	void moveNextToCurrentNumberInSlot(int slot){
		curNumbers[slot] = nextNumbers[slot];
	}

	/// <summary>
	/// A multiple of the slot count is the last number of a set, for example 7 or 14 with seven
	/// slots. Each slot is refilled once per set, so after it every slot already shows the next set
	/// and a new one is generated.
	/// </summary>
	void checkIfNewSet(int tappedNum){
		if(tappedNum % Constants.maxEggCount == 0){
			currentSet++;
			generateNextNumbers();
		}
	}

	/// <summary>
	/// The tapped slot is refilled before targetNum advances and before the set check, which keeps
	/// each set in the slots as a full permutation.
	/// </summary>
	void evaluate(int tappedSlot){
		int tappedNum = curNumbers[tappedSlot];
		if(tappedNum == targetNum){
			if(timeLeft>1.75f){
				animateBounceUp(egg[tappedSlot]);
			}

			moveNextToCurrentNumberInSlot(tappedSlot);
			numberString[tappedSlot] = string.Empty + curNumbers[tappedSlot];
			targetNum++;
			checkIfNewSet(tappedNum);

			
			checkIfRevealTimeBonus();
			// Runs after targetNum++, so tapping 20 makes targetNum 21 and grants the checkpoint
			// bonus.
			checkIfCheckPointTimeBonus();
			playScoringSFX(true);
			
		}else{
			// A wrong tap ends the round at once: drop sound, colour reset, menu, eggs out, and
			// the ad countdown.
			playScoringSFX(false);
			stopBgFlash();
			runGameOver();
			animateEggsOut();
			checkShouldShowInterstitial();
		}
	}

	/// <summary>
	/// Tapping 1 to 12 and then missing leaves targetNum at 13, so the score is 12.
	/// </summary>
	void runGameOver(){
		Debug.Log("GAME OVER");
		
		isGameOver = true;
		isStarted = false;

		btnRetry.color = new Color(1,1,1,1);

		animatePopIn(btnRetry,350.0f*0.001f);
		animatePopIn(btnLeaderboard,550.0f*0.001f);
		animatePopIn(btnShare,550.0f*0.001f);
		animatePopIn(btnSettings,550.0f*0.001f);

		for(int i=0;i<Constants.maxEggCount;i++){
			egg[i].color = new Color(1,1,1,0.35f);
		}
		
		topLabelString = "score";
		topValString = string.Empty + (targetNum-1);
		determineHiScore(targetNum-1);
		topHiScoreString = "best: " + hiscore;


	}

	/// <summary>
	/// Only a strictly higher score is saved and reported; a tie changes nothing.
	/// </summary>
	void determineHiScore(int score){
		lastScore = score;
		if(score>hiscore){
			hiscore = score;
			reportScoreToBoard();
			PlayerPrefs.SetInt("eggs.hiscore",hiscore);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// After a reveal the next gap is 9 to 12 taps, since the upper bound is exclusive.
	/// </summary>
	void checkIfRevealTimeBonus(){
		tapLeftToNextTimeBonus--;
		if(tapLeftToNextTimeBonus <= 0){

			revealTimeBonus();

			tapLeftToNextTimeBonus = Random.Range(9,13);
			Debug.Log ("tapLeftToNextTimeBonus = " + tapLeftToNextTimeBonus);
		}
	}

	void revealTimeBonus(){
		// Any slot can be picked, including one already shown.
		int slot = Random.Range(0,Constants.maxTimeEggCount);
		eggTime[slot].color = new Color(1,1,1,1);
		isTimeOn[slot] = true;
		animateBounceUp(eggTime[slot]);
	}

	void hideTimeBonus(){
		eggTime[0].color = new Color(1,1,1,0);
		eggTime[1].color = new Color(1,1,1,0);
		eggTime[2].color = new Color(1,1,1,0);
		eggTime[3].color = new Color(1,1,1,0);
		isTimeOn[0] = false;
		isTimeOn[1] = false;
		isTimeOn[2] = false;
		isTimeOn[3] = false;
	}

	void giveTimeBonus(){
		// Adds a flat 3 s, then hides every bonus egg.
		timeLeft += 3f;
		hideTimeBonus();
	}

	/// <summary>
	/// Adds 20% of the remaining time; with 10 s left that is +2 s, shown as "bonus time: +02.00s".
	/// </summary>
	void checkIfCheckPointTimeBonus(){
		if(targetNum % 21 == 0){
			float extraTime = timeLeft * 0.2f;
			timeLeft += extraTime;
			notifyTimeBonus(extraTime);
		}
	}

	/// <summary>
	/// Menu buttons shrink, the logo fades to alpha 0.125, and after 0.35 s the panel slides down
	/// to the origin over 0.825 s.
	/// </summary>
	void tapSettingsBtn(){
		playScoringSFX (true);
		topValString = string.Empty;
		topLabelString = string.Empty;
		topHiScoreString = string.Empty;
		
		animatePopOut(btnRetry,0);
		animatePopOut(btnLeaderboard,0);
		animatePopOut(btnShare,0);
		animatePopOut(btnSettings,0);

		HOTween.To(logoTitle,500.0f*0.001f,"color",new Color(1,1,1,0.125f));

		HOTween.To(goSettings.transform,825.0f*0.001f,"position",new Vector3(0,0,0),false,EaseType.EaseOutQuart,350.0f*0.001f);
	}

	/// <summary>
	/// Flips the flag and sprite, then saves the flag at once so the choice survives a restart.
	/// </summary>
	void tapSoundBtn(){
		Debug.Log("tapSoundBtn");
		
		if(isSoundOn==1){
			isSoundOn =0;
			btnSound.sprite = Constants.sprSoundOff;
		}else{
			isSoundOn =1;
			btnSound.sprite = Constants.sprSoundOn;
		}
		
		PlayerPrefs.SetInt("eggs.sound",isSoundOn);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Opens an external web page in the system browser.
	/// </summary>
	void tapMoreGamesBtn(){
		playScoringSFX (true);
		Application.OpenURL("http://www.melbetor.com/more");
	}

	/// <summary>
	/// Buttons pop back in 0.1–0.175 s apart, the logo returns to full alpha, and the panel rises
	/// back up in 0.35 s.
	/// </summary>
	void tapBackBtn(){
		playScoringSFX (true);
		topValString = string.Empty;
		topLabelString = string.Empty;
		topHiScoreString = "best: " + hiscore;
		
		animatePopIn(btnRetry,100.0f*0.001f);
		animatePopIn(btnLeaderboard,125.0f*0.001f);
		animatePopIn(btnShare,150.0f*0.001f);
		animatePopIn(btnSettings,175.0f*0.001f);
		
		HOTween.To(logoTitle,500.0f*0.001f,"color",new Color(1,1,1,1));
		
		HOTween.To(goSettings.transform,350.0f*0.001f,"position",new Vector3(0,Screen.height,0),false,EaseType.EaseInQuart,0);
	}

	/// <summary>
	/// startGame resets the round before the eggs rise from below, and a fresh colour is chosen.
	/// </summary>
	void tapRetryBtn(){
		playScoringSFX (true);
		animatePopOut(btnRetry,0);
		animatePopOut(btnLeaderboard,0);
		animatePopOut(btnShare,0);
		animatePopOut(btnSettings,0);
		checkRemoveAd();
		startGame();

		HOTween.To(logoTitle,500.0f*0.001f,"color",new Color(1,1,1,0.125f));

		animateEggsIn();

		changeColor();
	}

	void tapLBBtn(){
		playScoringSFX (true);
		DoLeaderboard ();
	}

	void tapIAPBtn(){
		playScoringSFX (true);
		Debug.Log ("tapIAPBtn");
		
	}

	void tapRestoreBtn(){
		playScoringSFX (true);
		Debug.Log ("tapRestoreBtn");
		
	}

	void tapShareBtn(){
		playScoringSFX (true);
	}

	void notifyTimeBonus(float tb){

		// The label rises to 0.935 × height in 75 ms, then after 0.355 s settles back to 0.95 ×
		// height, making a short hop; the counter reset keeps it visible for five more taps.
		string timeString = tb.ToString("00.00");
		btmLabelString = "bonus time: +"+timeString+"s";
		btmTextDisplayCountLeft = 5;

		HOTween.To(goBtmLabel.transform,75.0f*0.001f,"position",new Vector3(Screen.width*0.5f,Screen.height*0.935f,1));
		HOTween.To(goBtmLabel.transform,50.0f*0.001f,"position",new Vector3(Screen.width*0.5f,Screen.height*0.95f,1),false,EaseType.Linear,0.355f);

	}

	/// <summary>
	/// Starting from 5, the text survives five egg taps and is cleared on the sixth.
	/// </summary>
	void checkBtmText(){
		if(btmTextDisplayCountLeft>0){
			btmTextDisplayCountLeft--;
		}else{
			btmLabelString = string.Empty;
		}
	}

	/// <summary>
	/// Moves up 20 scaled units in 0.15 s, and animateBounceDown moves it back down the same
	/// relative amount, so the sprite ends where it began.
	/// </summary>
	void animateBounceUp(SpriteRenderer sprR){
		Vector3 amount = new Vector3(0,20*worldScale,0);
		TweenParms parms = new TweenParms().Prop("localPosition",amount,true).Ease(EaseType.EaseOutCubic).OnComplete(animateBounceDown,sprR);
		
		HOTween.To(sprR.transform,150.0f*0.001f,parms);

	}

	/// <summary>
	/// parms[0] is the SpriteRenderer passed to OnComplete in animateBounceUp.
	/// </summary>
	void animateBounceDown(TweenEvent data){
		SpriteRenderer sprR = (SpriteRenderer)data.parms[0];
		Vector3 amount = new Vector3(0,-20*worldScale,0);
		HOTween.To(sprR.transform,250.0f*0.001f,"localPosition",amount,true,EaseType.EaseOutBounce,0);

	}

	/// <summary>
	/// Each egg moves up one screen height, relative to where it is, and starts 25 ms after the
	/// previous one, so egg 6 starts 0.15 s after egg 0.
	/// </summary>
	void animateEggsIn(){
		for(int i=0;i<Constants.maxEggCount;i++){
			HOTween.To(egg[i].transform,750.0f*0.001f,"localPosition",new Vector3(0,Screen.height,0),true,EaseType.EaseOutBack,25.0f*0.001f*i);
		}

		HOTween.To(goBtmLabel.transform,550.0f*0.001f,"position",new Vector3(Screen.width*0.5f,Screen.height*0.95f,0),false);
	}

	/// <summary>
	/// Drops every egg one screen height back below the view and sends the bottom label off-screen.
	/// </summary>
	void animateEggsOut(){
		for(int i=0;i<Constants.maxEggCount;i++){
			HOTween.To(egg[i].transform,350.0f*0.001f,"localPosition",new Vector3(0,-Screen.height,0),true,EaseType.EaseInBack,0);
		}

		HOTween.To(goBtmLabel.transform,850.0f*0.001f,"position",new Vector3(Screen.width*0.5f,Screen.height*1.45f,0),false);
	}

	/// <summary>
	/// Grows to the full worldScale in 0.35 s after the given delay.
	/// </summary>
	void animatePopIn(SpriteRenderer sprR, float delay){
		HOTween.To(sprR.transform,350.0f*0.001f,"localScale",new Vector3(worldScale,worldScale,1),false,EaseType.EaseOutBack,delay);
	}

	/// <summary>
	/// Shrinks to zero, which also empties the hit box used by Update.
	/// </summary>
	void animatePopOut(SpriteRenderer sprR, float delay){
		HOTween.To(sprR.transform,350.0f*0.001f,"localScale",new Vector3(0,0,1),false,EaseType.EaseInBack,delay);
	}

	/// <summary>
	/// Spawns a bonus-time popup at the tapped bonus egg's position.
	/// </summary>
	void animatePopTime(Vector3 pos){
		GameObject go = new GameObject("bonusTimepopup");
		SpriteRenderer sprR = go.AddComponent<SpriteRenderer>();
		sprR.sprite = Constants.sprBonusTime;
		sprR.transform.localPosition = new Vector3(pos.x,pos.y,0);
		sprR.transform.localScale = new Vector3(0,0,1);

		// The popup grows to the full worldScale with no wait and is destroyed 1.05 s after
		// creation.
		animatePopIn(sprR,0);
		Destroy(go,1.05f);
	}

	/// <summary>
	/// An orthographic size of half the screen height, with the camera centred on the screen, makes
	/// one world unit equal one pixel. With a height of 960, the view spans y from 0 to 960.
	/// </summary>
	void setUpCameraFor2D(){
		Camera.main.orthographic = true;
		Camera.main.backgroundColor = mainColor;
		Camera.main.orthographicSize = Screen.height * 0.5f;
		Camera.main.transform.position = new Vector3(Screen.width*0.5f,Screen.height*0.5f,Camera.main.transform.position.z);
	}

	/// <summary>
	/// Converts a centre point into a box; centre (320, 336) with width 100 covers x from 270 to
	/// 370.
	/// </summary>
	bool isPointInBound(float x,float y, float width, float height, Vector3 mousePos){
		x -= width*0.5f;
		y -= height*0.5f;
		
		return mousePos.x >= x && mousePos.x <= (x+width) && mousePos.y >= y && mousePos.y <= (y+height);
	}


	/// <summary>
	/// One ID is used both to show the leaderboard and to report scores.
	/// </summary>
	private static string GOOGLE_LEADERBOARD_ID = "YOUR_GOOGLE_LEADERBOARD_ID";
	
	void DoLeaderboard() {
		((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI(GOOGLE_LEADERBOARD_ID);
	}

	void ProcessAuthentication(bool success) {
	}
	
	/// <summary>
	/// Reports the stored best, not the last score; the callback only logs the result.
	/// </summary>
	void reportScoreToBoard () {
		Social.ReportScore(hiscore, GOOGLE_LEADERBOARD_ID, ReportScoreComplete);
	}
	
	void ReportScore (bool success) {
	}


	void ReportScoreComplete(bool success) {
		if (success) {
			Debug.Log ("Successfully reported");
		} else {
			Debug.Log ("Failed to report");
		}
	}

	/// <summary>
	/// Muted sound skips every clip, including correct and wrong tap sounds.
	/// </summary>
	void playScoringSFX(bool isRight){
		if(isSoundOn==0){
			return;
		}
		if(isRight){
			int r = Random.Range(0,5);
			switch(r){
			case 0:
				AudioSource.PlayClipAtPoint(clipScore1,transform.position);
				break;
			case 1:
				AudioSource.PlayClipAtPoint(clipScore2,transform.position);
				break;
			case 2:
				AudioSource.PlayClipAtPoint(clipScore3,transform.position);
				break;
			case 3:
				AudioSource.PlayClipAtPoint(clipScore4,transform.position);
				break;
			case 4:
				AudioSource.PlayClipAtPoint(clipScore5,transform.position);
				break;
			}
		}else{
			AudioSource.PlayClipAtPoint(clipDrop,transform.position);
		}
	}
}
