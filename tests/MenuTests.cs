/*
 * Covers the start screen, story, part menu, level buttons, shop, gifts, sound toggle, share and
 * feedback, and the test-data screen, all through the GameTest helpers. Each test starts from Load
 * or Menu, taps named objects with optional waits, and checks panels, sprite indices, texts and
 * PlayerPrefs. Purchases are settled with Paid; an unsettled request only leaves an "unpaid" line
 * in Log, so prefs stay unchanged until Paid runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void Job01_StartShowsStartScreenAndMenuMusic(){
		Load();
		Assert.True(Shown("start_panel") && On("Go_menu") && On("Go_shop") && On("Go_Quite"));
		Assert.False(Shown("game_menu") || Shown("story_panel") || Shown("game_play"));
		Assert.Equal("menu_music", Music.clip.name);
		Assert.True(Music.isPlaying && Music.loop);
		// The tap-to-start text's alpha must change within 0.2 s; it animates rather than staying
		// fixed.
		float alpha = F("tap_to_start").GetComponent<tk2dTextMesh>().color.a;
		Wait(0.2f);
		Assert.NotEqual(alpha, F("tap_to_start").GetComponent<tk2dTextMesh>().color.a);
	}

	[Fact]
	public void Job02_StartTappedShowsStoryThenMenuWithCurrency(){
		Load();
		Tap("Go_menu", 1.1f);
		Assert.False(Shown("start_panel"));
		// The story starts on picture sprite 4, with the begin_1 sound.
		Assert.Equal(4, Sprite("story_picture"));
		Assert.Equal("begin_1", Sound.clip.name);
		// Each page takes a tap, and ignores taps for a second after it.
		Player.Tap(500, 300);
		// Two quick taps advance only one picture (4 to 3), and a tap 0.5 s later is ignored.
		Player.Tap(500, 300);
		Wait(0.5f);
		Assert.Equal(3, Sprite("story_picture"));
		Player.Tap(500, 300);
		Assert.Equal(3, Sprite("story_picture"));
		Wait(0.6f);
		Player.Tap(500, 300);
		Wait(1.1f);
		Assert.True(On("story_page2") && !On("story_picture"));
		Player.Tap(500, 300);
		Wait(1.1f);
		Assert.True(On("story_page3") && !On("story_page2"));
		Assert.False(Shown("game_menu"));
		Player.Tap(500, 300);
		Wait(1.1f);
		Assert.False(Shown("story_panel"));
		Assert.True(Shown("game_menu") && On("part1") && On("currency"));
		// Finishing the story saves first = 1, so the next Load goes straight to the menu with the
		// key count shown.
		Assert.Equal(1, Pref("first"));
		Load();
		Tap("Go_menu", 1.1f);
		Assert.False(Shown("story_panel"));
		Assert.True(Shown("game_menu") && On("KeyNumber"));
	}

	[Fact]
	public void Job03_MenuSwipesBetweenTheFiveParts(){
		Menu();
		Transform strip = F("strip").transform;
		// Each swipe moves the strip 13 units. Its position stays between 0 and -52, five part
		// positions, so extra swipes past either end do nothing.
		Swipe(true);
		Assert.Equal(-13, strip.localPosition.x, 2);
		Swipe(true);
		Assert.Equal(-26, strip.localPosition.x, 2);
		Swipe(false);
		Assert.Equal(-13, strip.localPosition.x, 2);
		for (int i = 0; i < 5; i++) Swipe(true);
		Assert.Equal(-52, strip.localPosition.x, 2);
		for (int i = 0; i < 6; i++) Swipe(false);
		Assert.Equal(0, strip.localPosition.x, 2);
		// Go_Start returns to the start panel and plays title_down.
		Tap("Go_Start");
		Assert.True(Shown("start_panel"));
		Assert.False(Shown("game_menu"));
		Assert.Equal("title_down", Sound.clip.name);
	}

	[Fact]
	public void Job04_ChoosingAPartShowsItsLevelsAndOffersTheFreeGift(){
		Menu();
		Assert.False(On("level1"));
		// Tapping part1 unfolds levels 1–6 and offers the free gift of 1 key and 3 diamonds.
		Tap("part1", 1.4f);
		for (int i = 1; i <= 6; i++) Assert.True(On("level" + i));
		Assert.True(Shown("gift_panel"));
		Assert.Equal("x1", Text("gift_keys"));
		Assert.Equal("x3", Text("gift_diamonds"));
		Tap("Hide");
		Assert.False(Shown("gift_panel"));
		GameObject picture = F("part1").GetComponent<PartControl>().Picture;
		Assert.False(picture.activeSelf);
		// A second tap folds the levels away and shows the part's picture again.
		Tap("part1", 1.2f);
		Assert.False(On("level1") || On("level6"));
		Assert.True(picture.activeSelf);
	}

	[Fact]
	public void Job05_LockedPartNeedsStarsOrFiveKeys(){
		Menu();
		Swipe(true);
		Tap("part2", 1.4f);
		Assert.True(Shown("lock_panel"));
		Assert.True(F("part2").GetComponent<PartControl>().Locked.activeSelf);
		// ChoseCanel closes the lock panel without opening the part.
		Tap("ChoseCanel", 1);
		Assert.False(Shown("lock_panel") || On("level7"));
		Tap("part2", 1.4f);
		Assert.Equal("0", Text("lock_keys"));
		Tap("Go_unlock");
		Assert.True(Shown("shop_panel") && On("hint"));
		Assert.Equal("钥匙不足", Text("hint"));
		Assert.Equal(0, Pref("part2"));
		// PAYCODE_08 gives 6 keys. Unlocking spends 5 (6 to 1), opens part 2, marks level 7 new,
		// hides the lock and offers the 10-key gift.
		Paid("PAYCODE_08");
		Assert.Equal("6", Text("lock_keys"));
		Tap("Hidepanel");
		Tap("Hide");
		Tap("Go_unlock");
		Assert.False(Shown("lock_panel"));
		Assert.Equal(1, Pref("part2"));
		Assert.Equal(1, Pref("key"));
		Assert.Equal("1", Text("KeyNumber"));
		Assert.Equal(2, Pref("7"));
		Assert.False(F("part2").GetComponent<PartControl>().Locked.activeSelf);
		Assert.True(Shown("gift_panel"));
		Assert.Equal("x10", Text("gift_keys"));
	}

	[Fact]
	public void Job06_LevelButtonsShowLockedNewAndPassed(){
		// Prefs here make level 1 passed with 2 stars and level 2 new; level 3 has no pref.
		PlayerPrefs.SetInt("1", 1);
		PlayerPrefs.SetInt("star1", 2);
		PlayerPrefs.SetInt("2", 2);
		Menu();
		Part(1);
		Transform one = F("level1").transform, two = F("level2").transform, three = F("level3").transform;
		// Children 0–2 of a level button track the stars won (two here), and child 3 is the new
		// mark.
		Assert.True(one.GetChild(0).gameObject.activeSelf && one.GetChild(1).gameObject.activeSelf);
		Assert.False(one.GetChild(2).gameObject.activeSelf);
		Assert.True(two.GetChild(3).gameObject.activeSelf);
		Assert.False(two.GetChild(0).gameObject.activeSelf);
		Assert.False(three.GetChild(3).gameObject.activeSelf);
		// A locked level is tinted grey, and tapping it does nothing.
		Assert.Equal(Color.grey, three.GetComponent<tk2dSprite>().color);
		float alpha = two.GetComponent<tk2dSprite>().color.a;
		Wait(0.3f);
		// The new level's alpha changes over time; a passed level stays fully opaque.
		Assert.NotEqual(alpha, two.GetComponent<tk2dSprite>().color.a);
		Assert.Equal(1f, one.GetComponent<tk2dSprite>().color.a);
		Tap("level3");
		Assert.False(Shown("game_play"));
		Tap("level2");
		Assert.True(Shown("game_play"));
		Assert.False(Shown("game_menu"));
	}

	[Fact]
	public void Job18_ShopTabsBuyButtonsAndPaidAnswer(){
		Load();
		Tap("Go_shop");
		// The shop opens on the diamonds tab; BuyDiamo01 only logs an unpaid PAYCODE_03.
		Assert.True(Shown("shop_panel") && On("diamonds_content") && !On("keys_content"));
		Tap("BuyDiamo01");
		Assert.Contains("PAYCODE_03: unpaid", Log.ToString());
		Assert.Equal(0, Pref("diamond"));
		Tap("ChoseKey");
		Assert.True(On("keys_content") && !On("diamonds_content"));
		// The selected tab shows sprite 19 and the other 20.
		Assert.Equal(19, Sprite("ChoseKey"));
		Assert.Equal(20, Sprite("ChoseDiamond"));
		Tap("BuyKey03");
		Assert.Contains("PAYCODE_08: unpaid", Log.ToString());
		Assert.Equal(0, Pref("key"));
		Paid("PAYCODE_07");
		// Settling PAYCODE_07 gives 4 keys and PAYCODE_05 gives 50 diamonds, and the shop's
		// diamond label follows.
		Assert.Equal(4, Pref("key"));
		Paid("PAYCODE_05");
		Assert.Equal(50, Pref("diamond"));
		Assert.Equal("50", F("shop_manager").GetComponent<ShopManager>().DiamondNumber.text);
		Tap("ChoseDiamond");
		Assert.True(On("diamonds_content"));
		Tap("Hidepanel");
		Assert.False(Shown("shop_panel"));
		// Hiding the shop brings up a paid gift (title sprite 28, 20 diamonds); its GetGift stays
		// unpaid, so the keys stay at 4.
		Assert.True(Shown("gift_panel"));
		Assert.Equal(28, Sprite("gift_title"));
		Assert.Equal("x20", Text("gift_diamonds"));
		Tap("GetGift");
		Assert.Contains("PAYCODE_02: unpaid", Log.ToString());
		Assert.Equal(4, Pref("key"));
	}

	[Fact]
	public void Job19_FreeGiftOnceThenPaidGifts(){
		Menu();
		Tap("part1", 1.4f);
		// The free gift gives 1 key and 3 diamonds, sets gift = 1, and swaps GetGift for the
		// success mark.
		Tap("GetGift");
		Assert.Equal(1, Pref("key"));
		Assert.Equal(3, Pref("diamond"));
		Assert.Equal(1, Pref("gift"));
		Assert.True(On("gift_success") && !On("GetGift"));
		Assert.Equal("3", Text("DiamondNumber"));
		Tap("Hide");
		// Folding and unfolding part1 offers the paid gift of 6 keys instead.
		Tap("part1", 1.2f);
		Tap("part1", 1.4f);
		Assert.True(On("GetGift"));
		Assert.Equal("x6", Text("gift_keys"));
		Tap("GetGift");
		Assert.Contains("PAYCODE_01: unpaid", Log.ToString());
		Assert.Equal(1, Pref("key"));
		// Paying PAYCODE_01 adds 6 keys (1 to 7) and 10 diamonds (3 to 13) and sets gift = 3,
		// after which no gift panel appears.
		Paid("PAYCODE_01");
		Assert.Equal(7, Pref("key"));
		Assert.Equal(13, Pref("diamond"));
		Assert.Equal(3, Pref("gift"));
		Tap("Hide");
		Tap("part1", 1.2f);
		Tap("part1", 1.4f);
		Assert.False(Shown("gift_panel"));
	}

	[Fact]
	public void Job20_MusicButtonTurnsSoundOffAndOn(){
		Load();
		Tap("Go_Quite");
		// Sprite 16 means muted, with both sources at volume 0; sprite 14 means on, at volume 1.
		Assert.Equal(16, Sprite("Go_Quite"));
		Assert.Equal(0f, Music.volume);
		Assert.Equal(0f, Sound.volume);
		Tap("Go_Quite");
		Assert.Equal(14, Sprite("Go_Quite"));
		Assert.Equal(1f, Music.volume);
		Assert.Equal(1f, Sound.volume);
	}

	[Fact]
	public void Job21_ShareAndFeedbackReachTheSdk(){
		Load();
		// Share and feedback are checked only by the log lines they write.
		Tap("Go_share");
		Assert.Contains("EasySDK share: 统统变僵尸", Log.ToString());
		Tap("Go_feedback");
		Assert.Contains("EasySDK feedback", Log.ToString());
	}

	[Fact]
	public void Job22_TestXmlWritesItsFileAndLoadShowsIt(){
		string file = Path.Combine(Application.persistentDataPath, "CeshiData.xml");
		File.Delete(file);
		// Load(true) writes a fresh 10-line CeshiData.xml; no label is drawn until a tap at
		// 250,700 adds one reading "0" at 220,472.
		GameScene.Load(true);
		Assert.Equal(10, File.ReadAllLines(file).Length);
		Assert.DoesNotContain("label", Player.Screen());
		Player.Tap(250, 700);
		Wait(0.1f);
		Assert.Contains("label \"0\" at 220 472", Player.Screen());
	}
}
