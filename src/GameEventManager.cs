using System.Collections.Generic;

/// <summary>
/// The game's events. A raise reaches each listener once, in the order they listen, as long as it still
/// listens when its turn comes: one that stops listening during the raise (a block recycled, a panel
/// hidden) is skipped, and one that starts listening during it (a panel shown) is reached too.
/// </summary>
public static class GameEventManager {
	public delegate void GameEvent();
	public static event GameEvent GameStart, GameOver, GamePass, GameWin, GameMenu, TrunRound, TrunDown, TrunOver, Bomb;

	public static void TriggerGameStart(){ Raise(() => GameStart); }
	public static void TriggerGameOver(){ Raise(() => GameOver); }
	public static void TriggerGamePass(){ Raise(() => GamePass); }
	public static void TriggerGameMenu(){ Raise(() => GameMenu); }
	public static void TriggeTrunRound(){ Raise(() => TrunRound); }
	public static void TriggeTrunDown(){ Raise(() => TrunDown); }
	public static void TriggeTrunOver(){ Raise(() => TrunOver); }

	static void Raise(System.Func<GameEvent> listeners){
		List<System.Delegate> reached = new List<System.Delegate>();
		while (listeners() != null) {
			System.Delegate next = null;
			foreach (System.Delegate listener in listeners().GetInvocationList()) {
				if (!reached.Contains(listener)) {
					next = listener;
					break;
				}
			}
			if (next == null)
				return;
			reached.Add(next);
			((GameEvent)next)();
		}
	}
}
