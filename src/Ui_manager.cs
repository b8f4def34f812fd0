/*
 * Drives the game's screens from one component. Start looks up named panels through PanelMannger,
 * sizes a few of them to the screen aspect, and shows the start panel. GameEventManager events for
 * start, pass, over and menu are subscribed while the component is enabled. Buttons call the
 * public Go_ methods, and several of those raise events that come back into GameStart or GameMenu.
 * Update runs three click-through sequences (help, story and ending), each gated by a flag that is
 * cleared on a click and set again later by a delayed call. The static Level and PlayerPrefs keys
 * carry level progress and stars between these methods.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts;

public class Ui_manager : MonoBehaviour {

	
	
	private PanelMannger _passPanel;
	private PanelMannger _overPanel;
	private PanelMannger _mainPanel;
	private PanelMannger _gameMenu;
	private PanelMannger _gamePlay;
	private PanelMannger _startPanel;
	private PanelMannger _helpPanel;
	private PanelMannger _storyPanel;
	private PanelMannger _endPanel;
	private Quaternion _oriRotation;
	private Vector3 _vtemp;
	/// <summary>
	/// Current level number, shared statically. Go_pass increments it, and GameStart, the star
	/// records and the unlock progress keys are all built from it.
	/// </summary>
	public static int Level;
	private float _size;
	/// <summary>
	/// Horizontal scale factor, the screen's aspect ratio divided by 1136:720. For a 1920x1080
	/// screen this is (1920/1136)/(1080/720) ≈ 1.127, and for 1136x720 it is exactly 1.
	/// </summary>
	public float GameSize{
		get{
			return _size;
		}
	}
	/// <summary>
	/// Gates for the help, story and ending clicks in Update. Each is false while its sequence is
	/// waiting, so extra clicks during a transition are ignored.
	/// </summary>
	private bool _helpTouch;
	private bool _storyTouch;
	private bool _winTouch;


	/// <summary>
	/// Last screen width seen by Initsize; Update compares against it to notice a resize.
	/// </summary>
	private float _screenWith;

	public MenuControl MenuControl;

	void Awake()
	{

		_size = Screen.width/1136.0f/(Screen.height/720.0f);
	}
	// Use this for initialization
	void Start () 
	{
		_passPanel = PanelMannger.GetPanelManager("pass_panel");
		_overPanel = PanelMannger.GetPanelManager("over_panel");
		_mainPanel = PanelMannger.GetPanelManager("gaming_panel");
		_gameMenu = PanelMannger.GetPanelManager("game_menu");
		_gamePlay = PanelMannger.GetPanelManager("game_play");
		_startPanel = PanelMannger.GetPanelManager("start_panel");
		_helpPanel = PanelMannger.GetPanelManager("help_panel");
		_storyPanel = PanelMannger.GetPanelManager("story_panel");
		_endPanel = PanelMannger.GetPanelManager("end_panel");
		Initsize();
		// Captures the main panel's starting rotation so GameStart, GameMenu and Go_win can
		// restore it when a level is torn down.
		_oriRotation = _mainPanel.mainPanel.transform.rotation;
		_vtemp = this.transform.position;
		// Once the pass panel finishes its scale animation, pass_over starts the star display.
		_passPanel.scaleOnCompelete += pass_over;
		Music_control.GetInstance.bgm_begin();
		_startPanel.Excute();
	}


	/// <summary>
	/// Stretches only the x axis of one chosen child on each of five panels by _size, leaving y and
	/// z at 1.
	/// </summary>
	void Initsize()
	{
		_startPanel.childObjs[3].transform.localScale = new Vector3(_size,1,1);
		_gameMenu.childObjs[1].transform.localScale = new Vector3(_size,1,1);
		_gamePlay.childObjs[3].transform.localScale = new Vector3(_size,1,1);
		_storyPanel.childObjs[3].transform.localScale = new Vector3(_size,1,1);
		_endPanel.childObjs[0].transform.localScale = new Vector3(_size,1,1);
		_screenWith = Screen.width;
	}

	void OnEnable()
	{
		GameEventManager.GameWin +=GameWin;
		GameEventManager.GameOver +=GameOver;
		GameEventManager.GamePass +=GamePass;
		GameEventManager.GameStart +=GameStart;
		GameEventManager.GameMenu +=GameMenu;
	}

	void OnDisable()
	{
		GameEventManager.GameWin -=GameWin;
		GameEventManager.GameOver -=GameOver;
		GameEventManager.GamePass -=GamePass;
		GameEventManager.GameStart -=GameStart;
		GameEventManager.GameMenu -=GameMenu;
	}
	
	public void Go_Start()
	{

		// Brings back the start screen by activating the parent of its main panel, which GameMenu
		// deactivates, and replays its animation only if it was hidden.
		if(!_startPanel.mainPanel.transform.parent.gameObject.activeSelf)
		{
			_startPanel.mainPanel.transform.parent.gameObject.SetActive(true);
			_startPanel.Excute();
			Music_control.GetInstance.SoundPlay("title_down");
		}
		if(_gameMenu.mainPanel.activeSelf)
		{
			_gameMenu.mainPanel.SetActive(false);
		}
	}

	public void R_Game()
	{
		_helpPanel.mainPanel.SetActive(false);
		GamingControl.Helping = GamingControl.Help.NoHelp;
	}

	/// <summary>
	/// 游戏中的帮助
	/// </summary>
	public void Go_help(int i)
	{
		// Raising Helping to IfHelp lets Update handle clicks on this panel once _helpTouch is
		// set.
		_helpPanel.mainPanel.SetActive(true);
		GamingControl.Helping = GamingControl.Help.IfHelp;
		switch(i)
		{
		// Help pages map to sprite ids 0, 1, 2 and 4; id 3 is reached only from id 2 through a
		// click in Update.
		case 1: _helpPanel.childObjs[1].GetComponent<tk2dSprite>().SetSprite(0);
			break;
		case 2: _helpPanel.childObjs[1].GetComponent<tk2dSprite>().SetSprite(1);
			break;
		case 3: _helpPanel.childObjs[1].GetComponent<tk2dSprite>().SetSprite(2);
			break;
		case 4: _helpPanel.childObjs[1].GetComponent<tk2dSprite>().SetSprite(4);
			break;
		}
		_helpPanel.Excute();
		// Clicks are accepted only after the coroutine's 2.4-second wait sets _helpTouch.
		StartCoroutine(help_click());
	}

	public void Go_win()
	{
		// Same teardown as in GameMenu: it clears and recycles the level's objects, resets
		// position and rotation, and hides the gameplay overlays. It runs only when a level is on
		// screen.
		if(_gamePlay.mainPanel.activeSelf)
		{
			Debug.Log("destory");
			_vtemp.y = 0;
			this.transform.position = _vtemp;
			LevelProduct.Instance.NpcObject.Clear();				
			LevelProduct.Instance.recycle_all();
			_mainPanel.mainPanel.transform.rotation = _oriRotation;
			if(_passPanel.mainPanel.activeSelf)
			{
				_passPanel.mainPanel.SetActive(false);
			}
			if(_overPanel.mainPanel.activeSelf)
			{
				_overPanel.mainPanel.SetActive(false);
			}
			_gamePlay.mainPanel.SetActive(false);
		}
		Music_control.GetInstance.SoundPlay("end_1");
		_endPanel.mainPanel.SetActive(true);
		// Starts the ending sequence at child 3 and enables its clicks, which Update then steps
		// through child by child.
		_endPanel.childObjs[2].GetComponent<tk2dSprite>().SetSprite(13);
		_endPanel.childObjs[3].SetActive(true);
		_winTouch = true;
	}

	IEnumerator help_click()
	{

		yield return new WaitForSeconds(2.4f);
		_helpTouch = true;
	}


	public void Go_dead()
	{
		// Hides the step panel before the game-over event, so GameOver runs with it already gone.
		PanelMannger.GetPanelManager("step_panel").mainPanel.SetActive(false);
		GameEventManager.TriggerGameOver();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GamingControl.Helping == GamingControl.Help.IfHelp && _helpTouch && Input.GetMouseButtonDown(0))
		{
			// Sprite 2 is the only help page that does not close on a click. It advances to sprite
			// 3, and the next click on sprite 3 closes the panel and clears Helping.
			switch(_helpPanel.childObjs[1].GetComponent<tk2dSprite>().spriteId)
			{
			case  0:
			{
				_helpPanel.mainPanel.SetActive(false);
				Music_control.GetInstance.SoundPlay("click");
				GamingControl.Helping = GamingControl.Help.NoHelp;
				_helpTouch = false;
				break;
			}
			case 1:
			{
				_helpPanel.mainPanel.SetActive(false);
				Music_control.GetInstance.SoundPlay("click");
				GamingControl.Helping = GamingControl.Help.NoHelp;
				_helpTouch = false;
				break;
			}
			case 2:{
				_helpPanel.childObjs[1].GetComponent<tk2dSprite>().SetSprite(3);
				Music_control.GetInstance.SoundPlay("click");
				break;
			}
			case 3:{
				_helpPanel.mainPanel.SetActive(false);
				Music_control.GetInstance.SoundPlay("click");
				GamingControl.Helping = GamingControl.Help.NoHelp;
				_helpTouch = false;
				break;
			}
			case 4:{
				_helpPanel.mainPanel.SetActive(false);
				Music_control.GetInstance.SoundPlay("click");
				GamingControl.Helping = GamingControl.Help.NoHelp;
				_helpTouch = false;
				break;
			}
			}
		}
		
		// Story sequence: the first click swaps sprite 4 for sprite 3 on child 0, then child 0
		// gives way to 1, then 1 to 2, and child 2 closes the story and opens the menu. Each step
		// blocks clicks for one second through Invoke.
		if(_storyTouch && Input.GetMouseButtonDown(0))
		{
			if(_storyPanel.childObjs[0].activeSelf)
			{
				if(_storyPanel.childObjs[0].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId == 4)
				{
					_storyPanel.childObjs[0].transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(3);
					_storyPanel.childObjs[0].transform.GetChild(0).localPosition = new Vector3(-0.41f,-0.4f,-0.1f);
					_storyTouch = false;
					Music_control.GetInstance.SoundPlay("begin_2");
					Invoke("R_storyTouch",1);
				}
				else
				{
					_storyPanel.childObjs[0].SetActive(false);
					_storyPanel.childObjs[1].SetActive(true);
					_storyTouch = false;
					Music_control.GetInstance.SoundPlay("begin_3");
					Invoke("R_storyTouch",1);
				}

			}
			else if(_storyPanel.childObjs[1].activeSelf)
			{
				_storyPanel.childObjs[1].SetActive(false);
				_storyPanel.childObjs[2].SetActive(true);
				_storyTouch = false;
				Music_control.GetInstance.SoundPlay("begin_4");
				Invoke("R_storyTouch",1);
			}
			else if(_storyPanel.childObjs[2].activeSelf)
			{
				_storyPanel.mainPanel.SetActive(false);
				// Go_menu raises the menu event again, and because GameMenu already set "first" to
				// 1, this time the level menu appears.
				Go_menu();
				_storyTouch = false;
			}
		}

		// Ending sequence: each click advances one child from 3 to 8. The step into child 8 also
		// changes child 2's sprite and waits two seconds instead of one. A click on child 8 closes
		// the panel and returns to the menu.
		if(_winTouch && Input.GetMouseButtonDown(0))
		{
			if(_endPanel.childObjs[3].activeSelf)
			{
				_endPanel.childObjs[3].SetActive(false);
				_endPanel.childObjs[4].SetActive(true);
				_winTouch = false;
				Music_control.GetInstance.SoundPlay("end_2");
				Invoke("R__winTouch",1);
			}
			else if(_endPanel.childObjs[4].activeSelf)
			{
				_endPanel.childObjs[4].SetActive(false);
				_endPanel.childObjs[5].SetActive(true);
				_winTouch = false;
				Music_control.GetInstance.SoundPlay("end_3");
				Invoke("R__winTouch",1);
			}
			else if(_endPanel.childObjs[5].activeSelf)
			{
				_endPanel.childObjs[5].SetActive(false);
				_endPanel.childObjs[6].SetActive(true);
				_winTouch = false;
				Music_control.GetInstance.SoundPlay("end_4");
				Invoke("R__winTouch",1);
			}
			else if(_endPanel.childObjs[6].activeSelf)
			{
				_endPanel.childObjs[6].SetActive(false);
				_endPanel.childObjs[7].SetActive(true);
				_winTouch = false;
				Music_control.GetInstance.SoundPlay("end_5");
				Invoke("R__winTouch",1);
			}
			else if(_endPanel.childObjs[7].activeSelf)
			{
				_endPanel.childObjs[7].SetActive(false);
				_endPanel.childObjs[2].GetComponent<tk2dSprite>().SetSprite(12);
				_endPanel.childObjs[8].SetActive(true);
				_winTouch = false;
				Music_control.GetInstance.SoundPlay("end_5");
				Invoke("R__winTouch",2);
			}
			else if(_endPanel.childObjs[8].activeSelf)
			{
				_endPanel.childObjs[8].SetActive(false);
				_endPanel.mainPanel.SetActive(false);
				_winTouch = false;
				Go_menu();
			}
		}

		if(Screen.width != _screenWith)
		{
			// Recomputes the aspect factor with the same formula as Awake; Initsize then records
			// the new width, so this runs once per change.
			_size = Screen.width/1136.0f/(Screen.height/720.0f);
			Initsize();
		}

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape opens the menu during play and quits the application on any other screen.
			if(_gamePlay.mainPanel.activeSelf)
			{
				GameEventManager.TriggerGameMenu();
			}else
			{
				Application.Quit();
			}
		}
	}

	//win
	void R__winTouch()
	{
		_winTouch = true;
	}

	//story
	void R_storyTouch()
	{
		_storyTouch = true;
	}
	public void Go_Quite()
	{
		// Toggles the music button between sprites 14 and 16; any other sprite id switches it to
		// 14.
		if(GameObject.FindGameObjectWithTag("music_button").GetComponent<tk2dSprite>().spriteId == 14)
		{
			GameObject.FindGameObjectWithTag("music_button").GetComponent<tk2dSprite>().SetSprite(16);
		}else
		{
			GameObject.FindGameObjectWithTag("music_button").GetComponent<tk2dSprite>().SetSprite(14);
		}
		Music_control.GetInstance.Quite();
	}

	IEnumerator delay_start()
	{

		// Disables replay and menu for 1.1 seconds at the start of a level. It checks only the
		// replay tag before looking up and re-enabling both buttons.
		if(GameObject.FindGameObjectWithTag("replay_button") != null)
		{
			GameObject.FindGameObjectWithTag("replay_button").GetComponent<tk2dButton>().enabled = false;
			GameObject.FindGameObjectWithTag("menu_button").GetComponent<tk2dButton>().enabled = false;
			yield return new WaitForSeconds(1.1f);
			GameObject.FindGameObjectWithTag("replay_button").GetComponent<tk2dButton>().enabled = true;
			GameObject.FindGameObjectWithTag("menu_button").GetComponent<tk2dButton>().enabled = true;
		}
	}

	public void Go_menu()
	{
		GameEventManager.TriggerGameMenu();
	}

	public void Go_restart()
	{
		// The start event runs GameStart, which also stops both result panels; they are then
		// hidden here if still active.
		GameEventManager.TriggerGameStart();
		if(_passPanel.mainPanel.activeSelf)
		{
			_passPanel.mainPanel.SetActive(false);
		}
		if(_overPanel.mainPanel.activeSelf)
		{
			_overPanel.mainPanel.SetActive(false);
		}
	}

	public void Go_game()
	{
		GameEventManager.TriggerGameStart();
	}

	public void Go_pass()
	{
		Level++;
		// Splits the new level into a page of six and a position on that page. Going from level 6
		// to 7 gives page 1 and position 0, so if CheckStars(1) passes, part 1 is unlocked and
		// level 7 starts; if it fails, the menu is shown instead.
		int _page = (Level - 1)/6;
		int _rest = (Level - 1) % 6;
		if(!MenuControl.CheckStars(_page))
		{
			GameEventManager.TriggerGameMenu();
		}else
		{
			_passPanel.mainPanel.SetActive(false);
			if(_rest == 0)
			{
				MenuControl.UnlockPart(_page);
			}
			GameEventManager.TriggerGameStart();
		}
		
	}

	public void Go_share()
	{
		EasySDK.CallShare("统统变僵尸！！僵尸们要将这个世界中的所有人类都变成他们的模样,快帮助小僵尸将人类都进行感染!!!");
	}

	public void Go_shop()
	{
		PanelMannger.GetPanelManager("shop_panel").Excute();
	}

	public void Go_feedback()
	{
		EasySDK.CallFeedBack();
	}

	public void GameStart()
	{

		// Resets everything from the previous attempt: result panels, pooled objects, shop number
		// display, star icons and steps. It also moves this object to y = 1 before building the
		// level for Level.
		_passPanel.Stop();
		_overPanel.Stop();
		Music_control.GetInstance.game_begin();
		LevelProduct.Instance.recycle_all();

		LevelProduct.Instance.NpcObject.Clear();
		LevelProduct.Instance.DownObject.Clear();
		ShopManager.GetInstance.HideNumber();
		_passPanel.childObjs[3].SetActive(false);
		_passPanel.childObjs[4].SetActive(false);
		_passPanel.childObjs[5].SetActive(false);
		GamingControl.able = true;
		_vtemp.y = 1;
		this.transform.position = _vtemp;
		_mainPanel.mainPanel.transform.rotation = _oriRotation;
		LevelProduct.Instance.product_level(Level);
		LevelProduct.Instance.step_clear();
		// At level 31 the level is still built, but the gameplay panel is not shown and the menu
		// is not hidden.
		if(Level == 31)
		{
			return ;
		}
		_gamePlay.mainPanel.SetActive(true);
		StartCoroutine(delay_start());
		_gameMenu.mainPanel.SetActive(false);
		_mainPanel.Excute();
	}


	public void StepAdd()
	{
		LevelProduct.Instance.step_add();
	}

	public void Go_unlock()
	{
		Debug.Log("in001");
		// Spends a key through the shop. Which unlock runs depends on whether the menu or a level
		// is on screen, and when a level is showing, Level % 6 is passed as the part.
		if(ShopManager.GetInstance.UnLockPart())
		{
			if(_gameMenu.mainPanel.activeSelf)
			{
				MenuControl.UnlockPart();
			}
			if(_gamePlay.mainPanel.activeSelf)
			{
				int _rest = Level % 6;
				MenuControl.UnlockPart(_rest);
			}
		}else
		{
			//show hint
			PanelMannger.GetPanelManager("shop_panel").Excute();
			// With too few keys, the shop panel opens with a hint instead.
			PanelMannger.GetPanelManager("shop_panel").mainPanel.GetComponent<ShopControl>().ShowHint("钥匙不足");
		}
	}

	public void UnlockThisLevel()
	{
		// On success it hides the game-over panel, marks progress with check_level, and moves on
		// exactly as after a normal pass.
		if(ShopManager.GetInstance.UnLockLevel())
		{
			PanelMannger.GetPanelManager("over_panel").mainPanel.SetActive(false);
			check_level();
			Go_pass();
		}else
		{
			//show hint
			PanelMannger.GetPanelManager("shop_panel").Excute();
			PanelMannger.GetPanelManager("shop_panel").mainPanel.GetComponent<ShopControl>().ShowHint("钥匙不足");
		}
	}

	public void ChoseCanel()
	{
		MenuControl.ChoseCanel();
	}

	[ContextMenu("test")]
	public void  GamePass()
	{
		// The three result buttons stay disabled until show_star has revealed its last star.
		_passPanel.childObjs[0].GetComponent<tk2dButton>().enabled = false;
		_passPanel.childObjs[1].GetComponent<tk2dButton>().enabled = false;
		_passPanel.childObjs[2].GetComponent<tk2dButton>().enabled = false;
		check_level();
		Music_control.GetInstance.SoundPlay("pass");
		_passPanel.Excute();
	}

	void pass_over()
	{
		StartCoroutine(show_star(LevelProduct.Instance.step_check()));
	}

	IEnumerator show_star(int i)
	{

		// Stores the best star count per level under "star" plus Level. The default of -1 means
		// even a first result of 0 is saved.
		if(i > PlayerPrefs.GetInt("star"+Level,-1))
		{
			PlayerPrefs.SetInt("star"+Level,i);
		}

		// Reveals up to three stars, 0.2 seconds apart, and re-enables the buttons right after the
		// last one. For i = 2, it shows child 3 and waits, then shows child 4 and enables the
		// buttons, and the third check fails.
		if((i-1) >=0)
		{
			_passPanel.childObjs[3].SetActive(true);
			i--;
			if(i == 0)
			{
				_passPanel.childObjs[0].GetComponent<tk2dButton>().enabled = true;
				_passPanel.childObjs[1].GetComponent<tk2dButton>().enabled = true;
				_passPanel.childObjs[2].GetComponent<tk2dButton>().enabled = true;
			}else
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
			
		if((i-1) >=0)
		{
			_passPanel.childObjs[4].SetActive(true);
			i--;
			if(i == 0)
			{
				_passPanel.childObjs[0].GetComponent<tk2dButton>().enabled = true;
				_passPanel.childObjs[1].GetComponent<tk2dButton>().enabled = true;
				_passPanel.childObjs[2].GetComponent<tk2dButton>().enabled = true;
			}else
			{
				yield return new WaitForSeconds(0.2f);
			}
		}

		if((i-1) >=0)
		{
			_passPanel.childObjs[5].SetActive(true);
			_passPanel.childObjs[0].GetComponent<tk2dButton>().enabled = true;
			_passPanel.childObjs[1].GetComponent<tk2dButton>().enabled = true;
			_passPanel.childObjs[2].GetComponent<tk2dButton>().enabled = true;
		}
	}

	void check_level()
	{
		// A stored value of 2 for this level becomes 1, and the next level is set to 2 only while
		// it is still 0, so a value it already holds is never lowered.
		if(PlayerPrefs.GetInt(Level+string.Empty,0) == 2)
		{
			PlayerPrefs.SetInt(Level+string.Empty,1);
			int _temp = Level + 1;
			if(PlayerPrefs.GetInt(_temp+string.Empty,0) == 0)
			{
				PlayerPrefs.SetInt(_temp+string.Empty,2);
			}
		}
	}

	public void  GameOver()
	{
		Music_control.GetInstance.SoundPlay("fail");
		_overPanel.Excute();
		// The key count is shown only if the over panel became active after Excute.
		if(PanelMannger.GetPanelManager("over_panel").mainPanel.activeSelf)
		{

			PanelMannger.GetPanelManager("over_panel").childObjs[3].GetComponent<tk2dTextMesh>().text = PlayerPrefs.GetInt("key",0)+string.Empty;
		}
	}


	public void GameWin()
	{
	}

	public void GameMenu()
	{
		if(_startPanel.mainPanel.transform.parent.gameObject.activeSelf)
		{
			_startPanel.mainPanel.transform.parent.gameObject.SetActive(false);
		}
		// The first visit shows the story instead of the menu and stores "first" = 1, so every
		// later visit goes straight to the level menu.
		if(PlayerPrefs.GetInt("first",0) == 0)
		{
			_storyPanel.mainPanel.SetActive(true);
			_storyPanel.childObjs[0].SetActive(true);
			_storyPanel.childObjs[0].transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(4);
			_storyPanel.childObjs[0].transform.GetChild(0).localPosition = new Vector3(-0.41f,0.3f,-0.1f);
			Music_control.GetInstance.SoundPlay("begin_1");
			_storyTouch = true;
			PlayerPrefs.SetInt("first",1);
		}else
		{
		Music_control.GetInstance.SoundPlay("level_chose");
		if(!_gameMenu.mainPanel.activeSelf)
		{
			_gameMenu.mainPanel.SetActive(true);
			_gameMenu.childObjs[0].SetActive(true);
			_gameMenu.childObjs[0].transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			// The menu's first child starts at 0.8 scale and bounces back to full size over one
			// second.
			iTween.ScaleTo(_gameMenu.childObjs[0],iTween.Hash("scale",new Vector3(1,1,1),"time",1f,"easetype","easeoutbounce"));
			PanelMannger.GetPanelManager("game_menu").mainPanel.GetComponent<MenuControl>().UpdateStars();
			ShopManager.GetInstance.ShowNumber();
		}
		if(_gamePlay.mainPanel.activeSelf)
		{
			_vtemp.y = 0;
			this.transform.position = _vtemp;
			LevelProduct.Instance.NpcObject.Clear();				
			LevelProduct.Instance.recycle_all();
			_mainPanel.mainPanel.transform.rotation = _oriRotation;
			if(_passPanel.mainPanel.activeSelf)
			{
				_passPanel.mainPanel.SetActive(false);
			}
			if(_overPanel.mainPanel.activeSelf)
			{
				_overPanel.mainPanel.SetActive(false);
			}
			_gamePlay.mainPanel.SetActive(false);
				
		}
	
		}
	}


}
