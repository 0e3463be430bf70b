using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class GameFlowTests
{
	/// <summary>
	/// Opens the level map from the main menu.
	/// </summary>
	static readonly string[] Map = { "call MainMenu LevelList", "wait 0.1" };
	/// <summary>
	/// Opens level 1's prepare dialog from the map and plays it, leaving the game in the Level_x
	/// scene.
	/// </summary>
	static readonly string[] Play1 = { "call MainMenu LevelList", "wait 0.1", "click Levels/1", "wait 0.5", "call [DLG:LevelPrepare] Play", "wait 0.5" };
	/// <summary>
	/// Logs in to Facebook, invites the first friend, then closes the message and the invite
	/// dialog. With Fb's files this takes the coins from 0 to 1000.
	/// </summary>
	static readonly string[] Invite = { "click FBLogin", "wait 1", "click Friend1", "wait 1", "click Message/btn3", "call [DLG:InviteFriends] Hide", "wait 0.5" };

	/// <summary>
	/// Gives a game with player id 1001, one friend 2001 named Anna, the given leaderboard and an
	/// accepted request to 2001, so Invite succeeds. The default leaderboard is empty.
	/// </summary>
	static Game Fb(string scores = "{\"data\":[]}")
	{
		Game g = new Game();
		g.Facebook("me.json", "{\"id\":\"1001\"}");
		g.Facebook("me_friends.json", "{\"data\":[{\"id\":\"2001\",\"first_name\":\"Anna\",\"last_name\":\"B\",\"picture\":{\"data\":{\"url\":\"\"}}}]}");
		g.Facebook("app_scores.json", scores);
		g.Facebook("apprequest.json", "{\"request\":\"1\",\"to\":[\"2001\"]}");
		return g;
	}

	// Pauses so the arrows' points all land before the clock checks the target, then resumes.
	static string[] Clear(int columns)
	{
		// For 3 columns this yields Pause, then performPower 0,4, 1,4 and 2,4, the wait, the
		// dialog's Hide and the wait for the clear. Each column adds 450 points, so 3 columns
		// score 1350.
		return new[] { "click Pause" }.Concat(Enumerable.Range(0, columns).Select(x => "call GameManagerPanel performPower " + x + ",4"))
			.Concat(new[] { "wait 1", "call [DLG:Pause] Hide", "wait 2" }).ToArray();
	}

	/// <summary>
	/// Flattens single commands and command arrays into one list, keeping their order. Each part
	/// must be a string or a string array, because the cast throws on anything else.
	/// </summary>
	static string Run(Game g, params object[] parts)
	{
		return g.Run(parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray());
	}

	// The output cut at each `show`: [1] is the first show.
	static string[] Shows(string output)
	{
		// The leading newline lets a show at the very start of the output split too. Splitting on
		// the marker drops the word scene, so each piece begins with the scene name: "scene
		// A\n..\nscene B" gives an empty string, then "A\n..", then "B".
		return ("\n" + output).Split("\nscene ");
	}

	// The object's line and its children's lines in one show.
	static string Node(string show, string name)
	{
		string[] lines = show.Split('\n');
		// A line matches when, trimmed, it is the name, or it starts with the name and a space. So
		// searching for 1 finds "  1 color=white" but not 10 or Level1. Only the first match
		// counts.
		int i = Array.FindIndex(lines, l => l.Trim() == name || l.TrimStart().StartsWith(name + " "));
		// An absent object gives an empty string, so Contains checks on it fail and DoesNotContain
		// checks pass.
		if (i < 0) return "";
		// Indentation is the count of leading whitespace. The loop keeps each following line
		// indented deeper and stops at the first that is not: "  2 color" (2) takes "    Friend1"
		// (4) and stops at "  3 color".
		int depth = lines[i].Length - lines[i].TrimStart().Length;
		List<string> found = new List<string> { lines[i] };
		while (++i < lines.Length && lines[i].Length - lines[i].TrimStart().Length > depth) found.Add(lines[i]);
		return string.Join("\n", found);
	}

	static void Stars(string node, int stars)
	{
		// Star1 up to the given count must appear and the rest must not. With 1 star, Star1 is
		// present and Star2 and Star3 are absent.
		for (int i = 1; i <= 3; i++) Assert.True(node.Contains("Star" + i) == i <= stars, "Star" + i + " in " + node);
	}

	[Fact]
	public void FirstStartMakesAPlayerThatARestartLoads()
	{
		using Game g = Fb();
		// The first show comes before any invite, the second after it.
		string[] s = Shows(Run(g, "show", Invite, "show"));
		Assert.Contains("Coin \"Coin: 0\"", s[1]);
		Assert.Contains("Coin \"Coin: 1000\"", s[2]);
		// Kept so it can be compared with the value after a second start that uses the same data
		// folder.
		string user = g.Pref("udata");
		Assert.Contains("\"curlv\":1", user);
		Assert.Contains("\"index\":1", g.Pref("1"));
		// A second Run is a new process that reads the stored player. The unchanged udata shows
		// the restart made no new one.
		Assert.Contains("Coin \"Coin: 1000\"", g.Run("show"));
		Assert.Equal(user, g.Pref("udata"));
	}

	[Fact]
	public void OptionsShowStoredSettingsAndOnlySaveKeepsChanges()
	{
		using Game g = new Game();
		// Music is turned off and saved with HideAndSave. Sound is then turned off but the dialog
		// closes with Hide, and the third show proves that change was not stored.
		string[] s = Shows(g.Run("call MainMenu ShowOption", "wait 0.5", "show", "click Music", "show", "call [DLG:Option] HideAndSave", "wait 0.5",
			"call MainMenu ShowOption", "wait 0.5", "click Sound", "call [DLG:Option] Hide", "wait 0.5", "call MainMenu ShowOption", "wait 0.5", "show"));
		Assert.Contains("[on]", Node(s[1], "Music"));
		Assert.DoesNotContain("Check", Node(s[1], "Music"));
		Assert.Contains("[on]", Node(s[1], "Sound"));
		Assert.Contains("[off]", Node(s[2], "Music"));
		Assert.Contains("Check sprite=check", Node(s[2], "Music"));
		// Off and on are stored as the text 0 and 1.
		Assert.Equal("0", g.Pref("bgm"));
		Assert.Equal("1", g.Pref("sfx"));
		Assert.Contains("[on]", Node(s[3], "Sound"));
		Assert.Contains("[off]", Node(s[3], "Music"));
	}

	[Fact]
	public void LevelMapShowsOpenLevelsAvatarAndFriends()
	{
		using Game g = Fb("{\"data\":[{\"score\":\"2\",\"user\":{\"id\":\"2001\"}},{\"score\":\"26\",\"user\":{\"id\":\"2002\"}}]}");
		// Level 26 is open but has no item on the map.
		System.IO.File.WriteAllText(System.IO.Path.Combine(g.Data, "prefs.json"), "{\"max\":26}");
		string[] s = Shows(g.Run("click FBLogin", "wait 1", "call [DLG:InviteFriends] Hide", "wait 0.5", "call MainMenu LevelList", "wait 0.5", "show",
			"call QuestMap MainMenu", "wait 0.1", "show"));
		// Level 1 is open: white, with its number label and the player's avatar. Level 2 is
		// locked: gray, unlabelled, and it carries friend 2001's marker.
		string one = Node(s[1], "1"), two = Node(s[1], "2");
		Assert.Contains("1 color=white", one);
		Assert.Contains("Label \"1\"", one);
		Assert.Contains("my_avatar pos=(115, 60, 0)", one);
		Assert.DoesNotContain("Friend", one);
		Assert.Contains("2 color=gray", two);
		Assert.DoesNotContain("Label", two);
		Assert.Contains("Friend1", two);
		// QuestMap MainMenu returns to the main menu scene.
		Assert.StartsWith("MainMenu", s[2]);
	}

	[Fact]
	public void PrepareShowsLevelAndPlayStartsIt()
	{
		using Game g = new Game();
		// Level 1 asks for 500 points and has no best score or stars yet. Close removes the
		// dialog, and Play loads the 9x9 level scene.
		string[] s = Shows(Run(g, Map, "click Levels/1", "wait 0.5", "show", "call [DLG:LevelPrepare] Close", "wait 0.5", "show",
			"click Levels/1", "wait 0.5", "call [DLG:LevelPrepare] Play", "wait 0.5", "show"));
		string dlg = Node(s[1], "[DLG:LevelPrepare]");
		Assert.Contains("Target \"500\"", dlg);
		Assert.Contains("HighScore \"0\"", dlg);
		Stars(dlg, 0);
		Assert.DoesNotContain("[DLG:LevelPrepare]", s[2]);
		Assert.StartsWith("Level_x", s[3]);
		Assert.Contains("GameManagerPanel board=9x9", s[3]);
		Assert.Contains("Level \"Level 1\"", s[3]);
		Assert.Contains("Target \"500\"", Node(s[3], "LevelXStarter"));
	}

	[Fact]
	public void UnlockWithCoinsOpensTheNextLevel()
	{
		using Game g = Fb();
		// Invite gives the 1000 coins that unlocking level 2 costs. btn1 is YES, and btn3 closes
		// the follow-up message.
		string[] s = Shows(Run(g, Invite, Map, "click Levels/2", "show", "click Message/btn1", "wait 0.1", "show",
			"click Message/btn3", "wait 0.1", "click Levels/2", "wait 0.5", "show"));
		Assert.Contains("Do you want to unlock this level with 1000 coin?", s[1]);
		Assert.Contains("Label \"YES\"", Node(s[1], "btn1"));
		Assert.Contains("Label \"NO\"", Node(s[1], "btn2"));
		Assert.Contains("Level is unlocked!", s[2]);
		Assert.Contains("2 color=white", Node(s[2], "2"));
		Assert.Contains("Label \"2\"", Node(s[2], "2"));
		// The unlock spends all 1000 coins, moves curlv to 2 and creates level 2's record.
		Assert.Contains("\"curlv\":2", g.Pref("udata"));
		Assert.Contains("\"coin\":0", g.Pref("udata"));
		Assert.Contains("\"index\":2", g.Pref("2"));
		Assert.DoesNotContain("lblMessage", s[3]);
		// Level 2's target is 1000, twice level 1's.
		Assert.Contains("Target \"1000\"", Node(s[3], "[DLG:LevelPrepare]"));
	}

	[Fact]
	public void UnlockWithoutCoinsIsRefused()
	{
		using Game g = new Game();
		// With 0 coins only an OK button (btn3) is offered, and the refusal writes no record for
		// level 2.
		string[] s = Shows(Run(g, Map, "click Levels/2", "show", "click Message/btn3", "wait 0.1", "show"));
		Assert.Contains("lblMessage \"Not enough coin to unlock this level!\"", s[1]);
		Assert.Contains("Label \"OK\"", Node(s[1], "btn3"));
		Assert.DoesNotContain("btn1", s[1]);
		Assert.DoesNotContain("lblMessage", s[2]);
		Assert.Contains("2 color=gray", Node(s[2], "2"));
		Assert.Null(g.Pref("2"));
	}

	[Fact]
	public void UnlockPastTheNextLevelIsRefusedAndNoKeepsTheCoins()
	{
		using Game g = Fb();
		// Level 3 is two past the open level 1, so it is refused. Level 2 is then offered, and
		// btn2 (NO) declines it.
		string[] s = Shows(Run(g, Invite, Map, "click Levels/3", "show", "click Message/btn3", "click Levels/2", "click Message/btn2", "wait 0.1", "show"));
		Assert.Contains("lblMessage \"Please unlock previous level before unlock this level!\"", s[1]);
		Assert.DoesNotContain("lblMessage", s[2]);
		Assert.Contains("2 color=gray", Node(s[2], "2"));
		Assert.Contains("\"curlv\":1", g.Pref("udata"));
		Assert.Contains("\"coin\":1000", g.Pref("udata"));
		Assert.Null(g.Pref("2"));
	}

	[Fact]
	public void PauseStopsTheClockAndItsButtonsWork()
	{
		using Game g = new Game();
		// The 450 comes from the one performPower. Sixty-one seconds in the pause dialog bring no
		// LevelFail, so the clock is stopped while paused. After Resume the dialog is still
		// playing its closing animation, it is gone half a second later, and 60 more seconds end
		// in LevelFail.
		string[] s = Shows(Run(g, Play1, "call GameManagerPanel performPower 0,4", "wait 1", "click Pause", "wait 61", "show",
			"call [DLG:Pause] Replay", "wait 0.5", "show", "click Pause", "wait 0.5", "click Resume", "show", "wait 0.5", "show", "wait 60", "show"));
		Assert.Contains("[DLG:Pause]", s[1]);
		Assert.DoesNotContain("[DLG:LevelFail]", s[1]);
		Assert.Contains("Score \"450\"", s[1]);
		Assert.StartsWith("Level_x", s[2]);
		Assert.Contains("Score \"0\"", s[2]);
		Assert.DoesNotContain("[DLG:Pause]", s[2]);
		Assert.Contains("[DLG:Pause] depth=201 playing=PauseFaceOut", s[3]);
		Assert.DoesNotContain("[DLG:Pause]", s[4]);
		Assert.Contains("[DLG:LevelFail]", s[5]);
		// A separate start checks that the pause dialog's MainMenu leaves the level for the main
		// menu.
		string menu = Run(g, Play1, "click Pause", "wait 0.5", "call [DLG:Pause] MainMenu", "wait 0.5", "show");
		Assert.StartsWith("MainMenu", Shows(menu)[1]);
		Assert.DoesNotContain("[DLG:Pause]", menu);
	}

	[Fact]
	public void ClearingALevelSavesItAndMovesTheAvatarToTheNext()
	{
		using Game g = new Game();
		// Without the pause that Clear adds, these two powers end the level at exactly the 500
		// target with one star. Right after LevelList the avatar is still on level 1 while level 2
		// shows its unlock effect. Three seconds later the avatar stands on level 2.
		string[] s = Shows(Run(g, Play1, "call GameManagerPanel performPower 0,4", "call GameManagerPanel performPower 1,4", "wait 2", "show",
			"call [DLG:LevelClear] LevelList", "wait 1", "show", "wait 3", "show"));
		string dlg = Node(s[1], "[DLG:LevelClear]");
		Stars(dlg, 1);
		Assert.Contains("Score \"500\"", dlg);
		Assert.Contains("\"stars\":1", g.Pref("1"));
		Assert.Contains("\"best_score\":500", g.Pref("1"));
		Assert.Contains("\"curlv\":2", g.Pref("udata"));
		Assert.Contains("\"index\":2", g.Pref("2"));
		Assert.StartsWith("Quest", s[2]);
		Assert.Contains("my_avatar", Node(s[2], "1"));
		Assert.Contains("UnlockFX", Node(s[2], "2"));
		Assert.DoesNotContain("my_avatar", Node(s[3], "1"));
		Assert.Contains("my_avatar pos=(115, 60, 0) [no image]", Node(s[3], "2"));
	}

	[Fact]
	public void FailingALevelOffersReplayAndLevelList()
	{
		using Game g = new Game();
		// Waiting 61 seconds with no points fails the level. Replay restarts it, and a second
		// failure's LevelList goes to the map with level 2 still locked.
		string[] s = Shows(Run(g, Play1, "wait 61", "show", "call [DLG:LevelFail] Replay", "wait 0.5", "show",
			"wait 61", "call [DLG:LevelFail] LevelList", "wait 0.5", "show"));
		string dlg = Node(s[1], "[DLG:LevelFail]");
		Assert.Contains("Replay", dlg);
		Assert.Contains("LevelList", dlg);
		Assert.DoesNotContain("[DLG:LevelClear]", s[1]);
		Assert.StartsWith("Level_x", s[2]);
		Assert.DoesNotContain("[DLG:LevelFail]", s[2]);
		Assert.StartsWith("Quest", s[3]);
		Assert.Contains("2 color=gray", Node(s[3], "2"));
		Assert.Contains("\"curlv\":1", g.Pref("udata"));
		Assert.Null(g.Pref("2"));
	}

	[Fact]
	public void LevelListDialogPlacesItemsAndOpensLevels()
	{
		using Game g = new Game();
		string[] s = Shows(g.Run("call UIManager ShowDialog LevelList", "wait 0.5", "show", "click Level2", "wait 0.1", "show",
			"click Message/btn3", "click Level1", "wait 0.5", "show"));
		// The four items stand in pairs 90 units apart: levels 1 and 2 at x 90, levels 3 and 4 at
		// x 180, and the second of each pair 90 lower.
		Assert.Contains("Level1 pos=(90, 0, 0)", s[1]);
		Assert.Contains("Index \"1\"", Node(s[1], "Level1"));
		Assert.DoesNotContain("Locked", Node(s[1], "Level1"));
		Assert.Contains("Level2 pos=(90, -90, 0)", s[1]);
		Assert.Contains("Locked", Node(s[1], "Level2"));
		Assert.Contains("Level3 pos=(180, 0, 0)", s[1]);
		Assert.Contains("Level4 pos=(180, -90, 0)", s[1]);
		// Clicking the locked Level2 with no coins gives the refusal. Clicking Level1 closes the
		// list dialog and opens level 1's prepare dialog.
		Assert.Contains("Not enough coin to unlock this level!", s[2]);
		Assert.DoesNotContain("[DLG:LevelList]", s[3]);
		Assert.Contains("Target \"500\"", Node(s[3], "[DLG:LevelPrepare]"));
	}

	[Fact]
	public void NavigatorParamsAreReadOnceAndAnUnknownSceneGoesToMainMenu()
	{
		using Game g = new Game();
		// Only the first GetParams hands out a value set with SetParams: a gives 1 and then
		// nothing, and b gives 2. LoadScene None leaves the map shown, and the unknown scene name
		// 7 falls back to MainMenu.
		string o = Run(g, Map, "call [@Navigator] SetParams a 1", "call [@Navigator] SetParams b 2 False", "call [@Navigator] GetParams a",
			"call [@Navigator] GetParams a", "call [@Navigator] GetParams b", "call [@Navigator] LoadScene None", "wait 0.1", "show",
			"call [@Navigator] LoadScene 7", "wait 0.1", "show");
		Assert.Contains("=> 1\n=> \n=> 2\n", o);
		Assert.StartsWith("Quest", Shows(o)[1]);
		Assert.StartsWith("MainMenu", Shows(o)[2]);
		// Back returns to the scene left, one step at a time; a reload adds no step.
		string[] back = { "call [@Navigator] BackScene None", "wait 0.1", "show" };
		// The scenes go MainMenu, Quest (the second load of Quest adds no step), MainMenu, Quest.
		// The three backs then show MainMenu, Quest and Quest again.
		string[] s = Shows(Run(g, Map, "call [@Navigator] LoadScene Quest", "call [@Navigator] LoadScene MainMenu", "wait 0.1",
			"call [@Navigator] LoadScene Quest", "wait 0.1", back, back, back));
		Assert.Equal(new[] { "MainMenu", "Quest", "Quest" }, s.Skip(1).Select(x => x.Split('\n')[0]));
	}

	[Fact]
	public void DialogStackCoversTheNewestAndMessagesHaveOneOrTwoButtons()
	{
		using Game g = new Game();
		string[] s = Shows(g.Run("call MainMenu ShowOption", "wait 0.5", "call UIManager ShowDialog LevelList", "wait 0.5", "show",
			"call UIManager HideLastDialog", "wait 0.5", "show", "call UIManager ShowMessageDialog Sure? YES NO Hide", "show",
			"click Message/btn2", "call UIManager ShowMessageDialog Done OK", "show", "click Message/btn3", "call UIManager Busy True", "show",
			"call UIManager Busy False", "show"));
		// The older Option dialog sits at depth 201 and the newer LevelList at 302. Only the
		// newest one carries a Cover.
		Assert.Contains("[DLG:Option] depth=201", s[1]);
		Assert.Contains("[DLG:LevelList] depth=302", s[1]);
		Assert.Contains("Cover", Node(s[1], "[DLG:LevelList]"));
		Assert.DoesNotContain("Cover", Node(s[1], "[DLG:Option]"));
		Assert.DoesNotContain("[DLG:LevelList]", s[2]);
		Assert.Contains("[DLG:Option]", s[2]);
		// A message with two button labels uses btn1 and btn2. A message with one label uses btn3
		// alone.
		string two = Node(s[3], "Message");
		Assert.Contains("lblMessage \"Sure?\"", two);
		Assert.Contains("Label \"YES\"", Node(two, "btn1"));
		Assert.Contains("Label \"NO\"", Node(two, "btn2"));
		Assert.DoesNotContain("btn3", two);
		Assert.DoesNotContain("Sure?", s[4]);
		string one = Node(s[4], "Message");
		Assert.Contains("Label \"OK\"", Node(one, "btn3"));
		Assert.DoesNotContain("btn1", one);
		Assert.DoesNotContain("btn2", one);
		// Busy adds [busy] to the scene's header line, and Busy False removes it. The OK message
		// was closed before this.
		Assert.StartsWith("MainMenu [busy]", s[5]);
		Assert.DoesNotContain("lblMessage", s[5]);
		Assert.StartsWith("MainMenu\n", s[6]);
	}

	[Theory]
	[InlineData(9, 3)]
	public void ClearGivesUpToThreeStarsShownEverywhere(int columns, int stars)
	{
		using Game g = new Game();
		// Nine columns at 450 each give 4050 points and three stars.
		string[] s = Shows(Run(g, Play1, Clear(columns), "show", "call [DLG:LevelClear] LevelList", "wait 3", "show",
			"call QuestMap MainMenu", "wait 0.1", "call UIManager ShowDialog LevelList", "wait 0.5", "show"));
		string dlg = Node(s[1], "[DLG:LevelClear]");
		Stars(dlg, stars);
		Assert.Equal((columns * 450).ToString(), g.Pref("score"));
		Assert.Contains("Score \"" + g.Pref("score") + "\"", dlg);
		Assert.Contains("\"stars\":" + stars, g.Pref("1"));
		Stars(Node(s[3], "Level1"), stars);
		Assert.DoesNotContain("Locked", Node(s[3], "Level2"));
		// The map shows only the sprite for the star count, whereas the dialogs show Star1 up to
		// that count.
		for (int i = 1; i <= 3; i++) Assert.Equal(i == stars, Node(s[2], "1").Contains("Star" + i));
	}

	[Fact]
	public void WorseReplayKeepsBestAndUnlocksNothing()
	{
		using Game g = new Game();
		// The first clear scores 1350 for two stars and the replay 900 for one. The stored best
		// and stars keep the first result and curlv stays 2, so level 3 gets no record.
		string[] s = Shows(Run(g, Play1, Clear(3), "call [DLG:LevelClear] Replay", "wait 0.5", Clear(2), "show",
			"call [DLG:LevelClear] LevelList", "wait 3", "call QuestMap MainMenu", "wait 0.1", "click LoadLevelList", "wait 0.1", "show"));
		string dlg = Node(s[1], "[DLG:LevelClear]");
		Stars(dlg, 1);
		Assert.Contains("Score \"900\"", dlg);
		Assert.Contains("\"stars\":2", g.Pref("1"));
		Assert.Contains("\"best_score\":1350", g.Pref("1"));
		Assert.Contains("\"curlv\":2", g.Pref("udata"));
		Assert.Null(g.Pref("3"));
		// The LevelList scene shows the last score next to the best one.
		string cleared = Node(s[2], "LevelCleared");
		Assert.Contains("Score \"900\"", cleared);
		Assert.Contains("HighScore \"1350\"", cleared);
	}

	[Fact]
	public void BestScoreAboveIntRangeSurvivesARestart()
	{
		using Game g = new Game();
		// While the game is paused, two direct scores of 2000000000 and 1000000001 add to
		// 3000000001. That is above int's maximum of 2147483647. The level clears after the Hide.
		string clear = Run(g, Play1, "click Pause", "call GameManagerPanel destroyInTime 0 0 0 2000000000", "call GameManagerPanel destroyInTime 1 0 0 1000000001",
			"call [DLG:Pause] Hide", "wait 2", "show");
		Assert.Contains("Score \"3000000001\"", Node(clear, "[DLG:LevelClear]"));
		// A new start must read the stored best back in full, with three stars.
		string dlg = Node(Run(g, Map, "click Levels/1", "wait 0.5", "show"), "[DLG:LevelPrepare]");
		Assert.Contains("HighScore \"3000000001\"", dlg);
		Stars(dlg, 3);
	}

	[Fact]
	public void UnlockFromTheLevelListDialogOutsideTheMap()
	{
		using Game g = Fb();
		// The same rules apply from the LevelList dialog: Level3 is refused and Level2 is
		// confirmed with btn1. Closing the success message then goes to the map with level 2 open.
		string o = Run(g, Invite, "call UIManager ShowDialog LevelList", "wait 0.5", "click Level3", "show", "click Message/btn3", "click Level2",
			"wait 0.1", "click Message/btn1", "wait 0.1", "show", "click Message/btn3", "wait 0.5", "show");
		string[] s = Shows(o);
		Assert.Contains("Please unlock previous level before unlock this level!", s[1]);
		Assert.Contains("Level is unlocked!", s[2]);
		Assert.Contains("\"curlv\":2", g.Pref("udata"));
		Assert.Contains("\"coin\":0", g.Pref("udata"));
		Assert.StartsWith("Quest", s[3]);
		Assert.Contains("2 color=white", Node(s[3], "2"));
	}
}
