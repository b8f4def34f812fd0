/*
 * Drives the horizontal part menu. Dragging moves the first child of "game_menu", and on release
 * the strip snaps to one of five pages 13 units apart; a fast swipe moves one page further. A tap
 * on a "part" collider opens the current part, showing the lock panel when its stars fall short or
 * unlocking it when they suffice. A tap while a part is open closes it. _nowNum, the current page,
 * indexes PartsList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuControl : MonoBehaviour {
	Vector3 _tempV;
	Vector3 _downPosition;
	Vector3 _upPosition;
	Vector3 _prePosition;
	float _position;
	int _movestep;
	public List<PartControl> PartsList;
	GameObject _target;
	float timer=0;
	int _nowNum;

	void Start () {
		_position = 0;
		_target = PanelMannger.GetPanelManager ("game_menu").childObjs [0];
	}
	void Update(){
		if (Input.GetMouseButtonDown(0)) {
			_prePosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
			timer=0;
			_downPosition=Input.mousePosition;
		}
		
		if (Input.GetMouseButton(0)) {
			timer+=Time.deltaTime;
			if(PartsList[_nowNum].IfChosen)return;
			float value = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - _prePosition.x;
			_prePosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);

			_tempV =_target.transform.position;
			_tempV.x = _tempV.x + value;
			_target.transform.position = _tempV;

			_tempV =_target.transform.localPosition;
			// Pages sit at local x 0 down to -52, and the clamp allows half a page past either
			// end.
			if(_tempV.x>6.5f)_tempV.x=6.5f;
			if(_tempV.x<-58.5f)_tempV.x=-58.5f;
			_target.transform.localPosition=_tempV;

		}
		if (Input.GetMouseButtonUp(0)) {

			// This is pixels moved left per second of holding, and exactly 0 marks a tap. For
			// example, 200 px left in 0.2 s gives 1000, which is above 800, so the strip moves one
			// page forward.
			float speed = (_downPosition.x-Input.mousePosition.x)/timer;



			if(!PartsList[_nowNum].IfChosen){
				if (speed==0) {
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;
					Physics.Raycast(ray,out hit);
					if(hit.collider!=null){
						if(hit.collider.tag!="part"){
							return;
						}
						if(PartsList[_nowNum].IfLocked){
							if(!CheckStars(_nowNum)){
								PanelMannger.GetPanelManager("lock_panel").childObjs[0].GetComponent<tk2dTextMesh>().text=PlayerPrefs.GetInt("key")+""; 
								PanelMannger.GetPanelManager("lock_panel").Excute();
							}
							else{
								UnlockPart();
							}
						}
						// This line is reached whether the part is locked or not, so the part
						// opens even while the lock panel is shown.
						PartsList[_nowNum].ShowLevel();
						return;
					}
				}
			}else{
				if (speed==0) {
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;
					Physics.Raycast(ray,out hit);
					if(hit.collider!=null&&hit.collider.tag=="part"){
						Debug.Log("in0000");
						ChoseCanel();
					}
				}
				return;
			}
			
			// Picks the page whose centre lies within 6.5 of the origin, then clamps the result to
			// 0..4. For example, local x -20 gives page 2, because -20 + 26 = 6.
			for(int i=0; i<5; i++){
				float localPosition = _target.transform.localPosition.x+13*i;
				if(localPosition<6.5&&localPosition>-6.5f){
					_movestep=i;
					if(speed>800)_movestep++;
					if(speed<(-800))_movestep--;
					if(_movestep>4)_movestep=4;
					if(_movestep<0)_movestep=0;
				}
			}
			_nowNum = _movestep;
			_position = 0-13*_movestep;

			iTween.MoveTo (_target, iTween.Hash ("X", _position, "time", 0.5f));


		}
		
	}
	
	
	/// <summary>
	/// Each part displays the running total of its own stars plus those of all earlier parts.
	/// </summary>
	public void UpdateStars(){
		int allstars = 0;
		foreach (var item in PartsList) {
			allstars+=item.GetPartStar();
			item.UpdateStars(allstars);
		}
		
	}
	/// <summary>
	/// An unlocked part always passes. A locked part num needs the combined stars of parts 0..num
	/// to reach 15*num, for example 30 for part 2.
	/// </summary>
	public bool CheckStars(int num){
		int star = 0;
		if(!PartsList[num].IfLocked){Debug.Log("shifou false"); return true;}
		for(int i=0;i<=num;i++)
			star+=PartsList[i].GetPartStar();
		
		if(star<(15*num))return false;
		return true;

		
	}

	public void ChoseCanel(){
		if(PanelMannger.GetPanelManager ("lock_panel").mainPanel)
			PanelMannger.GetPanelManager ("lock_panel").mainPanel.SetActive(false);
		if(this.gameObject.activeSelf)
			PartsList[_nowNum].HideLevel();
	}

	public void UnlockPart(int num){
		PanelMannger.GetPanelManager ("lock_panel").mainPanel.SetActive (false);
		PartsList [num].UnLockPart ();
	}
	public void UnlockPart(){
		PanelMannger.GetPanelManager ("lock_panel").mainPanel.SetActive (false);
		PartsList [_nowNum].UnLockPart ();
	}
}
