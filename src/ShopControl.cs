/*
 * Switches the shop between its two content panels and swaps the Key and Diamond tab sprites
 * between ids 19 and 20. It can also close the shop into the gift panel and flash a fading hint
 * text.
 */
using UnityEngine;
using System.Collections;

public class ShopControl : MonoBehaviour {

	public GameObject Content01,Content02;
	public tk2dSprite Key,Diamond;
	public tk2dTextMesh Hint;

	public void Start(){

	}
	public void ChoseDiamond(){
		Content02.SetActive (true);
		Content01.SetActive (false);

		Key.SetSprite (20);
		Diamond.SetSprite (19);
	}
	public void ChoseKey(){
		Content02.SetActive (false);
		Content01.SetActive (true);

		// The later pair of calls wins, so Key ends on 19 and Diamond on 20.
		Key.SetSprite (20);
		Diamond.SetSprite (19);
		Key.SetSprite (19);
		Diamond.SetSprite (20);
	}
	public void Hidepanel(){
		this.gameObject.SetActive (false);
	
		PanelMannger.GetPanelManager("gift_panel").Excute();
		PanelMannger.GetPanelManager("gift_panel").mainPanel.GetComponent<GiftControl>().ShowGift(2);
				
	}

	public void ShowHint(string text){
		Hint.gameObject.SetActive (true);
		Hint.text = text;
		StartCoroutine ("Fade");
	}

	IEnumerator Fade(){
		Color color = Hint.color;
		// Alpha falls by 0.02 per frame until it drops below 0, which takes about 50 frames; the
		// hint is then hidden and its alpha reset to 1.
		while (Hint.color.a>=0) {

			color.a-=0.02f;
			Hint.color=color;
			yield return null;

		}
		yield return null;
		Hint.gameObject.SetActive (false);
		color.a=1;
		Hint.color=color;


	}

}
