using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Plays level 1 from the map, with longer waits than the flow tests use.
	/// </summary>
	static readonly string[] Level1 = { "call MainMenu LevelList", "wait 1", "click Levels/1", "wait 1", "call [DLG:LevelPrepare] Play", "wait 1" };
	/// <summary>
	/// Three friends, each with an empty picture url.
	/// </summary>
	const string Friends = "{\"data\":[{\"id\":\"2001\",\"first_name\":\"Anna\",\"picture\":{\"data\":{\"url\":\"\"}}},{\"id\":\"2002\",\"first_name\":\"Ben\",\"picture\":{\"data\":{\"url\":\"\"}}},{\"id\":\"2003\",\"first_name\":\"Chloe\",\"picture\":{\"data\":{\"url\":\"\"}}}]}";

	static string[] With(string[] first, params string[] more) { return first.Concat(more).ToArray(); }

	// The LevelList scene; its API posts through a dead proxy unless the test set one.
	static string LevelList(Game g, params string[] commands)
	{
		// FreePort closes its listener before returning, so connections to this port are refused
		// and the score post reaches no real server.
		if (!g.Env.ContainsKey("http_proxy")) g.Env["http_proxy"] = "http://127.0.0.1:" + FreePort();
		return g.Run(With(new[] { "click LoadLevelList", "wait 0.1" }, commands));
	}

	/// <summary>
	/// Splits before each line that begins with "scene ", keeping that prefix, and drops the text
	/// before the first show: "log\nscene A\nscene B" gives "scene A\n" and "scene B".
	/// </summary>
	static string[] Shows(string output) { return Regex.Split(output, "^(?=scene )", RegexOptions.Multiline).Skip(1).ToArray(); }

	static string Block(string text, string from, string to)
	{
		// from must be present and to must follow it; otherwise a -1 index makes IndexOf or
		// Substring throw. The result includes from but not to.
		int i = text.IndexOf(from);
		return text.Substring(i, text.IndexOf(to, i) - i);
	}

	static int FreePort()
	{
		// Port 0 lets the system choose a free port, which is read and then released for the
		// caller.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>
	/// target_score is n times 500, so Lv(26) asks for 13000 and Lv(27) for 13500.
	/// </summary>
	static string Lv(int n) { return "{\"id\":\"" + n + "\",\"lv\":" + n + ",\"width\":9,\"height\":9,\"size\":1,\"padding\":0.1,\"time\":60,\"moves\":20,\"target_score\":" + n * 500 + "}"; }

	// The content server on a free port, serving pairs of file name (no .json) and text.
	static HttpListener Serve(Game g, params string[] files)
	{
		string folder = Path.Combine(g.Data, "content");
		Directory.CreateDirectory(folder);
		// The arguments alternate name and text: "lv_26" followed by Lv(26) becomes lv_26.json.
		for (int i = 0; i < files.Length; i += 2) File.WriteAllText(Path.Combine(folder, files[i] + ".json"), files[i + 1]);
		string url = "http://127.0.0.1:" + FreePort();
		g.Env["GAME_CONTENT_SERVER"] = url;
		// The listener prefix ends in a slash, as HttpListener requires. The caller's using
		// disposes the returned listener.
		return ContentServer.Start(folder, url + "/");
	}

	static Game FbGame(string apprequest = "{\"request\":\"1\"}")
	{
		Game g = new Game();
		// HTTPS traffic goes to a port where nothing listens.
		g.Env["https_proxy"] = "http://127.0.0.1:" + FreePort();
		g.Facebook("me.json", "{\"id\":\"1001\"}");
		g.Facebook("me_friends.json", Friends);
		// A null apprequest writes no request file, which FailedInviteGivesNothing relies on.
		if (apprequest != null) g.Facebook("apprequest.json", apprequest);
		return g;
	}

	[Fact]
	public void VerticalPieceClearsItsColumnAndNeedsThreeAlongX()
	{
		using Game g = new Game();
		// One vertical power scores 450. The two matchConditions calls differ only in the third
		// argument, 3 versus 2, and answer True and then False.
		string o = g.Run(With(Level1, "call GameManagerPanel performPower 4,4", "wait 1", "show",
			"call GameManagerPanel matchConditions 4 4 3 0", "call GameManagerPanel matchConditions 4 4 2 0"));
		Assert.Contains("Score \"450\"", o);
		Assert.Contains("=> True\n=> False\n", o);
	}

	[Fact]
	public void VerticalPieceMatchedClearsTheCrossAtTheSecondPosition()
	{
		using Game g = new Game();
		// Two vertical pieces matched at 4,4 and 5,4 play the ARROWVH cross at the second
		// position. With the later power at 5,0 the score reaches 750.
		string o = g.Run(With(Level1, "call GameManagerPanel powerMatched 4 4 5 4 true GameManagerPanel GameManagerPanel", "wait 2",
			"call GameManagerPanel performPower 5,0", "wait 1", "show"));
		Assert.Contains("anim ARROWVH at 5,4", o);
		Assert.Contains("Score \"750\"", o);
	}

	[Fact]
	public void NewLevelsAreOfferedDownloadedAndSaved()
	{
		using Game g = new Game();
		using (Serve(g, "index", "[{\"version\":2,\"level\":[26,27]}]", "lv_26", Lv(26), "lv_27", Lv(27)))
		{
			// The stored content version is below the index's 2, so the first start offers the
			// update. btn1 accepts it and btn3 closes the completion message.
			string[] s = Shows(g.Run("wait 0.2", "show", "click btn1", "wait 1", "show", "click btn3", "wait 0.1", "show"));
			Assert.Contains("lblMessage \"New level is available!\\nDo you want to update?\"", s[0]);
			Assert.StartsWith("scene Update", s[1]);
			Assert.Contains("Bar progress=1", s[1]);
			Assert.Contains("Update is completed!", s[1]);
			Assert.StartsWith("scene MainMenu", s[2]);
			// The version, the highest level and both level sources are stored, and a later start
			// offers nothing.
			Assert.Equal("2", g.Pref("rv"));
			Assert.Equal("27", g.Pref("max"));
			Assert.Contains("\"lv\":26", g.Pref("lv_src_26"));
			Assert.Contains("\"target_score\":13000", g.Pref("lv_src_26"));
			Assert.Contains("\"target_score\":13500", g.Pref("lv_src_27"));
			Assert.DoesNotContain("lblMessage", g.Run("wait 0.2", "show"));
		}
	}

	[Fact]
	public void CancelledUpdateKeepsTheVersionAndLaterCloses()
	{
		using Game g = new Game();
		using (Serve(g, "index", "[{\"version\":2,\"level\":[26,27]}]", "lv_26", Lv(26), "lv_27", Lv(27)))
		{
			// Cancelling keeps version 1 and stores no source for level 27. The next start offers
			// the update again, and btn2 declines it.
			string[] s = Shows(g.Run("wait 0.2", "click btn1", "call DownloadProgress CancelUpdate", "wait 0.5", "show", "click btn3", "wait 0.1", "show"));
			Assert.Contains("Update is manual cancelled!", s[0]);
			Assert.StartsWith("scene MainMenu", s[1]);
			Assert.Equal("1", g.Pref("rv"));
			Assert.Null(g.Pref("lv_src_27"));
			s = Shows(g.Run("wait 0.2", "show", "click btn2", "show"));
			Assert.Contains("New level is available!", s[0]);
			Assert.DoesNotContain("lblMessage", s[1]);
		}
	}

	[Fact]
	public void UpdateQueuesEveryNewerEntryAndCountsFailedLevels()
	{
		using Game g = new Game();
		// Entry version 1 is not newer, so level 5 is not fetched. Level 26 downloads, 27's text
		// is a list rather than a level, and 28 has no file. Even so, version 3 and max 28 are
		// stored, and only lv_src_26 is kept.
		using (Serve(g, "index", "[{\"version\":1,\"level\":[5]},{\"version\":2,\"level\":[26]},{\"version\":3,\"level\":[27,28]}]",
			"lv_5", Lv(5), "lv_26", Lv(26), "lv_27", "[27]"))
		{
			Assert.Contains("Update is completed!", g.Run("wait 0.2", "click btn1", "wait 1", "show"));
			Assert.Equal("3", g.Pref("rv"));
			Assert.Equal("28", g.Pref("max"));
			Assert.Contains("\"target_score\":13000", g.Pref("lv_src_26"));
			Assert.Equal(new[] { "lv_src_26" }, JsonDocument.Parse(g.Prefs).RootElement.EnumerateObject().Select(p => p.Name).Where(n => n.StartsWith("lv_src_")));
		}
	}

	[Fact]
	public void NoContentServerOffersNothing()
	{
		using Game g = new Game();
		// With nothing listening on the server's port, the game offers nothing and prints no error
		// line.
		g.Env["GAME_CONTENT_SERVER"] = "http://127.0.0.1:" + FreePort();
		string o = g.Run("wait 0.5", "show");
		Assert.DoesNotContain("lblMessage", o);
		Assert.DoesNotContain("Error:", o);
	}

	[Fact]
	public void FacebookLoginSavesTheIdAndOpensTheInvites()
	{
		using Game g = FbGame();
		// The main menu asks the player to log in until FBLogin is clicked. After that the invite
		// dialog lists the friends and the player's id is saved.
		string[] s = Shows(g.Run("show", "click FBLogin", "wait 1", "show"));
		Assert.Contains("Login and play with friend!", s[0]);
		Assert.Contains("Invite friend and get reward!", s[1]);
		Assert.Contains("\"id\":\"1001\"", g.Pref("udata"));
		Assert.Contains("Name \"Anna\"", s[1]);
		Assert.Contains("Name \"Chloe\"", s[1]);
		Assert.Contains("Name \"???\"", s[1]);
	}

	[Fact]
	public void RestartLogsInAndPutsUpToFourFriendsOnTheirLevels()
	{
		using Game g = FbGame();
		// Users 2001 to 2005 score 2 and 2006 scores 3. Only 2001 to 2003 are friends, and only
		// 2002 has a cached picture file.
		g.Facebook("app_scores.json", "{\"data\":[" + string.Join(",", Enumerable.Range(1, 6).Select(i => "{\"score\":" + (i < 6 ? 2 : 3) + ",\"user\":{\"id\":\"200" + i + "\"}}")) + "]}");
		File.WriteAllBytes(Path.Combine(g.Data, "ava_2002.jpg"), new byte[] { 1 });
		g.Run("click FBLogin", "wait 1");
		string[] s = Shows(g.Run("show", "call MainMenu LevelList", "wait 1", "show"));
		Assert.Contains("Invite friend and get reward!", s[0]);
		// After a restart the player is still logged in. Level 2 holds Friend1, Friend2 and
		// Friend4, level 3 only Friend1, and level 1 none.
		string lv2 = Block(s[1], "  2 color", "  3 color"), lv3 = Block(s[1], "  3 color", "  4 color");
		Assert.Contains("Friend1 [no image]", lv2);
		Assert.Contains("Friend2 [image]", lv2);
		Assert.Contains("Friend4 [no image]", lv2);
		Assert.Contains("Friend1", lv3);
		Assert.DoesNotContain("Friend2", lv3);
		Assert.DoesNotContain("Friend", Block(s[1], "  1 color", "  2 color"));
	}

	[Fact]
	public void OwnAvatarComesFromTheFileCache()
	{
		using Game g = FbGame();
		// The avatar line lies between the FBLogin and Coin lines. A picture written to
		// ava_1001.jpg in the data folder shows up on a later start.
		Assert.Contains("Avatar [no image]", Block(g.Run("click FBLogin", "wait 1", "show"), "FBLogin", "Coin"));
		File.WriteAllBytes(Path.Combine(g.Data, "ava_1001.jpg"), new byte[] { 1, 2 });
		Assert.Contains("Avatar [image]", Block(g.Run("wait 0.5", "show"), "FBLogin", "Coin"));
	}

	[Fact]
	public void SentInviteGivesCoinsOnceAndHidesTheFriend()
	{
		using Game g = FbGame();
		// The first invite pays 1000 coins and records 2001. A second click on the same row is
		// refused, and after Refresh Anna's row is gone.
		string[] s = Shows(g.Run("click FBLogin", "wait 1", "click Friend1", "wait 0.5", "show", "click btn3", "click Friend1", "show",
			"click btn3", "call [DLG:InviteFriends] Refresh", "wait 0.5", "show", "click [DLG:InviteFriends]/Close", "wait 0.5", "show"));
		Assert.Contains("Coin: 1000", s[0]);
		Assert.Equal("[\"2001\"]", g.Pref("invited_friends"));
		Assert.Contains("Cannot invite user more than one times!", s[1]);
		Assert.DoesNotContain("Anna", s[2]);
		Assert.Contains("Name \"Ben\"", s[2]);
		Assert.DoesNotContain("[DLG:InviteFriends]", s[3]);
	}

	[Fact]
	public void CancelledInviteLeavesTheRowUsable()
	{
		using Game g = FbGame("{\"cancelled\":true}");
		// Two cancelled requests print cancelled twice, pay nothing and record no one, so the row
		// can be clicked again.
		string o = g.Run("click FBLogin", "wait 1", "click Friend1", "wait 0.5", "click Friend1", "wait 0.5", "show");
		Assert.Equal(2, Regex.Matches(o, "cancelled").Count);
		Assert.DoesNotContain("Cannot invite", o);
		Assert.Contains("Coin: 0", o);
		Assert.Equal("[]", g.Pref("invited_friends"));
	}

	[Fact]
	public void FailedInviteGivesNothing()
	{
		using Game g = FbGame(null);
		string o = g.Run("click FBLogin", "wait 1", "click Friend1", "wait 0.5", "show");
		Assert.Contains("Coin: 0", o);
		Assert.Equal("[]", g.Pref("invited_friends"));
	}

	[Fact]
	public async Task ApiPostsTheScoreAndLogsTheReply()
	{
		// A capturing proxy on a free port. Because the game's http_proxy points here, the post
		// arrives in proxy form, with the full URL on the request line.
		TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		try
		{
			Task<string> request = Task.Run(() => {
				using (TcpClient c = proxy.AcceptTcpClient())
				{
					c.ReceiveTimeout = 10000;
					NetworkStream ns = c.GetStream();
					string text = "";
					byte[] buf = new byte[4096];
					int end;
					// Reads until the blank line that ends the headers, then until the body holds
					// Content-Length characters. A missing header counts as 0 through the leading
					// "0", and a read of 0 at end of stream stops the loop.
					for (int n = 1; n > 0 && ((end = text.IndexOf("\r\n\r\n")) < 0 || text.Length < end + 4 + int.Parse("0" + Regex.Match(text, @"(?i)content-length: (\d+)").Groups[1].Value));)
						text += Encoding.UTF8.GetString(buf, 0, n = ns.Read(buf, 0, buf.Length));
					// The body score-ok! is 9 bytes, matching Content-Length, and the game must
					// log it.
					byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 9\r\nConnection: close\r\n\r\nscore-ok!");
					ns.Write(reply, 0, reply.Length);
					return text;
				}
			});
			using Game g = new Game();
			g.Env["http_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port;
			string o = LevelList(g, "wait 0.5");
			// Fails if no request has arrived within 10 seconds. ReceiveTimeout bounds each single
			// read the same way.
			string text = await request.WaitAsync(System.TimeSpan.FromSeconds(10));
			Assert.StartsWith("POST http://games.example/candy/score ", text);
			JsonElement body = JsonDocument.Parse(text.Substring(text.IndexOf("\r\n\r\n") + 4)).RootElement;
			// The JSON body has exactly these three keys.
			Assert.Equal(new[] { "fid", "level", "score" }, body.EnumerateObject().Select(p => p.Name).OrderBy(n => n));
			Assert.Contains("score-ok!", o);
		}
		finally { proxy.Stop(); }
	}

	[Fact]
	public void LevelDetailPanelShowsTheLevelAndLoadsItsScene()
	{
		using Game g = new Game();
		// The second LevelSelectFaceIn call's values are the ones shown: level 3, label msg,
		// target 1500, Star2 yellow and Star3 gray. Hint, then Close, then Hint play the info
		// face-out, the detail face-out and the info face-in. LoadGamePlay switches to Update
		// between 0.4 and 0.6 seconds.
		string[] s = Shows(LevelList(g, "call AnimController LevelSelectFaceIn 5 m 1 3", "call AnimController LevelSelectFaceIn 3 msg 1500 2", "click ButtonController/Hint", "show",
			"call AnimController LevelSelectFaceIn 3 m 1 0", "click ButtonController/Close", "show", "click ButtonController/Hint", "show",
			"call AnimController LoadGamePlay", "wait 0.4", "show", "wait 0.2", "show"));
		Assert.Contains("AnimController playing=LevelInfoFaceOut", s[0]);
		Assert.Contains("AnimController playing=LevelDetailFaceOut", s[1]);
		Assert.Contains("AnimController playing=LevelInfoFaceIn", s[2]);
		Assert.Contains("LevelName \"Level 3\"", s[0]);
		Assert.Contains("Target \"1500\"", s[0]);
		Assert.Contains("Label \"msg\"", s[0]);
		Assert.Contains("Star2 sprite=star_yellow", s[0]);
		Assert.Contains("Star3 sprite=star_gray", s[0]);
		Assert.Contains("Star1 sprite=star_gray", s[1]);
		Assert.DoesNotContain("Label \"m\"", s[1]);
		Assert.StartsWith("scene LevelList", s[3]);
		Assert.StartsWith("scene Update", s[4]);
	}

	[Fact]
	public void SceneButtonsLoadTheirScenes()
	{
		using Game g = new Game();
		string[] s = Shows(LevelList(g, "show", "call AnimController LevelSelectFaceIn 3 m 1 1", "click ReloadGame", "wait 0.1", "show",
			"click LoadMenu", "wait 0.1", "show", "click LoadLevelList", "wait 0.1", "click LoadThisLevel", "wait 0.1", "show",
			"click LoadLevelList", "wait 0.1", "click LoadLevelList", "wait 0.1", "show", "click 1", "wait 0.1", "show"));
		Assert.Contains("Text \"1\"", s[0]);
		// ReloadGame reloads LevelList with an empty level name.
		Assert.Contains("LevelName \"\"", s[1]);
		// Substring(6) strips "scene " from each header line.
		Assert.Equal(new[] { "LevelList", "LevelList", "MainMenu", "MainMenu", "LevelList", "Quest" }, s.Select(x => x.Split('\n')[0].Substring(6)));
	}

	[Fact]
	public void LevelListEffectsPlay()
	{
		using Game g = new Game();
		string[] s = Shows(LevelList(g, "show", "call ComboPopUp displayCombo Nice", "wait 0.2", "show", "wait 1", "show",
			"click MoreFriends", "wait 0.5", "show", "click MoreFriends", "wait 0.5", "show"));
		// The sparkle is gone within 0.2 s, while the combo text is still scaled above 3. A second
		// later the combo's scale is back to 0.
		Assert.Contains("Sparkle", s[0]);
		Assert.DoesNotContain("Sparkle", s[1]);
		Assert.Contains("Nice scale=(3.", s[1]);
		Assert.Contains("Nice scale=(0, 0, 0)", s[2]);
		Assert.Contains("NoMoreMoves scale=(2, 2, 1)", s[2]);
		// The first MoreFriends click spreads the three friend markers to separate places, and the
		// second gathers all of them at (125, 70, 0).
		Assert.Contains("Friend1 pos=(248, 60, 0)", s[3]);
		Assert.Contains("Friend2 pos=(115, 196, 0)", s[3]);
		Assert.Contains("Friend3 pos=(248, 196, 0)", s[3]);
		Assert.Equal(3, Regex.Matches(s[4], @"Friend\d pos=\(125, 70, 0\)").Count);
	}

	[Fact]
	public void BackgroundScaleFollowsTheAspectRatio()
	{
		using Game g = new Game();
		g.Env["GAME_SCREEN"] = "1024x768";
		// A 4:3 screen gives a background scale of 18, and 16:9 gives 9.
		Assert.Contains("Background scale=(18, 18, 1)", LevelList(g, "show"));
		g.Env["GAME_SCREEN"] = "1920x1080";
		Assert.Contains("Background scale=(9, 9, 1)", LevelList(g, "show"));
	}

	[Fact]
	public void MusicButtonFlipsTheStoredSetting()
	{
		using Game g = new Game();
		// Each start reads the stored setting, so one click in each of two starts gives 0 and then
		// 1.
		LevelList(g, "click Music");
		Assert.Equal("0", g.Pref("bgm"));
		LevelList(g, "click Music");
		Assert.Equal("1", g.Pref("bgm"));
	}

	[Fact]
	public void UnlockEffectGoesAfterItsLifetime()
	{
		using Game g = new Game();
		string[] s = Shows(g.Run(With(Level1, "call GameManagerPanel powerMatched 4 4 5 4 true GameManagerPanel GameManagerPanel", "wait 1",
			"click [DLG:LevelClear]/LevelList", "wait 0.5", "show", "wait 2", "show")));
		// The unlock effect is present half a second after leaving for the map and is gone 2
		// seconds later.
		Assert.Contains("UnlockFX", s[0]);
		Assert.DoesNotContain("UnlockFX", s[1]);
	}
}
