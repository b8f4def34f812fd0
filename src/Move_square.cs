/*
 * An iron cell with no round or fall behaviour of its own. On landing it plays the drop sound and
 * is removed through Del_squares, and on returning to the menu it is recycled.
 */
using Assets.Scripts;
using UnityEngine;

public class Move_square : base_square_move {
	// Use this for initialization
	void Start (){
		OriQua = this.transform.rotation;
		color=sprite.color;
	}
	public override void RoundBegin()
	{
		
	}
	public override void Downing()
	{
		
	}
	public override void DownOver()
	{
		Music_control.GetInstance.SoundPlay ("down_2");
		LevelProduct.Instance.Del_squares(this.transform);
	}
	
	
	public void GameStart() {
		
	}
	
	public void GamePass()
	{
		
	}
	
	public void GameOver() {
		
	}
	
	public void GameWin()
	{
		
	}
	
	public override void GameMenu() {
		LevelProduct.Instance.recycle_iron(this.transform);
	}
}
