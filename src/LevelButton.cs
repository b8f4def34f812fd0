/*
 * A level-select button whose look comes from a PlayerPrefs value keyed by the level number. Value
 * 0 greys and disables it, 2 enables it and makes Update pulse its alpha, and 1 shows it normally
 * with its saved stars. Start and each GameMenu event re-read that value through check_level, and
 * Unlock moves it from 0 to 2.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	
	public int Level;
	
	public tk2dButton _button;
	
	public tk2dTextMesh _level;
	
	public tk2dSprite _sprite;

    private bool _able = false;

    Transform[] starTransforms;
	
	int _stars=0;
	
	Color _ctemp;
	
	bool _turnA=false;
	
	
	
	void Awake ()
	{


	}
	
	void OnEnable() {
		GameEventManager.GameMenu += new GameEventManager.GameEvent(GameMenu);
	}
	void OnDisable() {
		GameEventManager.GameMenu -= new GameEventManager.GameEvent(GameMenu);
	}
	
	
	// Use this for initialization
	void Start () {
		InteStar ();
		
		_ctemp=_sprite.color;
		
		// Level 1 is raised from 0 to 2 so it is playable on a fresh save.
		if(Level == 1 && PlayerPrefs.GetInt(1+string.Empty,0)==0)
		{
			PlayerPrefs.SetInt(1+string.Empty,2);
		}


        Debug.Log(PlayerPrefs.GetInt(Level + string.Empty, 0));
        check_level();
    }
	
	/// <summary>
	/// Sorts the first three children into star slots by name: "start1" goes to 0, "start2" to 1,
	/// and any other name to 2. All three start hidden.
	/// </summary>
	void InteStar(){
		starTransforms = new Transform[3];
		for (int i=0; i<3; i++) {
			if(transform.GetChild(i).name=="start1") {
				starTransforms[0]=transform.GetChild(i);
				starTransforms[0].gameObject.SetActive(false);
			}else if(transform.GetChild(i).name=="start2") {
				starTransforms[1]=transform.GetChild(i);
				starTransforms[1].gameObject.SetActive(false);
			}
			else{
				starTransforms[2]=transform.GetChild(i);
				starTransforms[2].gameObject.SetActive(false);
			}
		}
	}
	
	public int GetSstar()
	{
		return PlayerPrefs.GetInt("star"+Level,0);
	}
	
	void show_stars() {
		
		_stars = PlayerPrefs.GetInt("star"+Level, -1);

		if(_stars == -1)
			return;
	

		// The stored count is used as a 1-based index, so a count of 3 checks starTransforms[2].
		// If that star is already shown, the lower ones are too and nothing is redone.
		if(starTransforms[_stars-1].gameObject.activeSelf) {
			return;
		}
		
		for(int i = 0; i < _stars; i++)
		{
			starTransforms[i].gameObject.SetActive(true);
		}
		
	}
	
	void click()
	{
		Ui_manager.Level = Level;

        Music_control.GetInstance.SoundPlay("level_chose");
        GameObject.FindGameObjectWithTag("MainCamera").SendMessage("Go_game");
	}
	//解锁上层
	public void Unlock()
	{
		if(PlayerPrefs.GetInt(Level+string.Empty,0)==0)
		{
			PlayerPrefs.SetInt(Level+string.Empty,2);
			check_level();
		}
	}
	//检查该关等级
	void check_level()
	{
		switch (PlayerPrefs.GetInt(Level+string.Empty,0)) {
		case 0:
			_button.enabled=false;
            this._sprite.color = Color.grey;
			_level.gameObject.SetActive(false);
			break;
		case 1:
			if(!_button.enabled)
			{
				_level.gameObject.SetActive(true);
				_button.enabled=true;
				_sprite.color=_ctemp;
			}
			if(_able)
			{
				_ctemp.a=1;
				_sprite.color=_ctemp;
				_able=false;
			}
			show_stars();
			break;
		case 2:
			_level.gameObject.SetActive(true);
			_button.enabled=true;
			
			// _able stays true until a later check reads state 1, which restores full alpha and
			// stops the pulse.
			_able=true;
			
			break;
		}
	}
	
	void Update()
	{
		if(!_able)
		{
			return;
		}
		// Alpha steps down by 0.005 per frame to 0.5, then back up to 0.99, about 100 frames each
		// way, and _turnA holds the direction.
		if(_sprite.color.a>0.5f&&_turnA)
		{
			_ctemp.a = _sprite.color.a;
			_ctemp.a -= 0.005f;
			_sprite.color=_ctemp;
		}else {
			_turnA=false;
		}

        if (_sprite.color.a<0.99f&&!_turnA)
        {
            _ctemp.a = _sprite.color.a;
            _ctemp.a += 0.005f;
            _sprite.color = _ctemp;
        }else {
            _turnA = true;
        }
	}
	
	
	void GameMenu() {
		check_level ();
	
	}

}
