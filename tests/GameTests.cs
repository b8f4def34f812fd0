/*
 * Plays levels end to end through the helpers of the GameTest base. Each test loads a level,
 * drives it with taps, turns and button presses, and waits for animations. It then checks which
 * panels are shown, where each kind of block sits, the move and star texts, the sounds and the
 * saved PlayerPrefs. Many waits are there because panels and buttons ignore input for a while
 * after they appear, so shortening them changes what a tap does.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests : GameTest {
	/// <summary>
	/// The board transform: it has one child per level object, and its rotation follows each turn.
	/// </summary>
	static Transform Board { get { return PanelMannger.GetPanelManager("gaming_panel").mainPanel.transform; } }

	[Fact]
	public void Job07_LevelLoadsBlocksMovesStarsHelpAndGameMusic(){
		Level(1, false);
		LevelData data = Data(1);
		Assert.True(Shown("game_play") && !Shown("game_menu") && !On("KeyNumber"));
		Assert.Equal(Count(1, 5), Blocks("Npc").Count);
		Assert.Equal(Count(1, 4), Blocks("Zombiz").Count);
		Assert.Equal(Count(1, 1), Blocks("Square").Count);
		Assert.Equal(data.objs.Length, Board.childCount);
		Assert.Equal(data.star_1 + "", Text("steps"));
		// The star_2 label shows star_1 minus star_2; for example, star_1 8 and star_2 5 would
		// show "3".
		Assert.Equal(data.star_1 - data.star_2 + "", Text("star_2"));
		Assert.Equal("0", Text("star_1"));
		Assert.Equal(15, Sprite("hp"));
		Assert.Equal("game_music", Music.clip.name);
		Assert.True(Music.isPlaying);
		Assert.True(Shown("help_panel"));
		Assert.Equal(0, Sprite("help_page"));
		// A tap half a second after the help opens is ignored; only a tap after the longer wait
		// closes it.
		Player.Tap(300, 300);
		Wait(0.5f);
		Assert.True(Shown("help_panel"));
		Wait(1.5f);
		Player.Tap(300, 300);
		Wait(1.5f);
		Assert.False(Shown("help_panel"));
		// Closing the help costs no move.
		Assert.Equal(data.star_1 + "", Text("steps"));
		// Level 9's help opens on page sprite 3, and one tap closes it.
		Level(9, false);
		Wait(2.5f);
		Player.Tap(300, 300);
		Assert.True(Shown("help_panel"));
		Assert.Equal(3, Sprite("help_page"));
		Player.Tap(300, 300);
		Assert.False(Shown("help_panel"));
		// A cell of type 0 is empty: the block placed before it stays on its own cell.
		File.WriteAllText(LevelFile(0), "<LevelData><objs><basic_square><x>0.75</x><y>0.75</y><type>0</type></basic_square><basic_square><x>-0.75</x><y>-5.25</y><type>1</type></basic_square></objs><star_2>1</star_2><star_1>2</star_1></LevelData>");
		// Go_game is sent to the main camera, and the level file is deleted straight after it, so
		// the level must be read within that call.
		Ui_manager.Level = 0;
		Camera.main.SendMessage("Go_game");
		File.Delete(LevelFile(0));
		Wait(0.6f);
		// Only the type-1 entry yields a Square, on its own cell.
		Assert.Equal(Cells("-0.75,-5.25"), Blocks("Square"));
	}

	[Fact]
	public void Job08_TurningCountsAMoveAndBlocksFall(){
		// Level 3, left: the person, turned up to 0.75,2.25, falls onto the square at 0.75,-0.75.
		Level(3);
		Assert.Equal(Cells("2.25,-0.75"), Blocks("Npc"));
		Player.Tap(300, 300);
		Wait(0.1f);
		Player.Tap(800, 300);
		Wait(1.5f);
		// After one turn, the board's right axis points up, which is a quarter turn, checked to 3
		// decimals.
		Assert.Equal(0, (Board.rotation * Vector3.right - Vector3.up).magnitude, 3);
		Assert.Equal("4", Text("steps"));
		Assert.Equal(15, Sprite("hp"));
		Assert.Equal(Cells("0.75,0.75"), Blocks("Npc"));
		// The zombie now holds the cell the person started on.
		Assert.Equal(Cells("2.25,-0.75"), Blocks("Zombiz"));
		Turn(false);
		Assert.Equal(0, (Board.rotation * Vector3.right - Vector3.right).magnitude, 3);
		// Turning back also costs a move, and the rotation returns to none.
		Assert.Equal("3", Text("steps"));
	}

	[Fact]
	public void Job09_ZombieTurnsANeighbourAndTheLastOnePasses(){
		Level(8);
		// People plus zombies are counted once, before any move.
		int people = Blocks("Npc").Count, all = people + Blocks("Zombiz").Count;
		Assert.Equal(2, people);
		foreach (string tap in Taps(8, "win")) {
			Assert.False(Shown("pass_panel"));
			Moves(tap);
			// The total never changes: a zombie turns its neighbour instead of removing it.
			Assert.Equal(all, Blocks("Npc").Count + Blocks("Zombiz").Count);
			// The pass panel is up exactly when no person is left.
			Assert.Equal(Blocks("Npc").Count == 0, Shown("pass_panel"));
		}
		Assert.Empty(Blocks("Npc"));
	}

	[Fact]
	public void Job10_AKillerNextToAPersonOrZombieEndsTheGame(){
		Level(20);
		// Level 20's losing moves leave one zombie and no person; level 19's leave one person and
		// no zombie. Both end on the over panel.
		Moves(Taps(20, "lose"));
		Assert.True(Shown("over_panel"));
		Assert.Empty(Blocks("Npc"));
		Assert.Single(Blocks("Zombiz"));
		Level(19);
		Moves(Taps(19, "lose"));
		Assert.True(Shown("over_panel"));
		Assert.Empty(Blocks("Zombiz"));
		Assert.Single(Blocks("Npc"));
	}

	[Fact]
	public void Job11_FallingOffTheBoardEndsTheGame(){
		Level(1);
		Moves(Taps(1, "lose"));
		Assert.True(Shown("over_panel"));
		Assert.Empty(Blocks("Npc"));
		Assert.Empty(Blocks("Zombiz"));
		Assert.Equal("fail", Sound.clip.name);
		// A turn after game over leaves the steps text at 3.
		Turn(true);
		Assert.Equal("3", Text("steps"));
	}

	[Fact]
	public void Job12_ABombBreaksMubanKillsPeopleAndBlocksFall(){
		// Level 16: the bomb has a zombie above it and a person below it.
		Level(16);
		// Tapping the bomb cell plays the bomb sound at once; its effects are checked after 1.5 s.
		TapAt(new Vector3(0.75f, -0.75f, 0));
		Assert.Equal("bomb", Sound.clip.name);
		Wait(1.5f);
		Assert.Empty(Blocks("Bomb"));
		Assert.Empty(Blocks("Npc"));
		Assert.Empty(Blocks("Zombiz"));
		Assert.True(Shown("over_panel"));
		// Setting off the bomb does not use a move: steps still equal star_1.
		Assert.Equal(Data(16).star_1 + "", Text("steps"));
		// Level 17: after a turn the bomb breaks the muban under the zombie, which falls.
		Level(17);
		string[] win = Taps(17, "win");
		Moves(win[0]);
		// The muban count and the zombie's cells are taken before the bomb move, so the change can
		// be measured: exactly one muban goes, and the zombie moves.
		int muban = Blocks("Muban").Count;
		List<string> zombie = Blocks("Zombiz");
		Moves(win[1]);
		Assert.Equal(muban - 1, Blocks("Muban").Count);
		Assert.Empty(Blocks("Bomb"));
		Assert.NotEqual(zombie, Blocks("Zombiz"));
		Moves(win[2], win[3]);
		Assert.True(Shown("pass_panel"));
	}

	[Fact]
	public void Job13_OutOfMovesOffersFiveMoreForDiamondsOrGivingUp(){
		// Level 6 (6 moves): left, then right, brings it back; so does left, right after the first left.
		PlayerPrefs.SetInt("diamond", 1);
		Level(6);
		Moves("left", "right", "left", "right", "left");
		Assert.False(Shown("step_panel"));
		Moves("right");
		Assert.True(Shown("step_panel"));
		Assert.Equal("1", Text("cost"));
		Assert.Equal("1", Text("diamonds"));
		// A turn with 0 moves left changes nothing.
		Turn(true);
		Assert.Equal("0", Text("steps"));
		// StepAdd adds 5 moves and spends the diamond, so the next five moves empty the count
		// again.
		Tap("StepAdd");
		Assert.False(Shown("step_panel"));
		Assert.Equal("5", Text("steps"));
		Assert.Equal(0, Pref("diamond"));
		Moves("left", "right", "left", "right", "left");
		Assert.True(Shown("step_panel"));
		// With no diamonds, StepAdd opens the shop with its hint text; Hidepanel and Hide close
		// the shop and its follow-up panel before giving up.
		Tap("StepAdd");
		Assert.True(Shown("shop_panel"));
		Assert.Equal("宝石不足", Text("hint"));
		Tap("Hidepanel");
		Tap("Hide");
		Tap("Go_dead");
		Assert.False(Shown("step_panel"));
		Assert.True(Shown("over_panel"));
	}

	[Fact]
	public void Job14_PassGivesStarsOpensTheNextLevelAndOffersNextRestartMenu(){
		Level(1);
		Moves(Taps(1, "win"));
		Wait(1);
		Assert.True(Shown("pass_panel"));
		Assert.True(On("star1") && On("star2") && On("star3"));
		// Level 1 keeps 3 stars, and pref "2" = 2 marks level 2 as new.
		Assert.Equal(3, Pref("star1"));
		Assert.Equal(2, Pref("2"));
		// Go_pass loads the next level directly; Go_restart reloads the same one with the stars
		// hidden.
		Press("pass_panel", "Go_pass");
		Assert.False(Shown("pass_panel"));
		Assert.Equal(2, Ui_manager.Level);
		Assert.Equal(Count(2, 5), Blocks("Npc").Count);
		Moves(Taps(2, "win"));
		Wait(1);
		Press("pass_panel", "Go_restart");
		Assert.Equal(2, Ui_manager.Level);
		Assert.Equal(Count(2, 5), Blocks("Npc").Count);
		Assert.False(On("star1"));
		Moves(Taps(2, "win"));
		Wait(1);
		Press("pass_panel", "Go_menu", 1);
		Assert.True(Shown("game_menu"));
		Assert.False(Shown("game_play") || Shown("pass_panel"));
		// Level 6 ends part 1, and too few stars are held to open part 2 (15 are needed), so
		// Go_pass falls back to the menu and part2 stays 0.
		Level(6);
		Moves(Taps(6, "win"));
		Wait(1);
		Press("pass_panel", "Go_pass", 1);
		Assert.True(Shown("game_menu"));
		Assert.Equal(0, Pref("part2"));
	}

	[Fact]
	public void Job15_GameOverOffersRestartMenuOrSkippingForAKey(){
		Level(2);
		Moves(Taps(2, "lose"));
		// With 0 keys, skipping opens the shop with its hint text; payment PAYCODE_06 gives 2
		// keys.
		Assert.Equal("0", Text("keys"));
		Press("over_panel", "UnlockThisLevel");
		Assert.True(Shown("shop_panel"));
		Assert.Equal("钥匙不足", Text("hint"));
		Paid("PAYCODE_06");
		Assert.Equal("2", Text("keys"));
		Tap("Hidepanel");
		Tap("Hide");
		Press("over_panel", "Go_restart", 0.6f);
		Assert.False(Shown("over_panel"));
		Assert.Equal(Count(2, 5), Blocks("Npc").Count);
		Moves(Taps(2, "lose"));
		Press("over_panel", "UnlockThisLevel", 0.6f);
		// Skipping spends one key (2 to 1), marks level 2 passed (pref 1) and moves to level 3.
		Assert.Equal(1, Pref("key"));
		Assert.Equal(1, Pref("2"));
		Assert.Equal(3, Ui_manager.Level);
		Assert.False(Shown("over_panel"));
		Moves(Taps(3, "lose"));
		Press("over_panel", "Go_menu", 1);
		Assert.True(Shown("game_menu"));
		Assert.False(Shown("over_panel"));
	}

	[Fact]
	public void Job16_RestartAndMenuInGameEscapeToMenuOrQuit(){
		Level(3);
		List<string> people = Blocks("Npc");
		Turn(true);
		Press("game_play", "Go_restart");
		// Restart brings back both the full steps and the starting positions.
		Assert.Equal(Data(3).star_1 + "", Text("steps"));
		Assert.Equal(people, Blocks("Npc"));
		// The buttons wait 1.1 s after a start.
		Press("game_play", "Go_menu");
		Assert.True(Shown("game_play"));
		Wait(0.5f);
		Press("game_play", "Go_menu");
		Assert.True(Shown("game_menu"));
		Assert.False(Shown("game_play"));
		// Leaving to the menu clears the board's squares.
		Assert.Empty(Blocks("Square"));
		Tap("level3", 1.2f);
		// Held over several frames, escape goes to the menu once.
		Key(0.1f);
		Assert.True(Shown("game_menu"));
		Assert.False(Player.Quitted);
		Key(Player.Step);
		Assert.True(Player.Quitted);
	}

	/// <summary>
	/// Holds escape for the given time, then waits 0.2 s for its effect.
	/// </summary>
	static void Key(float seconds){ Player.Key("escape", seconds); Wait(0.2f); }

	[Fact]
	public void Job17_Level31AfterLevel30PlaysTheEndingThenTheMenu(){
		// Stars for levels 1–29 and parts 1–5 are preset, so that passing level 30 opens part 6.
		for (int i = 1; i < 30; i++) PlayerPrefs.SetInt("star" + i, 3);
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("part" + i, 1);
		Level(30);
		Moves(Taps(30, "win"));
		Wait(1);
		Press("pass_panel", "Go_pass", 1);
		Assert.Equal(31, Ui_manager.Level);
		Assert.Equal(1, Pref("part6"));
		Assert.False(Shown("game_play"));
		Assert.True(Shown("end_panel") && On("end_page1"));
		// The end title sprite is 13 on the first page and 12 by page 6; each page takes a tap
		// followed by a 1.1 s wait.
		Assert.Equal(13, Sprite("end_title"));
		for (int page = 2; page <= 6; page++) {
			Player.Tap(100, 100);
			Wait(1.1f);
			Assert.True(On("end_page" + page) && !On("end_page" + (page - 1)));
		}
		Assert.Equal(12, Sprite("end_title"));
		// The first tap on the last page leaves the panel up; a tap after a further second closes
		// it and shows the menu.
		Player.Tap(100, 100);
		Assert.True(Shown("end_panel"));
		Wait(1);
		Player.Tap(100, 100);
		Wait(1);
		Assert.False(Shown("end_panel"));
		Assert.True(Shown("game_menu"));
	}
}
