using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as a player would: each test starts from empty PlayerPrefs.</summary>
public abstract class GameTest : IDisposable {
	readonly TextWriter _out = Console.Out;
	protected readonly StringWriter Log = new StringWriter();

	protected GameTest(){
		PlayerPrefs.DeleteAll();
		Console.SetOut(Log);
	}

	public void Dispose(){ Console.SetOut(_out); }

	protected static void Load(){ GameScene.Load(false); }
	protected static GameObject F(string name){ return Player.Find(name); }
	protected static bool On(string name){ return Player.Find(name) != null; }
	/// <summary>Whether the panel that PanelMannger looks after is shown.</summary>
	protected static bool Shown(string panel){
		Transform t = PanelMannger.GetPanelManager(panel).mainPanel.transform;
		return t.gameObject.activeSelf && (t.parent == null || t.parent.gameObject.activeSelf);
	}
	protected static string Text(string name){ return F(name).GetComponent<tk2dTextMesh>().text; }
	protected static int Sprite(string name){ return F(name).GetComponent<tk2dSprite>().spriteId; }
	protected static int Pref(string key){ return PlayerPrefs.GetInt(key, 0); }
	protected static AudioSource Music { get { return F("music").GetComponent<Music_control>().Music; } }
	protected static AudioSource Sound { get { return F("music").GetComponent<Music_control>().Sound; } }
	protected static void Wait(float seconds){ Player.Run(seconds); }
	protected static void Paid(string code){ F("shop_manager").SendMessage("PaySuccess", code); }

	/// <summary>Taps the named object (it must be shown) and lets the game run.</summary>
	protected static void Tap(string name, float wait = 0.4f){
		Assert.True(Player.Tap(name), name + " is not shown");
		Wait(wait);
	}

	/// <summary>The level menu, the story already seen.</summary>
	protected static void Menu(){
		PlayerPrefs.SetInt("first", 1);
		Load();
		Tap("Go_menu", 1.2f);
	}

	/// <summary>Swipes the menu one part to the left (forward) or right.</summary>
	protected static void Swipe(bool forward){
		if (forward) Player.Swipe(700, 360, 600, 360);
		else Player.Swipe(600, 360, 700, 360);
		Wait(0.6f);
	}

	/// <summary>From the menu: swipes to the part, taps it and closes the gift offered.</summary>
	protected static void Part(int part){
		for (int i = 1; i < part; i++) Swipe(true);
		Tap("part" + part, 1.4f);
		if (On("Hide")) Tap("Hide");
	}

	/// <summary>Starts a level from the menu (its part open, the level new unless already played) and
	/// closes its help page.</summary>
	protected static void Level(int level, bool closeHelp = true){
		PlayerPrefs.SetInt("part" + ((level - 1) / 6 + 1), 1);
		if (Pref(level + "") == 0) PlayerPrefs.SetInt(level + "", 2);
		Menu();
		Part((level - 1) / 6 + 1);
		Tap("level" + level, 0.6f);
		if (closeHelp && Shown("help_panel")) Tap("R_Game", 0.2f);
		Wait(0.6f);
	}

	/// <summary>Taps a button of a panel (buttons of the same name lie in other panels).</summary>
	protected static void Press(string panel, string button, float wait = 0.4f){
		Transform t = PanelMannger.GetPanelManager(panel).mainPanel.transform;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).name == button && t.GetChild(i).gameObject.activeSelf) { TapAt(t.GetChild(i).position); Wait(wait); return; }
		Assert.Fail(button + " is not in " + panel);
	}

	protected static void TapAt(Vector3 world){
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Player.Tap(p.x, p.y);
	}

	/// <summary>The world points of the board's shown blocks of that tag (Square, Muban, Iron, Zombiz, Npc,
	/// Bomb, Killer), as "x,y" rounded to cells.</summary>
	protected static List<string> Blocks(string tag){
		Transform board = PanelMannger.GetPanelManager("gaming_panel").mainPanel.transform;
		List<string> found = new List<string>();
		for (int i = 0; i < board.childCount; i++) {
			Transform t = board.GetChild(i);
			if (t.gameObject.activeSelf && t.tag == tag)
				found.Add(Math.Round(t.position.x, 2).ToString(CultureInfo.InvariantCulture) + "," + Math.Round(t.position.y, 2).ToString(CultureInfo.InvariantCulture));
		}
		found.Sort(StringComparer.Ordinal);
		return found;
	}

	/// <summary>Cells as Blocks lists them.</summary>
	protected static List<string> Cells(params string[] cells){
		List<string> list = new List<string>(cells);
		list.Sort(StringComparer.Ordinal);
		return list;
	}

	protected static string LevelFile(int level){ return Path.Combine(Application.dataPath, "Resources", "LevelXml", "level" + level + ".xml"); }

	/// <summary>A level as its file holds it.</summary>
	protected static LevelData Data(int level){
		using (Stream stream = File.OpenRead(LevelFile(level)))
			return (LevelData)new XmlSerializer(typeof(LevelData)).Deserialize(stream);
	}

	/// <summary>How many blocks of a type (1 square … 7 killer) a level's file places.</summary>
	protected static int Count(int level, int type){
		int n = 0;
		foreach (basic_square square in Data(level).objs)
			if (square.type == type) n++;
		return n;
	}

	/// <summary>The taps named in a level file's top comment, e.g. "win: left, bomb (-0.75,0.75), right".</summary>
	protected static string[] Taps(int level, string kind){
		string xml = File.ReadAllText(LevelFile(level));
		Match m = Regex.Match(xml, kind + @": (.*?)\s*(;|-->)");
		Assert.True(m.Success, "level" + level + " names no " + kind);
		return Regex.Split(Regex.Replace(m.Groups[1].Value, @"\s*\([a-z][^)]*\)", ""), @",\s+");
	}

	/// <summary>Plays taps as named in a level file: left, right, or bomb (x,y) at the bomb on that world point.</summary>
	protected static void Moves(params string[] taps){
		foreach (string tap in taps) {
			Match bomb = Regex.Match(tap, @"bomb \(([-\d.]+),([-\d.]+)\)");
			if (!bomb.Success) { Turn(tap == "left"); continue; }
			TapAt(new Vector3(float.Parse(bomb.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(bomb.Groups[2].Value, CultureInfo.InvariantCulture), 0));
			Wait(1.5f);
		}
	}

	/// <summary>Turns the board and lets the blocks fall.</summary>
	protected static void Turn(bool left){
		Player.Tap(left ? 300 : 800, 300);
		Wait(1.5f);
	}
}
