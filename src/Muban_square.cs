/*
 * A board cell that an adjacent bomb can destroy. It subscribes to the shared Bomb event only
 * while a Bomb-tagged collider overlaps its trigger, and bombed plays the blast clip on its first
 * child. When that clip ends the child is hidden and the cell is recycled.
 */
using UnityEngine;
using Assets.Scripts;

public class Muban_square : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Assignment replaces any earlier completion handler on the child animator.
		this.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().AnimationCompleted=AniamtionOver2;
	}

	void OnEnable() {
		GameEventManager.GamePass+=new GameEventManager.GameEvent(GamePass);
		GameEventManager.GameStart+=new GameEventManager.GameEvent (GameStart);
		GameEventManager.GameMenu+=new GameEventManager.GameEvent(GameMenu);
	}
	
	
	void OnDisable() {
		GameEventManager.GamePass-=new GameEventManager.GameEvent(GamePass);
		GameEventManager.GameStart-=new GameEventManager.GameEvent (GameStart);
		GameEventManager.GameMenu-=new GameEventManager.GameEvent(GameMenu);
		GameEventManager.Bomb-=new GameEventManager.GameEvent(bombed);
	}


	void AniamtionOver2(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		if (clip.name=="bomb_02") {
			transform.GetChild(0).gameObject.SetActive(false);
			LevelProduct.Instance.recycle_muban(this.transform);
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		if(collision.transform.tag=="Bomb")
		{
			GameEventManager.Bomb+=new GameEventManager.GameEvent(bombed);
		}
	}
	void OnTriggerExit(Collider collision)
	{
		if(collision.transform.tag=="Bomb")
		{
			GameEventManager.Bomb-=new GameEventManager.GameEvent(bombed);
		}
	}
	public void bombed(){
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("bomb_02");
		// Unsubscribing here stops a second Bomb event from replaying the blast on the same cell.
		GameEventManager.Bomb-=new GameEventManager.GameEvent(bombed);


	}

	public void GamePass(){

	}
	public void GameStart(){
		
	}
	public void GameMenu(){
		LevelProduct.Instance.recycle_muban(this.transform);
	}
}
