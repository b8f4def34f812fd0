/*
 * Turns the gaming panel 90 degrees per tap and runs the turn phases through GameEventManager
 * events. A tap starts an iTween rotation whose completion calls turnround, which raises TrunRound
 * and, 0.2 seconds later, TrunDown. TrunOver, raised when LevelProduct's tracked square list
 * empties, re-enables tapping and checks whether steps ran out. The static flags able, ifalive and
 * ifwin are shared with LevelProduct.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts;

public class GamingControl : MonoBehaviour {
	public enum gamemode{gaming,rotate,check,menu};
	public enum Help{IfHelp,NoHelp};
	int rotation;
	public static bool able;
	public static bool ifwin;
	public static gamemode game_mode;
	public static Help Helping;
	PanelMannger main_panel;
	public static bool ifalive;

	void OnEnable()
	{
		GameEventManager.GameWin += new GameEventManager.GameEvent(GameWin);
		GameEventManager.GameOver += new GameEventManager.GameEvent(GameOver);
		GameEventManager.GamePass += new GameEventManager.GameEvent(GamePass);
		GameEventManager.GameStart += new GameEventManager.GameEvent(GameStart);
		GameEventManager.TrunRound += new GameEventManager.GameEvent(TrunRound);
		GameEventManager.TrunDown += new GameEventManager.GameEvent(TrunDown);
		GameEventManager.TrunOver += new GameEventManager.GameEvent(TrunOver);
	}
	
	/// <summary>
	/// Removing a new delegate works because delegate equality compares target and method, so it
	/// matches the one added in OnEnable.
	/// </summary>
	void OnDisable()
	{
		GameEventManager.GameWin -= new GameEventManager.GameEvent(GameWin);
		GameEventManager.GameOver -= new GameEventManager.GameEvent(GameOver);
		GameEventManager.GamePass -= new GameEventManager.GameEvent(GamePass);
		GameEventManager.GameStart -= new GameEventManager.GameEvent(GameStart);
		GameEventManager.TrunRound -= new GameEventManager.GameEvent(TrunRound);
		GameEventManager.TrunDown -= new GameEventManager.GameEvent(TrunDown);
		GameEventManager.TrunOver -= new GameEventManager.GameEvent(TrunOver);
	}

	void Start () {
		rotation = 0;
		able = true;
		ifalive = false;
		ifwin = false;
		game_mode = gamemode.gaming;
		Helping = Help.NoHelp;
		main_panel = PanelMannger.GetPanelManager("gaming_panel");
	}
	
	// Update is called once per frame
	void Update () {
		Turnround();
	}

	/// <summary>
	/// Taps count only below world y 6, with no help shown and ifalive true, which GameStart and
	/// step_add set and GameOver and the step panel clear.
	/// </summary>
	private void Turnround(){
		if (Input.GetMouseButtonDown(0)){
			if (Camera.main.ScreenToWorldPoint (Input.mousePosition).y<6 && Helping == Help.NoHelp && ifalive) {
				if (Camera.main.ScreenToWorldPoint (Input.mousePosition).x < 0f || Input.GetKeyUp (KeyCode.A)) {
						// The first branch clears able, so one tap turns only once; a tap at
						// exactly x 0 turns neither way.
						if (able) {
							able = false;
							rotation += 90;
							
							iTween.RotateTo (main_panel.mainPanel, iTween.Hash ("z", rotation, "time", 0.35F, "easetype", "Linear", "oncomplete", "turnround", "oncompletetarget", gameObject));
							// The tween aims at the unwrapped angle and only the stored value
							// wraps, e.g. 270 plus 90 tweens to 360 and stores 0, keeping rotation
							// within plus or minus 360.
							if (rotation >= 360) {
								rotation -= 360;
							}
							LevelProduct.Instance.step_once ();
						}
				}
				if (Camera.main.ScreenToWorldPoint (Input.mousePosition).x > 0f || Input.GetKeyUp (KeyCode.S)) {
						if (able) {
							able = false;
							rotation -= 90;
							
							iTween.RotateTo (main_panel.mainPanel, iTween.Hash ("z", rotation, "time", 0.35F, "easetype", "Linear", "oncomplete", "turnround", "oncompletetarget", gameObject));
							if (rotation <= -360) {
								rotation += 360;
							}
							LevelProduct.Instance.step_once ();
						}
				}
			}
		}
	}

	/// <summary>
	/// Named in the iTween oncomplete string, so renaming it breaks the turn chain.
	/// StopAllCoroutines cancels any pending timecount or Step from the previous turn.
	/// </summary>
	private void turnround(){
		GameEventManager.TriggeTrunRound ();
		StopAllCoroutines ();
		StartCoroutine ("timecount");
	}
	IEnumerator timecount(){
		yield return new WaitForSeconds (0.2f);
		GameEventManager.TriggeTrunDown ();
	}
	public void TrunRound()
	{
		able = false;
		game_mode = gamemode.rotate;
	}
	public void TrunDown()
	{
		game_mode = gamemode.check;
	}
	public void TrunOver()
	{
		able = true;
		StartCoroutine(Step());
	}

	IEnumerator Step(){
		yield return new WaitForSeconds(0.05f);
		// The step check runs only if no new turn or level pass cleared able during the
		// 0.05-second wait.
		if (able) {
			LevelProduct.Instance.CheckSteps ();
		}
	}

	public void GameStart()
	{
		ifwin = false;
		ifalive = true;
		rotation = 0;
	}
	public void GamePass()
	{
		ifwin = true;
		able = false;
		rotation = 0;
	}
	public void GameOver()
	{
		able = false;
		rotation = 0;
		ifalive = false;
	}
	public void GameWin()
	{
		able = false;
		rotation = 0;
	}
}
