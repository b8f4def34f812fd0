/*
 * A player cell with three looks chosen by sprite id (19, 14, 10), each with a falling sprite, a
 * dead sprite and a landing clip. After landing it is removed through Del_squares, either right
 * away or when the landing clip ends. A bomb blast, or a Killer neighbour found after a turn,
 * sends it through player_dead, a 1.5-unit rise and dead, which recycles it and triggers game
 * over. Zombies convert it through BecomeZom.
 */
using Assets.Scripts;
using UnityEngine;


public class Npc_square : base_square_move {
	RaycastHit[] hits;
	// Use this for initialization
	public void Start () {
		OriQua = this.transform.rotation;
		OriQua.z = 0;
		color = sprite.color;

	}
	public override void RoundBegin()
	{
		BeginFadeTo(0.4f);
	}
	public override void Downing()
	{
		if (Ifanim)
		{
			// Ids 19, 14 and 10 map to the falling sprites that DownOver matches: 22 girl, 17 man
			// and 12 old.
			switch (sprite.spriteId)
			{
			case 19:
				sprite.SetSprite(22);
				break;
			case 14:
				sprite.SetSprite(17);
				break;
			case 10:
				sprite.SetSprite(12);
				break;
			}
			
		}
	}
	public override void DownOver()
	{
		if (Ifanim)
		{
			Music_control.GetInstance.SoundPlay ("down_2");
			Anim.AnimationCompleted=AniamtionOver;
			switch (sprite.spriteId)
			{
			case 22:
				Anim.Play("girl_down");

				break;
			case 17:
				Anim.Play("man_down");
				break;

			case 12:
				Anim.Play("old_down");
				break;
			}

		}
		else{
			LevelProduct.Instance.Del_squares(this.transform);
		}
	}
	void AniamtionOver(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		LevelProduct.Instance.Del_squares(this.transform);
	}

	void AniamtionOver2(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		if (clip.name=="bomb_02") {
			transform.GetChild(0).gameObject.SetActive(false);
			player_dead();
		}
	}
	/// <summary>
	/// Flags the player as dead and input as blocked, dims the sprite to 0.7 alpha and shows the
	/// dead sprite. The tween calls dead on this object when it ends.
	/// </summary>
	void player_dead(){
        GamingControl.ifalive = false;
        GamingControl.able = false;
		color = sprite.color;
		color.a=0.7f;
		sprite.color = color;
		switch (sprite.spriteId)
		{
		case 19:
			sprite.SetSprite(21);
			break;
		case 14:
			sprite.SetSprite(15);
			break;
		case 10:
			sprite.SetSprite(8);
			break;
		}



		iTween.MoveTo (gameObject, iTween.Hash ("y", transform.position.y + 1.5f, "time", 0.3f, "easetype", "Linear", "oncomplete", "dead", "oncompletetarget", gameObject));
	}
	void dead(){
		color = sprite.color;
		color.a = 1.0f;
		sprite.color = color;
		// Turns the dead sprite back into the normal one so the pooled instance is reused in its
		// usual look.
		switch (sprite.spriteId)
		{
		case 21:
			sprite.SetSprite(19);
			break;
		case 15:
			sprite.SetSprite(14);
			break;
		case 8:
			sprite.SetSprite(10);
			break;
		}
		LevelProduct.Instance.recycle_npc (this.transform);
        GameEventManager.TriggerGameOver();
		
	}
	
	void check_killer(){
		hits=check_eating();
        // Once the level is won, Killer neighbours are ignored.
        if (GamingControl.ifwin) {
            return;
        }
		for (int i = 0; i < hits.Length; i++) {
			if(hits[i].transform!=null){
				if(hits[i].transform.tag=="Killer")
                {
                    player_dead();
				}
			}		
		}
	}

	public void BecomeZom() {
        LevelProduct.Instance.Eat_Npc(this.transform);
	}
	public override void TrunOver()
	{
		check_killer();
	}
	public void bombed() {
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().AnimationCompleted=AniamtionOver2;
		transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("bomb_02");
		States=square_state.Dead;
		GameEventManager.Bomb-=new GameEventManager.GameEvent(bombed);

	}


	public override void GameMenu() {
		LevelProduct.Instance.recycle_npc (this.transform);
	}
}
