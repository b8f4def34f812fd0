/*
 * Load hands Player either the TestXML screen or Build, chosen by Main's first argument, and Main
 * then passes standard input on to Player. Build makes everything through small helpers: Obj
 * places an object relative to its parent, Sprite and Text put a visual a tenth of a unit in front
 * of it, Button wires a boxed sprite to a message, and Panel registers a PanelMannger on a
 * separate root object. Most panels start hidden, and depth decides which is hit first: board at z
 * 0, play and menu -1, currency bar -2, start screen -3, help, story and end -4, step, over, pass
 * and lock -5, shop -6, gift -7, camera -10.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts;

/// <summary>
/// The start: builds the game's scene in code, with every object, component and field that the scripts
/// look up, find, tag or index, and hands it to the player, which then reads commands from standard input.
/// Board blocks lie at z 0; menus and panels lie nearer the camera, so that their buttons are hit first.
/// </summary>
public static class GameScene {

	static void Main(string[] args){
		// Only an exact first argument of TestXML picks the test screen; no argument or any other
		// text builds the game.
		Load(args.Length > 0 && args[0] == "TestXML");
		Player.Run(System.Console.In);
	}

	/// <summary>
	/// Loads the game's scene, or the TestXML screen, and runs its first frames.
	/// </summary>
	public static void Load(bool testXml){
		if (testXml)
			Player.Load(() => new GameObject("TestXML").AddComponent<TestXML>());
		else
			Player.Load(Build);
		Player.Run(0.5f);
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, float z){
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// Set after parenting because the parent setter keeps the world position; assigning it
		// afterwards makes x, y, z local, so a button at (7, 7) under play, which sits at z -1,
		// lands at world (7, 7, -1.1).
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static tk2dSprite Sprite(string name, GameObject parent, float x, float y, int id){
		// The -0.1 puts each sprite, and each Text below, just nearer the camera than its parent,
		// so it is hit in front of the parent's own sprite and box.
		tk2dSprite sprite = Obj(name, parent, x, y, -0.1f).AddComponent<tk2dSprite>();
		sprite.spriteId = id;
		return sprite;
	}

	static tk2dTextMesh Text(string name, GameObject parent, float x, float y, string text){
		tk2dTextMesh mesh = Obj(name, parent, x, y, -0.1f).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	static GameObject Hidden(GameObject go){
		go.SetActive(false);
		return go;
	}

	static void Box(GameObject go, float width, float height){
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
	}

	/// <summary>
	/// A button named after its message, sending it to target when tapped.
	/// </summary>
	static GameObject Button(GameObject parent, float x, float y, GameObject target, string message){
		GameObject go = Sprite(message, parent, x, y, 0).gameObject;
		Box(go, 2, 1);
		tk2dButton button = go.AddComponent<tk2dButton>();
		button.targetObject = target;
		button.messageName = message;
		return go;
	}

	static GameObject Panel(string name, GameObject mainPanel, params GameObject[] childObjs){
		// The manager gets its own new root object instead of sitting on mainPanel, so it stays
		// active while the panel is hidden; the name passed here is the key it registers under.
		PanelMannger panel = new GameObject(name).AddComponent<PanelMannger>();
		panel.mainPanel = mainPanel;
		// childObjs keeps the argument order, and that order gives the indices scripts read, so
		// inserting or reordering arguments in the calls below shifts those indices.
		panel.childObjs.AddRange(childObjs);
		// Returns mainPanel, not the manager's object, so a component added to the result, such as
		// ShopControl or GiftControl, lands on the panel that is shown and hidden.
		return mainPanel;
	}

	static GameObject Block(string name, string tag, int layer, int sprite){
		// Templates start hidden, so raycasts and tag searches skip them; clones made from them
		// stay hidden until activated.
		GameObject go = Hidden(Obj(name, null, 0, 0, 0));
		go.tag = tag;
		go.layer = layer;
		go.AddComponent<tk2dSprite>().spriteId = sprite;
		Box(go, 1.5f, 1.5f);
		return go;
	}

	static void Effect(GameObject block, bool active){
		GameObject effect = Obj("effect", block, 0, 0, -0.1f);
		effect.AddComponent<tk2dSprite>();
		effect.AddComponent<tk2dSpriteAnimator>();
		effect.SetActive(active);
	}

	static void Build(){
		GameObject camera = Obj("Main Camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GamingControl>();
		Ui_manager ui = camera.AddComponent<Ui_manager>();

		Music_control music = Obj("music", null, 0, 0, 0).AddComponent<Music_control>();
		// Both sources sit on one object, where GetComponent<AudioSource> would return only the
		// first, so each is stored in its own field.
		music.Music = music.gameObject.AddComponent<AudioSource>();
		music.Sound = music.gameObject.AddComponent<AudioSource>();

		// The board and its pools.
		Panel("gaming_panel", Obj("board", null, 0, 0, 0));
		Obj("all_squares", null, 0, 0, 0).tag = "all_squares";
		GameObject catcher = Obj("catcher", null, 0, -30, 0);
		catcher.layer = 10;
		Box(catcher, 100, 1);
		LevelProduct product = Obj("level_product", null, 0, 0, 0).AddComponent<LevelProduct>();
		product.gameObject.AddComponent<LoadXml>();
		product.normal_square = Block("square", "Square", 10, 0).transform;
		product.killer_square = Block("killer", "Killer", 10, 0).transform;
		GameObject muban = Block("muban", "Muban", 10, 0);
		muban.AddComponent<Muban_square>();
		Effect(muban, false);
		product.muban_square = muban.transform;
		product.iron_square = Block("iron", "Iron", 0, 0).transform;
		product.iron_square.gameObject.AddComponent<Move_square>();
		GameObject zombie = Block("zombie", "Zombiz", 0, 1);
		zombie.AddComponent<tk2dSpriteAnimator>();
		zombie.AddComponent<Zom_square>();
		Effect(zombie, false);
		product.zombie_square = zombie.transform;
		GameObject npc = Block("person", "Npc", 0, 19);
		npc.AddComponent<tk2dSpriteAnimator>();
		npc.AddComponent<Npc_square>();
		Effect(npc, false);
		product.npc_square = npc.transform;
		GameObject bomb = Block("bomb", "Bomb", 0, 0);
		bomb.AddComponent<Bomb_square>();
		Effect(bomb, true);
		product.bomb_square = bomb.transform;

		// In game: moves, star limits, hp, and the top bar.
		GameObject play = Hidden(Obj("play", null, 0, 0, -1));
		// play's child indices: steps 0, star_2 1, star_1 2, game_background 3, hp 4.
		Panel("game_play", play, Text("steps", play, -9, 4, "0").gameObject, Text("star_2", play, -9, 3, "0").gameObject,
			Text("star_1", play, -9, 2, "0").gameObject, Sprite("game_background", play, 0, 1, 0).gameObject, Sprite("hp", play, -9, 5, 15).gameObject);
		Button(play, 7, 7, camera, "Go_restart").tag = "replay_button";
		Button(play, 10, 7, camera, "Go_menu").tag = "menu_button";

		GameObject step = Hidden(Obj("step", null, 0, 0, -5));
		Panel("step_panel", step, Text("cost", step, 0, 1, "1").gameObject, Obj("step_title", step, 0, 3, 0), Text("diamonds", step, 0, 0, "0").gameObject);
		Button(step, -2, -2, camera, "StepAdd");
		Button(step, 2, -2, camera, "Go_dead");

		GameObject over = Hidden(Obj("over", null, 0, 0, -5));
		Panel("over_panel", over, Obj("over_title", over, 0, 3, 0), Obj("over_picture", over, 0, 2, 0), Obj("over_key", over, -1, 0, 0), Text("keys", over, 0, 0, "0").gameObject);
		Button(over, -3, -2, camera, "Go_restart");
		Button(over, 0, -2, camera, "Go_menu");
		Button(over, 3, -2, camera, "UnlockThisLevel");

		GameObject pass = Hidden(Obj("pass", null, 0, 0, -5));
		// Here the buttons are children too: Go_menu 0, Go_restart 1, Go_pass 2, then star1 to
		// star3 at 3 to 5, all three stars starting hidden.
		Panel("pass_panel", pass, Button(pass, -3, -2, camera, "Go_menu"), Button(pass, 0, -2, camera, "Go_restart"), Button(pass, 3, -2, camera, "Go_pass"),
			Hidden(Sprite("star1", pass, -2, 1, 0).gameObject), Hidden(Sprite("star2", pass, 0, 1, 0).gameObject), Hidden(Sprite("star3", pass, 2, 1, 0).gameObject));

		GameObject help = Hidden(Obj("help", null, 0, 0, -4));
		Panel("help_panel", help, Obj("help_background", help, 0, 0, 0), Sprite("help_page", help, 0, 0, 0).gameObject);
		Button(help, 8, -5, camera, "R_Game");

		GameObject story = Hidden(Obj("story", null, 0, 0, -4));
		GameObject page = Obj("story_page1", story, 0, 0, 0);
		Sprite("story_picture", page, 0, 0, 4);
		// story_page1 (index 0) starts shown with its picture, story_page2 and story_page3 (1 and
		// 2) start hidden, and story_background is 3.
		Panel("story_panel", story, page, Hidden(Sprite("story_page2", story, 0, 0, 0).gameObject), Hidden(Sprite("story_page3", story, 0, 0, 0).gameObject),
			Sprite("story_background", story, 0, 0, 0).gameObject);

		GameObject end = Hidden(Obj("end", null, 0, 0, -4));
		// end indices: end_background 0, end_frame 1, end_title 2, then end_page1 to end_page6 at
		// 3 to 8, all hidden.
		List<GameObject> ends = new List<GameObject> { Sprite("end_background", end, 0, 0, 0).gameObject, Obj("end_frame", end, 0, 0, 0), Sprite("end_title", end, 0, 5, 13).gameObject };
		for (int i = 1; i <= 6; i++)
			ends.Add(Hidden(Sprite("end_page" + i, end, 0, 0, 0).gameObject));
		Panel("end_panel", end, ends.ToArray());

		// The level menu: a strip of parts, each with its level buttons. It comes before the panels that
		// open over it, so that it reads a tap before their buttons close them.
		GameObject menu = Hidden(Obj("menu", null, 0, 0, -1));
		GameObject strip = Obj("strip", menu, 0, 0, 0);
		Panel("game_menu", menu, strip, Sprite("menu_background", menu, 0, 0, 0).gameObject);
		MenuControl menuControl = menu.AddComponent<MenuControl>();
		menuControl.PartsList = new List<PartControl>();
		ui.MenuControl = menuControl;
		Button(menu, -10, 6, camera, "Go_Start");
		Button(menu, 10, 6, camera, "Go_shop");
		for (int p = 0; p < 6; p++) {
			GameObject part = Obj("part" + (p + 1), strip, 13 * p, 0, 0);
			part.tag = "part";
			Box(part, 10, 9);
			PartControl control = part.AddComponent<PartControl>();
			control.Locked = Sprite("locked", part, 0, 0, 0).gameObject;
			control.Picture = Sprite("picture", part, 0, 0, p).gameObject;
			control.Title = Sprite("title", part, 0, 3.5f, p);
			control.Star = Sprite("star", part, -1, -3.5f, 0).gameObject;
			control.StarsNumber = Text("stars", part, 1, -3.5f, "0");
			control.LeveLists = new List<GameObject>();
			// Parts 1 to 5 hold six levels each and part 6 only one, 31 levels in all.
			for (int i = 0; i < (p < 5 ? 6 : 1); i++) {
				// Numbers run across parts as 6p + i + 1: in the second part (p 1) the fifth
				// button (i 4) is level 11, at x 3 * (4 % 3) - 3 = 0, y -1.8; i 0 to 2 form the
				// top row at y 1.8.
				LevelButton level = Hidden(Obj("level" + (6 * p + i + 1), part, 3 * (i % 3) - 3, i < 3 ? 1.8f : -1.8f, -0.5f)).AddComponent<LevelButton>();
				level.Level = 6 * p + i + 1;
				level._sprite = level.gameObject.AddComponent<tk2dSprite>();
				Box(level.gameObject, 2, 1.5f);
				level._button = level.gameObject.AddComponent<tk2dButton>();
				// A level button messages its own object, which carries the LevelButton, whereas
				// the panel buttons message the camera.
				level._button.targetObject = level.gameObject;
				level._button.messageName = "click";
				for (int s = 1; s <= 3; s++)
					Sprite("start" + s, level.gameObject, 0.5f * s - 1, -0.5f, 0);
				level._level = Text("number", level.gameObject, 0, 0, level.Level + "");
				control.LeveLists.Add(level.gameObject);
			}
			menuControl.PartsList.Add(control);
		}

		// The shop, the gifts, and the currency bar.
		ShopManager shop = Obj("shop_manager", null, 0, 0, 0).AddComponent<ShopManager>();
		GameObject bar = Hidden(Obj("currency", null, 0, 6.3f, -2));
		// Each count is a child of its icon, so its x 1 is relative: the key count ends at world x
		// -2, the diamond count at 4.
		shop.KeyNumber = Text("KeyNumber", Sprite("key_icon", bar, -3, 0, 0).gameObject, 1, 0, "0");
		shop.DiamondNumber = Text("DiamondNumber", Sprite("diamond_icon", bar, 3, 0, 0).gameObject, 1, 0, "0");

		GameObject shopPanel = Hidden(Obj("shop", null, 0, 0, -6));
		ShopControl shopControl = Panel("shop_panel", shopPanel).AddComponent<ShopControl>();
		shopControl.Content01 = Hidden(Obj("keys_content", shopPanel, 0, 0, 0));
		shopControl.Content02 = Obj("diamonds_content", shopPanel, 0, 0, 0);
		for (int i = 1; i <= 3; i++) {
			// Buy buttons at x -4, 0 and 4 in each tab send BuyKey01 to BuyKey03 and BuyDiamo01 to
			// BuyDiamo03 to the shop manager's object; the diamonds tab starts shown, the keys tab
			// hidden.
			Button(shopControl.Content01, 4 * i - 8, 0, shop.gameObject, "BuyKey0" + i);
			Button(shopControl.Content02, 4 * i - 8, 0, shop.gameObject, "BuyDiamo0" + i);
		}
		// The tab buttons and the close button below target shopPanel, where ShopControl was
		// added; Button always starts on sprite id 0, so the tabs' ids are set afterwards.
		shopControl.Key = Button(shopPanel, -3, 4, shopPanel, "ChoseKey").GetComponent<tk2dSprite>();
		shopControl.Key.spriteId = 20;
		shopControl.Diamond = Button(shopPanel, 3, 4, shopPanel, "ChoseDiamond").GetComponent<tk2dSprite>();
		shopControl.Diamond.spriteId = 19;
		shopControl.Hint = Text("hint", shopPanel, 0, -3, "");
		// Hidden only after assignment, since Hidden returns the GameObject while Hint must hold
		// the text mesh.
		Hidden(shopControl.Hint.gameObject);
		Button(shopPanel, 9, 5, shopPanel, "Hidepanel");

		// At z -7 the gift panel is nearest of all, in front of the shop at -6, so its buttons
		// take a tap where the two overlap.
		GameObject giftPanel = Hidden(Obj("gift", null, 0, 0, -7));
		GiftControl gift = Panel("gift_panel", giftPanel).AddComponent<GiftControl>();
		gift.Title = Sprite("gift_title", giftPanel, 0, 4, 2);
		gift.Keys = Text("gift_keys", giftPanel, -2, 1, "x1");
		gift.Diamonds = Text("gift_diamonds", giftPanel, 2, 1, "x3");
		gift.Button = Button(giftPanel, 0, -2, giftPanel, "GetGift");
		gift.SuccessLabel = Hidden(Text("gift_success", giftPanel, 0, -2, "OK").gameObject);
		Button(giftPanel, 6, 4, giftPanel, "Hide");
		shop.GiftControl = gift;

		GameObject lockPanel = Hidden(Obj("lock", null, 0, 0, -5));
		Panel("lock_panel", lockPanel, Text("lock_keys", lockPanel, 0, 1, "0").gameObject);
		Button(lockPanel, -2, -2, camera, "Go_unlock");
		Button(lockPanel, 2, -2, camera, "ChoseCanel");

		// The start screen.
		GameObject startScreen = Obj("start_screen", null, 0, 0, -3);
		GameObject start = Hidden(Obj("start", startScreen, 0, 0, 0));
		Panel("start_panel", start, Obj("start_title", start, 0, 4, 0), Obj("start_picture", start, 0, 1, 0), Obj("start_frame", start, 0, 0, 0),
			Sprite("start_background", start, 0, 0, 0).gameObject);
		Button(start, 0, -2, camera, "Go_menu");
		Button(start, -6, -5, camera, "Go_shop");
		Button(start, -2, -5, camera, "Go_share");
		Button(start, 2, -5, camera, "Go_feedback");
		GameObject musicButton = Button(start, 6, -5, camera, "Go_Quite");
		musicButton.tag = "music_button";
		musicButton.GetComponent<tk2dSprite>().spriteId = 14;
		Text("tap_to_start", start, 0, -3.5f, "点击开始").gameObject.AddComponent<ColorFade>();
	}
}
