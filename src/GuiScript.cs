/*
 * Draws the game's immediate-mode menus and moves it between screens by reading level.gameState
 * and startSubMode on each OnGUI call. Start caches references, then LateStart waits one second,
 * hides the loading marker, switches the level to the start state and places the labelers. OnGUI
 * sends each state to one page method, and those methods change gameState or startSubMode to
 * choose the next screen. The showing flags make each screen's entry setup run once, and Replay
 * clears them so a new round starts fresh.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GuiScript : MonoBehaviour
{
	public Transform myTransform;
	public Level level;
	
	public GUISkin skin;
	
	public bool showStats = true;
	
	public Camera cam;
	
	bool 	mainMenuShowing = false;
	public Animation mainMenuAnimation;
	
	public GUISkin noSkin;
	public GUISkin sensiSkin;
	
	public GameObject menuObject;
	public Transform guiGroup;
	
	
	
	
	public Transform endMenuTransform;
	public Vector3 endMenuStartPosition;
	public Renderer OpenFeintRenderer;
	public Renderer twitterRenderer;
	/// <summary>
	/// Scale from the 480x320 layout used by all button rects to the real screen; a 960x640 screen
	/// gives (2, 2). It stays zero until the first OnGUI call sets it.
	/// </summary>
	Vector2 ratio;
	public StartSubMode startSubMode;
	
	public Animation endMenuAnimation;
	
	public float	endMenuActiveY;
	
	public RenderersDisplayer endMenuHider;
	
	/// <summary>
	/// Set on the first OverPage call so the music change, labeler hiding and end-menu animation
	/// happen once; Replay clears it.
	/// </summary>
	bool overScreenShowing=false;
	
	public Labeler scoreLabeler;
	public Labeler pauseLabeler;
	public Labeler highscoreLabeler;
	public Labeler multiLabeler;
	public Labeler muteLabeler;
	public Labeler timeLabeler;
	
	public float	pauseMenuActiveY;
	public Texture pauseMenuTexture;
	
	public Texture appStoreBadgeTexture;
	
	public Texture howToTexture;
	
	public string leaderboardId;
	
	public Texture pressEscTexture;
	public Texture lockedModeTexture;
	
	public Texture	speakerTexture;
	
	bool pauseScreenShowing=false;
	public Transform loading;
	/// <summary>
	/// Saved by HideLoading just before the marker is moved away, so ShowLoading can put it back.
	/// </summary>
	Vector3 loadingActivePos;
	
	public AudioClip deadMusic;
	public AudioClip bgMusic;
	
	public AudioClip clickSfx;
	public AudioClip click2Sfx;
	
	public TouchControl touchControl;
	
	
	/// <summary>
	/// LateStart is started before endMenuStartPosition is read, but its first real work runs only
	/// after its one-second wait.
	/// </summary>
	public void Start()
	{	
		level = Level.GetInstance();
		
		myTransform = transform;
		
		cam = camera;
		
		StartCoroutine(LateStart());
		
		endMenuStartPosition = endMenuTransform.localPosition;
		
	}
	
	/// <summary>
	/// By the time the wait ends OnGUI has already run, so ratio is set when SetupLabelers uses it.
	/// Sensitivity defaults to 25 when no saved value exists.
	/// </summary>
	public IEnumerator LateStart()
	{
		level.sensitivity = PlayerPrefs.GetFloat("Sensitivity", 25 );
		
		UpdateGUIScale();
		
		yield return new WaitForSeconds(1);
		
		HideLoading();
		
		level.gameState = GameState.Start;
		
		SoundSystem.PlayMusic(bgMusic);
		
		SetupLabelers();	
		
		startMusicVolume = SoundSystem.musicVolume;
		
	}
	
	float startMusicVolume;
	
	Rect rr;
	
	float p;
	
	/// <summary>
	/// Places labelers in the 480x320 layout scaled by ratio; on a 960x640 screen the score labeler
	/// goes to (930, 560).
	/// </summary>
	public void SetupLabelers()
	{
		scoreLabeler.blPositionOnScreen = new Vector3(465 * ratio.x, 280 * ratio.y, 0);
		pauseLabeler.blPositionOnScreen = new Vector3(10 * ratio.x, 280 * ratio.y, 0);
		timeLabeler.blPositionOnScreen  = new Vector3((240*ratio.x) + (25*ratio.x), 10*ratio.y, 0);
	}
	
	public void OnGUI()
	{
		// Recomputed on every call so a change in screen size is picked up at once.
		ratio = new Vector2(Screen.width/480.0f, Screen.height/320.0f);
		
		// OnGUI runs several times per frame, once for each GUI event, so each page method must
		// tolerate being called repeatedly; GUI.Button returns true only for the event that
		// completes a click.
		switch(level.gameState)
		{
			case GameState.Loading:
				return;
			
			case GameState.Start:
				switch(startSubMode)
				{
					case StartSubMode.Start:
						ShowListenerVolume();
						StartPage();
					break;
					
					case StartSubMode.Mode:
						ShowListenerVolume();
						ModeSelectPage();
					break;
					
					
					case StartSubMode.HowTo:
						HowTo();
					break;
					
					case StartSubMode.Locked:
						LockedMode();
					break;
					
				}
			break;
			
			case GameState.Play:
				PlayPage();
			break;
			
			case GameState.TimesUp:
				TimesUpPage();
			break;
			
			case GameState.Over:
				ShowListenerVolume();
				OverPage();
			break;
			
			// timeScale is set to zero again on each GUI call while paused, so anything that
			// resumes play must set it back itself.
			case GameState.Pause:
				PauseTime();
				PausePage();
			break;
			
		}
		
	}
	
	public void ShowListenerVolume()
	{
		// Uses raw pixel positions, not ratio, so the slider sits in the lower-left corner at the
		// same size on every screen.
		AudioListener.volume = GUI.HorizontalSlider(new Rect(35, Screen.height-20, 80, 20), AudioListener.volume,0,1);
		GUI.DrawTexture(new Rect(10, Screen.height-25, 20, 20), speakerTexture, ScaleMode.ScaleToFit);	
	}
	
	public void BackToStart()
	{
		
		
		
	}
	
	/// <summary>
	/// These coroutines wait in scaled time, so they stall while timeScale is zero.
	/// </summary>
	public IEnumerator PlayLogoMovieAfterHold()
	{
		yield return new WaitForSeconds(0.5f);
		
		OpenFeint.singleton.playMovie("logo");
	}
	
	public IEnumerator PlayHowToMovieAfterHold()
	{
		yield return new WaitForSeconds(0.5f);
		
		OpenFeint.singleton.playMovie("HowTo");
	}
	
	public IEnumerator HideMenu(float t)
	{
		yield return new WaitForSeconds(t);
		
		Destroy(menuObject);
	}
	
	public IEnumerator HoldAndLaunchLeaderboard()
	{
		yield return new WaitForSeconds(0.5f);
		
		OpenFeint.singleton.launchDashboard(leaderboardId);
	}
	
	public void StartPage()
	{
		Screen.lockCursor = false;
		
		GUI.skin = noSkin;
		
		// A Replay key skips the menu and starts play at once; the key is deleted so it affects a
		// single start only.
		if( PlayerPrefs.HasKey("Replay") )
		{
			level.Play();
			
			level.replay = true;
			
			PlayerPrefs.DeleteKey("Replay");
			
			Destroy(menuObject);
		}
		else
		{
		
			// Plays the menu's intro animation only once per stay on the start page.
			if( mainMenuShowing==false )
			{
				if( twitterRenderer ) twitterRenderer.enabled = true;
				
				mainMenuAnimation["Start"].speed = 1;
				mainMenuAnimation.Play("Start");
				mainMenuShowing = true;
			}
			
			// Empty-labelled buttons act as invisible hit areas over the menu art; several rects
			// are joined with || to cover one shape. This pair opens mode selection and queues
			// ModeIn after Play.
			if( GUI.Button(new Rect(20*ratio.x, 20*ratio.y, 100*ratio.x,100*ratio.y), string.Empty) || 
			GUI.Button(new Rect(80*ratio.x, 60*ratio.y, 100*ratio.x,100*ratio.y), string.Empty) )
			{
				mainMenuAnimation.Play("Play");
				if( click2Sfx ) SoundSystem.Play(click2Sfx);
				
				modeScreenShowing = true;
				startSubMode = StartSubMode.Mode;
				
				mainMenuAnimation.PlayQueued("ModeIn");
			}
			
			
			// Four small rects stepping down and to the right cover a slanted target that opens
			// the how-to screen.
			if( GUI.Button(new Rect(340*ratio.x, 170*ratio.y, 40*ratio.x,30*ratio.y), string.Empty) ||
			GUI.Button(new Rect(355*ratio.x, 180*ratio.y, 40*ratio.x,30*ratio.y), string.Empty) ||
			GUI.Button(new Rect(380*ratio.x, 195*ratio.y, 40*ratio.x,30*ratio.y), string.Empty) ||
			GUI.Button(new Rect(400*ratio.x, 205*ratio.y, 40*ratio.x,30*ratio.y), string.Empty))
			{
				if( click2Sfx ) SoundSystem.Play(click2Sfx);
				mainMenuAnimation.Play("HowTo");
				
				startSubMode = StartSubMode.HowTo;
			}		
			
			// A second slanted row of five rects plays its animation and opens an external page.
			if( GUI.Button(new Rect(280*ratio.x, 190*ratio.y, 40*ratio.x,30*ratio.y), string.Empty) ||
			GUI.Button(new Rect(310*ratio.x, 205*ratio.y, 40*ratio.x,30*ratio.y), string.Empty) ||
			GUI.Button(new Rect(340*ratio.x, 220*ratio.y, 40*ratio.x,30*ratio.y), string.Empty) ||
			GUI.Button(new Rect(370*ratio.x, 235*ratio.y, 40*ratio.x,30*ratio.y), string.Empty) ||
			GUI.Button(new Rect(400*ratio.x, 250*ratio.y, 40*ratio.x,30*ratio.y), string.Empty))
			{
				if( click2Sfx ) SoundSystem.Play(click2Sfx);
				mainMenuAnimation.Play("OpenFeint");
				
				Application.OpenURL("http://gamestudio.example");
			}		
			
			// The badge is drawn first, then an empty button with the same rect is laid over it to
			// make it clickable.
			GUI.DrawTexture(new Rect(160*ratio.x, 260*ratio.y, 164*ratio.x,61*ratio.y), appStoreBadgeTexture);
			
			if( GUI.Button(new Rect(160*ratio.x, 260*ratio.y, 164*ratio.x,61*ratio.y), string.Empty) )
				OpenAppStore();
			
			TwitterAndOpenFeint();
		}
	}
	
	public void OpenAppStore()
	{
		Application.OpenURL("http://gamestudio.example/EcoPunkRef");
	}
	
	public void TwitterAndOpenFeint()
	{
		if( GUI.Button(new Rect(420*ratio.x, 290*ratio.y, 60*ratio.x,30*ratio.y), string.Empty) ) 
		{
			
			Application.OpenURL("http://twitter.com/gamestudio");
			
		}
		
		
	}
	
	/// <summary>
	/// Zero stops scaled time, physics steps and any WaitForSeconds.
	/// </summary>
	public void PauseTime()
	{
		Time.timeScale = 0;
	}
	
	public void ResumeTime()
	{
		Time.timeScale = 1;
	}
	
	public void PlayPage()
	{
		// Resets the start sub-mode so a later return to the start state opens on the main page.
		startSubMode = StartSubMode.Start;
		
		if( OpenFeintRenderer ) OpenFeintRenderer.enabled = false;
		
		if( twitterRenderer ) twitterRenderer.enabled = false;
		
		GUI.DrawTexture(new Rect(0*ratio.x, 0*ratio.y, 100*ratio.x, 20*ratio.y), pressEscTexture, ScaleMode.ScaleToFit);
		
		// Escape asks the level to pause; the next OnGUI then draws the pause page because
		// level.gameState has changed.
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			level.Pause();
		}
	}
	
	public void HowTo()
	{
		GUI.skin = noSkin;
		
		GUI.DrawTexture(new Rect(40, 20, Screen.width-80, Screen.height-40), howToTexture, ScaleMode.ScaleToFit);
			
		// A full-screen button makes any click leave the page; here it goes back to the main page.
		if( GUI.Button(new Rect(0,0, Screen.width, Screen.height), string.Empty) )
			startSubMode = StartSubMode.Start;
		
	}
	
	public void LockedMode()
	{
		GUI.skin = noSkin;
		
		GUI.DrawTexture(new Rect(40, 20, Screen.width-80, Screen.height-40), lockedModeTexture, ScaleMode.ScaleToFit);
			
		// Any click returns to mode selection, not the main page.
		if( GUI.Button(new Rect(0,0, Screen.width, Screen.height), string.Empty) )
			startSubMode = StartSubMode.Mode;
		
	}
	
	/// <summary>
	/// Classic and TimeBend wait 0.8 seconds before moving the labels, which gives the end
	/// animation time to play; Blitz moves them at once.
	/// </summary>
	public IEnumerator LateShowScore()
	{
		switch(level.gameType)
		{
			case GameType.TimeBend:
			case GameType.Classic:
				yield return new WaitForSeconds(0.8f);
				
				scoreLabeler.blPositionOnScreen = new Vector3(450 * ratio.x, 192 * ratio.y, 0);
				multiLabeler.blPositionOnScreen = new Vector3(450 * ratio.x, 146 * ratio.y, 0);
			break;
			
			case GameType.Blitz:
				scoreLabeler.blPositionOnScreen = new Vector3(450 * ratio.x, 192 * ratio.y, 0);
				multiLabeler.blPositionOnScreen = new Vector3(450 * ratio.x, 146 * ratio.y, 0);
			break;
		}
		
		
		scoreLabeler.RebuildMesh();
		
		// Shows the greater of the two; if highscore is 500 and score is 300 it shows 500, and a
		// tie shows the score, which has the same value.
		if( level.highscore > level.score)
			multiLabeler.number = level.highscore;
			else
			multiLabeler.number = level.score;
			
		// An empty prefix array makes the rebuilt label show the number alone.
		multiLabeler.prefix = new int[0];
			
		multiLabeler.RebuildMesh();
	}
	
	/// <summary>
	/// Sets isDelayed for n seconds of scaled time; OverPage hides its buttons while it is set.
	/// </summary>
	public IEnumerator Delay(int n)
	{
		isDelayed = true;
		
		yield return new WaitForSeconds(n);
		
		isDelayed = false;
	}
	
	bool timesUpShowing;
	
	public void TimesUpPage()
	{
		GUI.skin = noSkin;
		
		// Runs once per round: shows the end menu and plays the TimesUp clip; Replay clears the
		// flag.
		if( timesUpShowing == false)
		{
			print(Time.time + " TimesUp!");
			
			endMenuHider.Show();
			
			timesUpShowing = true;
			endMenuAnimation.Play("TimesUp");
		}
	}
	
	public bool isDelayed;
	
	public void OverPage()
	{
		GUI.skin = noSkin;
		
		// Entry setup: switches to the end music, plays the end-menu clip for the game type and
		// hides the in-play labelers before LateShowScore places and shows the score.
		if( overScreenShowing == false )
		{
			endMenuHider.Show();
			
			SoundSystem.PlayMusic(deadMusic);
			
			overScreenShowing = true;
			
			
			switch(level.gameType)
			{
				
			
				case GameType.TimeBend:
				case GameType.Classic:
					endMenuAnimation.Play("enter");
				break;
				
				case GameType.Blitz:
					endMenuAnimation.Play("BlitzNothingPressed");
				break;
				
			}
			
			pauseLabeler.Hide();
			muteLabeler.Hide();
			
			scoreLabeler.Hide();
			multiLabeler.Hide();
			StartCoroutine(LateShowScore());
			
			// Keeps the buttons hidden for one second so a click already in progress cannot
			// trigger them on the first frame.
			StartCoroutine(Delay(1));
		}
		
		// Returning here skips drawing all buttons below while the delay runs.
		if(isDelayed)
		return;
		
		GUI.DrawTexture(new Rect(290*ratio.x, 240*ratio.y, 164*ratio.x,61*ratio.y), appStoreBadgeTexture);
		
		if( GUI.Button(new Rect(290*ratio.x, 240*ratio.y, 164*ratio.x,61*ratio.y), string.Empty) )
			OpenAppStore();
		
		
		// Menu button: clears the level, shows the loading marker and reloads the current scene
		// after half a second, letting the click sound and animation start first.
		if( GUI.Button(new Rect(160*ratio.x, 230 * ratio.y, 120*ratio.x, 80*ratio.y), string.Empty) )
		{
			switch(level.gameType)
			{
			
				case GameType.TimeBend:
				case GameType.Classic:
					endMenuAnimation.Play("menu");
				break;
				
				case GameType.Blitz:
					endMenuAnimation.Play("BlitzMenu");
				break;
				
			}
			
			if( click2Sfx ) SoundSystem.Play(click2Sfx);
		
				
			EndLevel();
			
			StartCoroutine(LateLoad(0.5f));
		}
		
		// Play button: clears the level and starts a new round in place without reloading the
		// scene.
		if( GUI.Button(new Rect(20*ratio.x, 230 * ratio.y, 120*ratio.x, 80*ratio.y), string.Empty) )
		{
			if( click2Sfx ) SoundSystem.Play(click2Sfx);
			
			switch(level.gameType)
			{
				
			
				case GameType.TimeBend:
				case GameType.Classic:
					endMenuAnimation.Play("play");
				break;
				
				
				case GameType.Blitz:
					endMenuAnimation.Play("BlitzPlay");
				break;
				
			}
			
		    EndLevel();
		    
		    Replay();
		}
	}
	
	/// <summary>
	/// Puts the screen back to the in-play state: clears all showing flags, restores the labelers
	/// and music, then starts play last, once setup is done.
	/// </summary>
	public void Replay()
	{
		level.Restart();
		
		HideLoading();
		
		endMenuHider.Hide();
		
		overScreenShowing = false;
		
		timesUpShowing = false;
		
		modeScreenShowing = false;
		
		SoundSystem.PlayMusic(bgMusic);
		
		scoreLabeler.Restart();
		
		multiLabeler.Hide();
		
		SetupLabelers();
		pauseLabeler.Show();
		muteLabeler.Show();
		
		level.Play();
	}
	
	/// <summary>
	/// Removes spawned objects and resets the camera and person, hides the end UI, then shows the
	/// loading marker.
	/// </summary>
	public void EndLevel()
	{
		level.prefabManager.KillEmAll();
		level.cameraFollow.Restart();
		level.person.Restart();
		
		scoreLabeler.Hide();
		multiLabeler.Hide();
		
		endMenuHider.Hide();
		
		ShowLoading();
	}
	
	public void ShowLoading()
	{
			loading.localPosition = loadingActivePos;
	}
	
	/// <summary>
	/// Saves the current position first so ShowLoading can restore it, then parks the marker far
	/// from the view.
	/// </summary>
	public void HideLoading()
	{
			loadingActivePos = loading.localPosition;
			
			loading.localPosition = new Vector3(9999, 99999, 99999);
	}
	
	public IEnumerator LateLoad(float t)
	{
		
		yield return new WaitForSeconds(t);
		
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void UpdateGUIScale()
	{
		// Scales the GUI group with the camera's orthographic size; a size of 13 gives scale 1 and
		// 26 gives scale 2.
		guiGroup.localScale = Vector3.one * (cam.orthographicSize/13.0f);
	}
	
	public void UpdateMusicVolume(float v)
	{
		
	}
	
	public void ShowSomeSensitivity()
	{
			GUI.skin = sensiSkin;
			
			
			// The top value is 100 and the bottom value is 10, so dragging up raises sensitivity.
			level.sensitivity = GUI.VerticalSlider(new Rect(91*ratio.x-23, 75*ratio.y, 90*ratio.x, 145*ratio.y), 
			level.sensitivity, 100,10);
			
			// Volume is shown as 0 to 100 and rounded to whole steps before converting back, so
			// 0.537 becomes 53.7, then 54, then 0.54. Voice and sfx below are not rounded.
			SoundSystem.musicVolume = Mathf.Round( GUI.VerticalSlider(new Rect(185*ratio.x-23, 75*ratio.y, 90*ratio.x, 145*ratio.y), 
			SoundSystem.musicVolume*100, 100,0) )*0.01f;
			
			
			
			SoundSystem.voiceVolume = GUI.VerticalSlider(new Rect(276*ratio.x-23, 75*ratio.y, 90*ratio.x, 145*ratio.y), 
			SoundSystem.voiceVolume*100, 100,0)*0.01f;
			
			SoundSystem.sfxVolume = GUI.VerticalSlider(new Rect(369*ratio.x-23, 75*ratio.y, 90*ratio.x, 145*ratio.y), 
			SoundSystem.sfxVolume*100, 100,0)*0.01f;
			
			// Applies the new music volume on every GUI call so the change is heard while
			// dragging.
			SoundSystem.GetInstance().UpdateMusicVolume();
			
			
			
			UpdateGUIScale();
	}
	
	public void MuteClick()
	{
		// The saved Muted value picks mute or unmute; 0 or a missing key counts as not muted.
		if(PlayerPrefs.GetInt("Muted", 0) == 0)
			OpenFeint.singleton.muteMusic();
		else
			OpenFeint.singleton.unmuteMusic();
		
		UpdateMuteButton();
	}
	
	public void UpdateMuteButton()
	{
		// Writes to prefix[0], so muteLabeler.prefix must hold at least one element when this
		// runs.
		if(PlayerPrefs.GetInt("Muted", 0) == 0)
			muteLabeler.prefix[0] = 10;
		else
			muteLabeler.prefix[0] = 11;
		
		
		muteLabeler.RebuildMesh();
	}
	
	
	
	public void PausePage()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pauseMenuTexture);
		
		// The settings sliders are drawn over the full-screen pause texture on each call.
		ShowSomeSensitivity();
		
		GUI.skin = noSkin;
		
		// Hides the in-play labelers once per pause; HidePauseScreen clears the flag.
		if( pauseScreenShowing == false)
		{
			pauseScreenShowing = true;
			
			pauseLabeler.Hide();
			muteLabeler.Hide();
			
		}
		
		// Resume: restores time, returns to play, saves sensitivity and volumes to PlayerPrefs,
		// then resets touch input and shows the labelers again.
		if( GUI.Button(new Rect(20*ratio.x, 200*ratio.y, 140 * ratio.x,100 * ratio.y), string.Empty) )
		{
			ResumeTime();
			
			level.gameState = GameState.Play;
			
			PlayerPrefs.SetFloat("Sensitivity", level.sensitivity);
			PlayerPrefs.SetFloat("musicVolume", SoundSystem.musicVolume);
			PlayerPrefs.SetFloat("sfxVolume", SoundSystem.sfxVolume);
			PlayerPrefs.SetFloat("voiceVolume", SoundSystem.voiceVolume);
			
			SoundSystem.GetInstance().UpdateMusicVolume();
			
			HidePauseScreen();
			
			pauseLabeler.Show();
			muteLabeler.Show();
			
			if( click2Sfx ) SoundSystem.Play(click2Sfx);
		}
		
		if( GUI.Button(new Rect(170*ratio.x, 200*ratio.y, 100 * ratio.x,100 * ratio.y), string.Empty) )
		{
			// Time must be restored before LateLoad starts; with timeScale at zero its
			// WaitForSeconds would never finish.
			ResumeTime();
			
			level.gameState = GameState.Play;
			
			StartCoroutine(LateLoad(0.1f));
		
			if( click2Sfx ) SoundSystem.Play(click2Sfx);
		}
		
		GUI.skin = noSkin;
		GUI.DrawTexture(new Rect(340*ratio.x, 250*ratio.y, 120*ratio.x,61*ratio.y), appStoreBadgeTexture, ScaleMode.ScaleToFit);
		
		if( GUI.Button(new Rect(340*ratio.x, 250*ratio.y, 120*ratio.x,61*ratio.y), string.Empty) )
			OpenAppStore();
	}
	
	public void HidePauseScreen()
	{
		pauseScreenShowing = false;
		
		touchControl.ResetControls();
		
	}
	
	bool modeScreenShowing;
	
	public void ModeSelectPage()
	{
		GUI.skin = noSkin;
		
		bool confirm = false;
		
		if( GUI.Button(new Rect(250*ratio.x, 90*ratio.y, 40*ratio.x,50*ratio.y), "" ) ||
		GUI.Button(new Rect(290*ratio.x, 75*ratio.y, 40*ratio.x,50*ratio.y), "" ) || 
		GUI.Button(new Rect(330*ratio.x, 55*ratio.y, 40*ratio.x,50*ratio.y), "" ) || 
		GUI.Button(new Rect(370*ratio.x, 40*ratio.y, 40*ratio.x,50*ratio.y), "" ) )
		{
			level.gameType = GameType.Classic;
			confirm = true;
		}
		
		// Each later row uses the same slanted rects moved down by 60 layout units; the rows below
		// Classic lead only to the locked screen.
		int offset = 60;
		
		if( GUI.Button(new Rect(250*ratio.x, (90+offset)*ratio.y, 40*ratio.x,50*ratio.y), "" ) ||
		GUI.Button(new Rect(290*ratio.x, (75+offset)*ratio.y, 40*ratio.x,50*ratio.y), "" ) || 
		GUI.Button(new Rect(330*ratio.x, (55+offset)*ratio.y, 40*ratio.x,50*ratio.y), "" ) || 
		GUI.Button(new Rect(370*ratio.x, (40+offset)*ratio.y, 40*ratio.x,50*ratio.y), "" ) )
		{
			startSubMode = StartSubMode.Locked;
		}
		
		offset = 120;
		
		if( GUI.Button(new Rect(250*ratio.x, (90+offset)*ratio.y, 40*ratio.x,50*ratio.y), "" ) ||
		GUI.Button(new Rect(290*ratio.x, (75+offset)*ratio.y, 40*ratio.x,50*ratio.y), "" ) || 
		GUI.Button(new Rect(330*ratio.x, (55+offset)*ratio.y, 40*ratio.x,50*ratio.y), "" ) )
		{
			startSubMode = StartSubMode.Locked;
		}
		
		// Only the Classic row sets confirm: queues ModeOut, starts play and destroys the menu
		// object two seconds later, after the animation has run.
		if( confirm )
		{
			if( click2Sfx ) SoundSystem.Play(click2Sfx);

			mainMenuAnimation.PlayQueued("ModeOut");
			
			level.Play();
			
			StartCoroutine(HideMenu(2));
		}
		TwitterAndOpenFeint();
		
		
		
		
	}
	
	public void Main()
	{
		
	}
}
