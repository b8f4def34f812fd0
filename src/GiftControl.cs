/*
 * Shows one of three gift offers and records its type so GetGift claims the matching gift from
 * ShopManager. Type 0 shows 1 key and 3 diamonds, type 1 shows 6 and 10, and type 2 shows 10 and
 * 20. GetSuccess swaps the button for a success label, and ShowGift brings the button back.
 */
using UnityEngine;

public class GiftControl : MonoBehaviour {
	public tk2dTextMesh Keys;
	public tk2dTextMesh Diamonds;
	public GameObject Button;
	public GameObject SuccessLabel;
	public tk2dSprite Title;

	int _type;

	public void GetGift(){
		switch(_type){
		case 0:
			ShopManager.GetInstance.GetGift(0);
			break;
		case 1:
			ShopManager.GetInstance.GetGift(1);
			break;
		case 2:
			ShopManager.GetInstance.GetGift(2);
			break;
		}
	}
	
	public void GetSuccess(){
		Button.SetActive(false);
		SuccessLabel.SetActive(true);
	}

	public void ShowGift(int i){
		if (!Button.activeSelf){
			Button.SetActive(true);
		}
		if (SuccessLabel.activeSelf){
			SuccessLabel.SetActive(false);
		}
		switch(i){
		case 0:
			Changetext(1,3);
			Title.SetSprite(2);
			_type = 0;
			break;
		case 1:
			Changetext(6,10);
			Title.SetSprite(1);
			_type = 1;
			break;
		case 2:
			Changetext(10,20);
			Title.SetSprite(28);
			_type = 2;
			break;
		}
	}

	void Changetext(int key,int diamond){
		Keys.text = "x" + key;
		Diamonds.text = "x" + diamond;
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

}
