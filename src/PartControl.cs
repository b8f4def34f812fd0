/*
 * Controls one part in the menu. Its lock state comes from PlayerPrefs under the GameObject's
 * name: 0 or a missing value means locked, and "part1" is always stored as unlocked. ShowLevel and
 * HideLevel start coroutines that enlarge and fade the part and then reveal its level buttons, or
 * do the reverse. _able refuses a new animation until the running one ends, and IfChosen records
 * whether the part is open or closed. The GameStart event resets the part to closed without
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PartControl : MonoBehaviour {

	public List<GameObject> LeveLists;
	public GameObject Locked, Picture;
	public tk2dSprite Title;
	Vector3 _tempV;
	public bool IfChosen, IfLocked;
	Color color;
	public GameObject Star;
	public tk2dTextMesh StarsNumber;

	bool _able=true;

	public void Awake(){
		if(gameObject.name=="part1")
			PlayerPrefs.SetInt(gameObject.name, 1);

		if(PlayerPrefs.GetInt(gameObject.name,0)==0)IfLocked=true;
		else IfLocked=false;


	}
	public void Start(){
		if(!IfLocked)
		if(Locked!=null)
		Locked.SetActive(false);
	}
	void OnEnable()
	{
		GameEventManager.GameStart += GameStart;
		
	}
	
	void OnDisable()
	{
		GameEventManager.GameStart -= GameStart;
	}

	public void ShowLevel(){
						if (IfChosen)
								return;
						if (!_able)
								return;
						_able = false;
						IfChosen = true;

						StartCoroutine (BeChosed ());



				}

	public void HideLevel(){
		if(!IfChosen)return;
		if(!_able)return;
		_able=false;
		IfChosen = false;
		StartCoroutine (DiSChosed ());
	}
	

	/// <summary>
	/// Scale grows by 1 per second until x reaches 1.2, which takes about 0.2 s from scale 1;
	/// meanwhile alpha drops 0.01 per frame.
	/// </summary>
	IEnumerator BeChosed(){
	     
		_tempV = transform.localScale;
						tk2dSprite sprit = Picture.GetComponent<tk2dSprite> ();
		color = sprit.color;
		Star.SetActive(false);
						while (transform.localScale.x < 1.2f) {
			
								_tempV.x += Time.deltaTime;
								_tempV.y += Time.deltaTime;
								transform.localScale = _tempV;
			 
								color.a -= 0.01f;
			
								sprit.color = color;
								Title.color=color;

								yield return null;
						}

						Picture.SetActive (false);
						Title.gameObject.SetActive (false);
				
		// Offers the gift panel using the stored "gift" value; ShowGife shows it only for an
		// unlocked part and only for a value below 3.
		ShowGife(PlayerPrefs.GetInt("gift",0));
		
						// Level buttons appear 0.15 s apart, and _able is restored only after the
						// last one.
						foreach (GameObject level in LeveLists) {
								level.SetActive (true);

				iTween.ShakeScale(level, iTween.Hash("x",0.1f, "y",0.1f,"time",0.1f));
								yield return new WaitForSeconds (0.15f);
						}
		_able=true;
	}
		/// <summary>
		/// Hides the levels 0.07 s apart, then restores the picture, starting from the alpha
		/// BeChosed left, and shrinks it until scale x is at most 1.
		/// </summary>
		IEnumerator DiSChosed(){
	foreach (GameObject level in LeveLists) {
		iTween.ShakeScale(level, iTween.Hash("x",0f, "y",0f,"time",0.5f));
		yield return new WaitForSeconds (0.07f);
		level.SetActive(false);
	}
		
		yield return null;
		
		_tempV = transform.localScale;
		tk2dSprite sprit = Picture.GetComponent<tk2dSprite> ();
		

		color = sprit.color;

		Picture.SetActive (true);
		Title.gameObject.SetActive (true);
		Star.SetActive (true);


		while (transform.localScale.x > 1f) {
			
			_tempV.x -= Time.deltaTime;
			_tempV.y -= Time.deltaTime;
			
			transform.localScale = _tempV;
			
			color.a += 0.03f;
			
			sprit.color = color;
			Title.color=color;
			yield return null;
		}

		_able=true;
		
		
	}
	void ShowGife(int num){
		if (!IfLocked&&num<3) {
		//show
			PanelMannger.GetPanelManager("gift_panel").Excute();
			PanelMannger.GetPanelManager("gift_panel").mainPanel.GetComponent<GiftControl>().ShowGift(num);
		}
	}
	public void GameStart(){
		Revert ();
	}

	/// <summary>
	/// IfChosen and _able are always reset. The visual reset happens only while Picture is hidden,
	/// returning scale, alpha, levels and picture to the closed look at once.
	/// </summary>
	void Revert(){
		IfChosen = false;
		_able = true;
		if (!Picture.active) {
			transform.localScale=new Vector3(1,1,1);
			foreach (GameObject level in LeveLists) {
				level.SetActive (false);
			}
			color = Title.color;
			color.a = 1f;
			Picture.GetComponent<tk2dSprite> ().color = color;
			Title.color = color;
			
			
			Picture.SetActive (true);

			Star.SetActive(true);
			Title.gameObject.SetActive (true);
		}
	}
	public void UpdateStars(int stars){
		StarsNumber.text=stars+"";
	}
	public int GetPartStar(){
		int num = 0;
		foreach (var item in LeveLists) {
			num+=item.GetComponent<LevelButton>().GetSstar();
		}
		return num;
	}
	/// <summary>
	/// Unlocks the first level, stores the unlock under the object's name, then shows the gift
	/// panel with value 2.
	/// </summary>
	public void UnLockPart(){
		LeveLists [0].GetComponent<LevelButton> ().Unlock ();
		if(Locked!=null)
		Locked.SetActive (false);
		PlayerPrefs.SetInt (gameObject.name, 1);
		IfLocked = false;
		ShowGife(2);
	}

}
