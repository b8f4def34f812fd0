/*
 * A bomb cell that, when clicked while armed, raycasts in eight directions, sends "bombed" to each
 * nearby object tagged Npc, Zombiz, Muban or Bomb, then plays its blast and is recycled. Start
 * arms it, RoundBegin disarms it and DownOver re-arms it after landing, so it can only fire
 * between a landing and the next round start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;


public class Bomb_square : base_square_move {
	RaycastHit[] hits;
	List<GameObject> list=new List<GameObject>();
	bool can_bomb=false;
	public bool Able{
		set{can_bomb=value;}
	}
	public void Start()
	{
		OriQua = this.transform.rotation;
		OriQua.z = 0;
		color = sprite.color;
		can_bomb = true;
		this.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("bomb_01");

	}
	public override void RoundBegin()
	{
		can_bomb = false;
	}
	public override void Downing()
	{
		
	}
	public override void DownOver()
	{
		LevelProduct.Instance.Del_squares(this.transform);

		if (Ifanim)
		{
			Music_control.GetInstance.SoundPlay ("down_2");
			iTween.ShakePosition (gameObject, new Vector3 (0.1f, 0, 0), 0.1f);
		}
		can_bomb = true;
	}
	void OnMouseDown()
	{
		bombed ();
	}
	public void bombed()
	{
		if (can_bomb) {
            GamingControl.able = false;
			Music_control.GetInstance.SoundPlay("bomb");
			check_boming ();
			// Disarmed before neighbours are messaged, so a chained bomb whose rays hit this one
			// back cannot set it off a second time.
			can_bomb = false;
			int length = list.Count;
			for(int i=length-1;i>=0;i--){
				list[i].SendMessage("bombed");
			}
			// The target list is a reused field, and clearing it keeps the next blast from
			// re-hitting the old targets.
			list.Clear();
			StartCoroutine (Bomb());
		}
	}

	/// <summary>
	/// Slots are 0 right, 1 left, 2 up, 3 down, 4 left-down, 5 right-down, 6 left-up and 7
	/// right-up. A slot without a close enough hit keeps its default value, which the null
	/// transform test in check_boming skips.
	/// </summary>
	protected RaycastHit[] check_bomb(){
		RaycastHit[] hits=new RaycastHit[8];
		Ray ray = new Ray (this.transform.position, Vector3.right);
		Ray ray_right_up = new Ray (this.transform.position, new Vector3(1,1,0));
		Ray ray_left = new Ray (this.transform.position, Vector3.left);
		Ray ray_left_up = new Ray (this.transform.position, new Vector3(-1,1,0));
		Ray ray_up = new Ray (this.transform.position, Vector3.up);
		Ray ray_right_down=new Ray(this.transform.position,new Vector3(1,-1,0));
		Ray ray_down=new Ray(this.transform.position,Vector3.down);
		Ray ray_left_down=new Ray(this.transform.position,new Vector3(-1,-1,0));
		RaycastHit hit;

		if (Physics.Raycast (ray,out hit)){
			// Only the horizontal distance counts: a hit 0.5 units away is kept, and one 1.5 or
			// more away leaves the slot empty.
			if(Mathf.Abs((ray.origin-hit.point).x)<1.5f)
			{
				hits[0]=hit;
			}

		}
		RaycastHit hit_left;
		if (Physics.Raycast (ray_left,out hit_left)){
			if(Mathf.Abs((ray_left.origin-hit_left.point).x)<1.5f)
			{
				hits[1]=hit_left;
			}
		}
		RaycastHit hit_up;
		if(Physics.Raycast(ray_up,out hit_up))
		{
			if(Mathf.Abs((ray_up.origin-hit_up.point).y)<1.5f)
			{
				hits[2]=hit_up;
			}
		}
		RaycastHit hit_down;
		if(Physics.Raycast(ray_down,out hit_down))
		{
			if(Mathf.Abs((ray_down.origin-hit_down.point).y)<1.5f)
			{
				hits[3]=hit_down;
			}
		}

		RaycastHit hit_left_down;
		if(Physics.Raycast(ray_left_down,out hit_left_down))
		{
			// Diagonals test only the vertical offset, with a looser limit of 2. All rays share
			// one origin, so using ray_down.origin gives the same result. A hit 1.4 down and 1.4
			// across passes.
			if(Mathf.Abs((ray_down.origin-hit_left_down.point).y)<2f)
			{
				hits[4]=hit_left_down;
			}
		}

		RaycastHit hit_right_down;
		if(Physics.Raycast(ray_right_down,out hit_right_down))
		{
			if(Mathf.Abs((ray_down.origin-hit_right_down.point).y)<2f)
			{
				hits[5]=hit_right_down;
			}
		}

		RaycastHit hit_left_up;
		if(Physics.Raycast(ray_left_up,out hit_left_up))
		{
			if(Mathf.Abs((ray_down.origin-hit_left_up.point).y)<2f)
			{
				hits[6]=hit_left_up;
			}
		}

		RaycastHit hit_right_up;
		if(Physics.Raycast(ray_right_up,out hit_right_up))
		{
			if(Mathf.Abs((ray_down.origin-hit_right_up.point).y)<2f)
			{
				hits[7]=hit_right_up;
			}
		}

		return hits;
	}

	public void check_boming(){
		hits = check_bomb ();
		for(int i=0;i<hits.Length;i++){
			if(hits[i].transform!=null){
				if(hits[i].transform.tag=="Npc"||hits[i].transform.tag=="Zombiz"||hits[i].transform.tag=="Muban"||hits[i].transform.tag=="Bomb") {
					list.Add(hits[i].transform.gameObject);
				}
			}
		}

	}

	/// <summary>
	/// The idle clip is reset after the 0.4 s blast so the pooled instance comes back unexploded,
	/// and only then is the cell recycled and the turn-down event raised.
	/// </summary>
	IEnumerator Bomb(){
		this.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("bomb_02");
		yield return new WaitForSeconds(0.4f);
		this.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("bomb_01");
		LevelProduct.Instance.DownObject.Remove (this.transform);
		LevelProduct.Instance.recycle_bomb (this.transform);
		GameEventManager.TriggeTrunDown ();

	}
}
