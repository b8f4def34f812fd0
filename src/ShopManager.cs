/*
 * Keeps the player's keys and diamonds. They are loaded from PlayerPrefs in Awake, saved on every
 * change, and mirrored on the counters and on whichever of the step, over and lock panels is open.
 * GetInstance returns the scene's ShopManager, creating a GameObject with one if none exists. Paid
 * items start with EasySDK.CallPurchases and a pay code, and the reward is granted only when
 * PaySuccess(string) receives that code. UnLockLevel, UnLockPart and AddStep spend only when the
 * balance covers the cost, and otherwise return false.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {

	static ShopManager _instance;
	public tk2dTextMesh KeyNumber;
	public tk2dTextMesh DiamondNumber;
	int _key, _diamond;
	public GiftControl GiftControl;

	public static ShopManager GetInstance {
		get {
			if(_instance == null)
			{
				_instance = (ShopManager)FindObjectOfType(typeof (ShopManager)) ?? new GameObject("ShopManager").AddComponent<ShopManager>();
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		_key=PlayerPrefs.GetInt("key", 0);
		_diamond=PlayerPrefs.GetInt ("diamond", 0);


	}
	
	void Start()
	{
		KeyNumber.text = _key.ToString ();
		DiamondNumber.text = _diamond.ToString ();
	}

	/// <summary>
	/// Case 0 is free: it grants 1 key and 3 diamonds and sets "gift" to 1. Cases 1 and 2 only
	/// start a purchase.
	/// </summary>
	public void GetGift(int i){//礼包
		switch(i){
		case 0: 
			GetGiftSuccess(1, 3);
			PlayerPrefs.SetInt("gift",1);
			GiftControl.GetSuccess();
			break;
		case 1: 
			EasySDK.CallPurchases("PAYCODE_01");
			break;
		case 2: 
			EasySDK.CallPurchases("PAYCODE_02");
			break;
		default:break;
		} 
	}

	public void  GetGiftSuccess(int key, int diamond){
		AddKey (key);
		AddDiamo (diamond);
	}

	void AddDiamo(int num){
		_diamond += num;
		DiamondNumber.text = _diamond.ToString ();
		PlayerPrefs.SetInt ("diamond", _diamond);
		if (PanelMannger.GetPanelManager ("step_panel").mainPanel.activeSelf) {
			PanelMannger.GetPanelManager("step_panel").childObjs[2].GetComponent<tk2dTextMesh>().text=_diamond+"";
		}


	}

	void UseDiamo(int num){
		
		_diamond -= num;
		DiamondNumber.text = _diamond.ToString ();
		PlayerPrefs.SetInt ("diamond", _diamond);
	}

	void AddKey(int num){
		
		_key += num;
		KeyNumber.text = _key.ToString ();
		PlayerPrefs.SetInt ("key", _key);
		
		if (PanelMannger.GetPanelManager ("over_panel").mainPanel.activeSelf) {
			PanelMannger.GetPanelManager("over_panel").childObjs[3].GetComponent<tk2dTextMesh>().text=_key+"";
		}

		if (PanelMannger.GetPanelManager ("lock_panel").mainPanel.activeSelf) {
			PanelMannger.GetPanelManager("lock_panel").childObjs[0].GetComponent<tk2dTextMesh>().text=_key+"";
		}
	}
	void UseKey(int num){
		
		_key -= num;
		KeyNumber.text = _key.ToString ();
		PlayerPrefs.SetInt ("key", _key);
	}
	/// <summary>
	/// Only closes the shop panel; rewards are granted by PaySuccess(string).
	/// </summary>
	public void PaySuccess(){
		PanelMannger.GetPanelManager ("shop_panel").mainPanel.SetActive (false);
	}

	public void BuyDiamo01(){
		EasySDK.CallPurchases ("PAYCODE_03");
	}
	public void BuyDiamo02(){
		EasySDK.CallPurchases ("PAYCODE_04");
	}
	public void BuyDiamo03(){
		EasySDK.CallPurchases ("PAYCODE_05");
	}
	public void BuyKey01(){
		EasySDK.CallPurchases ("PAYCODE_06");
	}
	public void BuyKey02(){
		EasySDK.CallPurchases ("PAYCODE_07");
	}
	public void BuyKey03(){
		EasySDK.CallPurchases ("PAYCODE_08");
	}

	public void PaySuccess(string paycode){
		 switch (paycode) {
		case "PAYCODE_01": 
			GetGiftSuccess(6, 10);
			// Setting "gift" to 3 stops PartControl.ShowGife from offering the gift panel again,
			// since it needs a value below 3.
			PlayerPrefs.SetInt("gift",3);
			GiftControl.GetSuccess();
			break;
		case "PAYCODE_02": 
			GetGiftSuccess(10,20);
			GiftControl.GetSuccess();
			break;
		case "PAYCODE_03": 
			AddDiamo(12);
			break;
		case "PAYCODE_04": 
			AddDiamo(30);
			break;
		case "PAYCODE_05": 
			AddDiamo(50);
			break;
		case "PAYCODE_06": 
			AddKey(2);
			break;
		case "PAYCODE_07": 
			AddKey(4);
			break;
		case "PAYCODE_08": 
			AddKey(6);
			break;
		default: break;
						
				}
	}
	/// <summary>
	/// Costs 1 key, while UnLockPart costs 5. For example, with 4 keys UnLockPart returns false and
	/// all 4 keys are kept.
	/// </summary>
	public bool UnLockLevel(){
		if (_key >= 1) {
			UseKey(1);
			return true;
				}else
						return false; 
	}	
	public bool UnLockPart(){
				if (_key >= 5) {
			UseKey(5);
						return true;
						} else
						return false;
				}
	
	public bool AddStep(int num){
				if (_diamond >= num) {
						UseDiamo (num);
						return true;
				} else
						return false;

		}
	/// <summary>
	/// Shows the counter display by activating KeyNumber's grandparent.
	/// </summary>
	public void ShowNumber(){
		if (!KeyNumber.transform.parent.parent.gameObject.activeSelf) {
			KeyNumber.transform.parent.parent.gameObject.SetActive (true);
				}
	}
	public void HideNumber(){
		if (KeyNumber.transform.parent.parent.gameObject.activeSelf) {
			KeyNumber.transform.parent.parent.gameObject.SetActive (false);
				}
	}
}
