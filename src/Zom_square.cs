/*
 * A zombie cell that looks at neighbouring cells through check_eating on spawn and after each
 * turn. A Killer neighbour kills it, and each Npc neighbour gets a "BecomeZom" message while the
 * mouth clip plays on the first child. It listens to the shared Bomb event only while it overlaps
 * a Bomb-tagged trigger, and its death path rises 1.5 units, recycles it and triggers game over.
 */
using UnityEngine;
using Assets.Scripts;

public class Zom_square : base_square_move {
	RaycastHit[] hits;

	tk2dSpriteAnimator _animMouse;
	// Use this for initialization
	public void Start () {
		// The cached child animator drives both the mouth clip and the blast clip, and
		// AniamtionOver2 hides the child after either one.
		_animMouse=transform.GetChild(0).GetComponent<tk2dSpriteAnimator>();
		_animMouse.AnimationCompleted=AniamtionOver2;
		OriQua = this.transform.rotation;
		OriQua.z = 0;
		color = sprite.color;
		check_npc ();
	}
	public override void RoundBegin()
	{
		BeginFadeTo(0.4f);
	}
	public override void Downing()
	{
		if (Ifanim)
		{
			sprite.SetSprite(4);
		}
	}
	public override void DownOver()
	{
		if (Ifanim)
		{
			Music_control.GetInstance.SoundPlay ("down_2");
			// The handler is added here and removed in AniamtionOver, so each landing removes the
			// cell once and handlers do not pile up across landings.
			Anim.AnimationCompleted+=AniamtionOver;
				Anim.Play("zom_down");

		}
		else
		{
			LevelProduct.Instance.Del_squares(this.transform);
		}
	}
	void AniamtionOver(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		LevelProduct.Instance.Del_squares(this.transform);
		Anim.AnimationCompleted-=AniamtionOver;
	}
	void AniamtionOver2(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		if (clip.name == "mouse") {
			_animMouse.gameObject.SetActive(false);
				}
		if (clip.name=="bomb_02") {
			_animMouse.gameObject.SetActive(false);
			player_dead();
		}
	}
	void player_dead(){
        GamingControl.able = false;
		color = sprite.color;
		color.a=0.7f;
		sprite.color = color;
	

		sprite.SetSprite(0);
		iTween.MoveTo (gameObject, iTween.Hash ("y", transform.position.y + 1.5f, "time", 0.4f, "easetype", "Linear", "oncomplete", "Dead", "oncompletetarget", gameObject));
	}
	void Dead(){
		color = sprite.color;
		color.a = 1.0f;
		sprite.color = color;

		// Switches from the dead sprite 0 to sprite 1 before the cell is recycled.
		sprite.SetSprite(1);
		LevelProduct.Instance.recycle_zom (this.transform);
        GameEventManager.TriggerGameOver();

	}

	//检查前面格子是否为npc，是则改变成zom
	public void check_npc(){
		hits=check_eating();
        if (GamingControl.ifwin) {
            return;
        }
		for (int i = 0; i < hits.Length; i++) {
			if(hits[i].transform!=null){
				// A Killer hit returns at once, so no Npc is converted in the same check.
				if(hits[i].transform.tag=="Killer")
                {
                    player_dead();
					return;
				}
				// Every Npc hit in the array is converted, not only the first.
				if(hits[i].transform!=null&&hits[i].transform.tag=="Npc"){
					_animMouse.gameObject.SetActive(true);
					_animMouse.Play("mouse");
					hits[i].transform.SendMessage("BecomeZom");
				}
			}
		}
	}
	public override void TrunOver()
	{
		check_npc();
	}
	void OnTriggerEnter(Collider collision)
	{	
		Debug.Log("touch");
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
	public void bombed() {
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("bomb_02");
		States=square_state.Dead;
		GameEventManager.Bomb-=new GameEventManager.GameEvent(bombed);
		
	}
	public override void GameMenu() {
		LevelProduct.Instance.recycle_zom (this.transform);
	}
}
