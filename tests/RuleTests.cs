using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: stars, the step panel's cost, part unlocking, level states,
/// infection, bombs and falling.</summary>
public class RuleTests : GameTest {
	static void Stars(int shown){
		Wait(1);
		Assert.True(Shown("pass_panel"));
		for (int i = 1; i <= 3; i++) Assert.Equal(i <= shown, On("star" + i));
	}

	[Fact]
	public void StarsFollowTheMovesUsedAndTheBestIsKept(){
		// Level 6: three stars under 4 moves, two under 6, then one. Left, right leaves it as it was.
		PlayerPrefs.SetInt("diamond", 1);
		Level(6);
		Moves("left", "left", "right");
		Stars(3);
		Press("pass_panel", "Go_restart", 0.6f);
		Moves("left", "right", "left", "left", "right");
		Stars(2);
		Assert.Equal(3, Pref("star6"));
		Press("pass_panel", "Go_restart", 0.6f);
		Moves("left", "right", "left", "right", "left", "left");
		Tap("StepAdd");
		Moves("right");
		Stars(1);
		Assert.Equal(3, Pref("star6"));
	}

	[Fact]
	public void StepPanelCostRisesOneTwoFourAndStartsAgainOnRestart(){
		// Level 6 gives 6 moves; alternating left and right from the start never ends it.
		PlayerPrefs.SetInt("diamond", 3);
		Level(6);
		Moves("left", "right", "left", "right", "left", "right");
		Assert.Equal("1", Text("cost"));
		Tap("StepAdd");
		Moves("left", "right", "left", "right", "left");
		Assert.Equal("2", Text("cost"));
		Assert.Equal("2", Text("diamonds"));
		Tap("StepAdd");
		Moves("right", "left", "right", "left", "right");
		Assert.Equal("4", Text("cost"));
		Assert.Equal("0", Text("diamonds"));
		Tap("Go_dead");
		Press("over_panel", "Go_restart", 0.6f);
		Moves("left", "right", "left", "right", "left", "right");
		Assert.True(Shown("step_panel"));
		Assert.Equal("1", Text("cost"));
	}

	/// <summary>Opens the menu with the stars given three a level from level 1 (lastStars on the last one)
	/// and the parts before this one open, then taps this part.</summary>
	static void TapPart(int part, int stars, int lastStars){
		PlayerPrefs.DeleteAll();
		for (int i = 1; i < stars / 3; i++) PlayerPrefs.SetInt("star" + i, 3);
		PlayerPrefs.SetInt("star" + stars / 3, lastStars);
		for (int i = 1; i < part; i++) PlayerPrefs.SetInt("part" + i, 1);
		Menu();
		Part(part);
	}

	[Fact]
	public void PartsOpenWithFifteenStarsForEachPartBefore(){
		TapPart(2, 15, 2);
		Assert.True(Shown("lock_panel"));
		Assert.Equal(0, Pref("part2"));
		Assert.Equal("14", Text("stars"));
		TapPart(2, 15, 3);
		Assert.False(Shown("lock_panel"));
		Assert.Equal(1, Pref("part2"));
		Assert.Equal(2, Pref("7"));
		Assert.False(F("part2").GetComponent<PartControl>().Locked.activeSelf);
		TapPart(3, 30, 2);
		Assert.True(Shown("lock_panel"));
		Assert.Equal(0, Pref("part3"));
		TapPart(3, 30, 3);
		Assert.False(Shown("lock_panel"));
		Assert.Equal(1, Pref("part3"));
		Assert.Equal(2, Pref("13"));
		// At a part's end in game, next opens the following part when the stars suffice.
		PlayerPrefs.DeleteAll();
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("star" + i, 3);
		Level(6);
		Moves(Taps(6, "win"));
		Wait(1);
		Press("pass_panel", "Go_pass", 1);
		Assert.Equal(1, Pref("part2"));
		Assert.Equal(7, Ui_manager.Level);
		Assert.True(Shown("game_play"));
		Assert.False(Shown("game_menu"));
	}

	[Fact]
	public void APassMarksTheLevelPassedAndOnlyTheNextOneNew(){
		Level(1);
		Moves(Taps(1, "win"));
		Wait(1);
		Press("pass_panel", "Go_menu", 1);
		Assert.Equal(1, Pref("1"));
		Assert.Equal(2, Pref("2"));
		Assert.Equal(0, Pref("3"));
		Transform one = F("level1").transform;
		for (int i = 0; i < 3; i++) Assert.True(one.GetChild(i).gameObject.activeSelf);
		Assert.Equal(1f, one.GetComponent<tk2dSprite>().color.a);
		Assert.True(F("level2").GetComponent<tk2dButton>().enabled && On("level2") && F("level2").transform.GetChild(3).gameObject.activeSelf);
		Assert.False(F("level3").GetComponent<tk2dButton>().enabled);
		Tap("level1", 0.6f);
		if (Shown("help_panel")) Tap("R_Game");
		Moves(Taps(1, "win"));
		Wait(1);
		Assert.Equal(2, Pref("2"));
		Assert.Equal(0, Pref("3"));
	}

	[Fact]
	public void ATurnedPersonTurnsItsOwnNeighbours(){
		// Level 2, right: the people land in a column on the zombie; the top one is two cells from it.
		Level(2);
		Moves("right");
		Assert.Empty(Blocks("Npc"));
		Assert.Equal(Cells("-2.25,-0.75", "-2.25,0.75", "-2.25,2.25"), Blocks("Zombiz"));
		Assert.True(Shown("pass_panel"));
	}

	[Fact]
	public void ABombSetsOffTheBombBesideItAndTheBoardTurnsOn(){
		// Level 14: the bomb at (-0.75,0.75) sets off the one at (0.75,0.75); the next turn then wins.
		Level(14);
		Assert.Equal(Cells("-0.75,0.75", "0.75,0.75"), Blocks("Bomb"));
		Moves(Taps(14, "win")[0]);
		Assert.Empty(Blocks("Bomb"));
		Moves("right");
		Assert.True(Shown("pass_panel"));
	}

	[Fact]
	public void BlocksFallOntoSquaresAndOntoOtherLooseBlocks(){
		// Level 5: right drops the person three cells onto a square; left drops it onto a zombie.
		Level(5);
		Moves("right");
		Assert.Equal(Cells("0.75,-0.75"), Blocks("Npc"));
		Assert.Equal(Cells("-0.75,-2.25", "-2.25,-0.75"), Blocks("Zombiz"));
		Moves("left");
		Assert.Equal(Cells("0.75,-0.75", "0.75,-2.25", "2.25,-0.75"), Blocks("Zombiz"));
	}
}
