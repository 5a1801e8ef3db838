/*
 * Each test starts play.dll under dotnet as a child process, passing a prefs file path of its own
 * and the seed in the SEED environment variable, and pipes a script of player commands (click,
 * drag, mouse, key, wait, show) into its standard input. Run returns standard output and keeps
 * standard error in log; Shows cuts the output at each "panels: " marker into one snapshot per
 * show. Assertions read the panel list on a snapshot's first line, labels, object positions,
 * sounds heard and guide-dot counts, and Saved reads the prefs file the program left. Tests that
 * call Run more than once share that file, so what one run saves the next one loads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job of shared/jobs.md, typed into the start program as a player would; Random is seeded
/// so that the rows are known.
/// </summary>
public class Jobs
{
	/// <summary>
	/// The wait lets the main panel finish sliding in; a show after only 0.5 s still lists
	/// LoginPanel.
	/// </summary>
	const string Play = "click LoginPanel/ButtonPlay\nwait 1.5\n";
	/// <summary>
	/// One volley straight up; four seconds let every ball come back, so the new row is added and
	/// Layer rises by one before the next command.
	/// </summary>
	const string Up = "drag 360 300 360 1000\nwait 4\n";
	const string ToLogin = "click MainPanel/ButtonPause\nwait 1\nclick PausePanel/ButtonMainMenu\nwait 1\n";
	/// <summary>
	/// Eight volleys after Play take Layer from 1 to 9, and with seed 3 the tests then expect
	/// OverPanel and a saved best layer of 9.
	/// </summary>
	static readonly string GameOver = Play + string.Concat(Enumerable.Repeat(Up, 8)) + "wait 1\n";

	/// <summary>
	/// xUnit makes a new instance for every test, so each test has its own prefs file and starts
	/// with no saved values unless it writes the file first.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	/// <summary>
	/// Standard error of the latest Run.
	/// </summary>
	string log;

	string Run(string commands, int seed = 3)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "play.dll") + "\" \"" + prefs + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		start.Environment["SEED"] = seed.ToString();
		using (Process play = Process.Start(start))
		{
			// Standard error is drained asynchronously before stdin is written, so a child that
			// fills the error pipe cannot block while this side waits on standard output.
			var error = play.StandardError.ReadToEndAsync();
			play.StandardInput.Write(commands);
			// Closing stdin marks the end of the script; ReadToEnd below returns only once the
			// program closes its output.
			play.StandardInput.Close();
			string output = play.StandardOutput.ReadToEnd();
			log = error.Result;
			play.WaitForExit();
			return output;
		}
	}

	static string[] Shows(string output)
	{
		// Text before the first marker is not a snapshot and is skipped.
		return output.Split("panels: ").Skip(1).ToArray();
	}

	/// <summary>
	/// File.ReadAllText throws if the program never wrote the file.
	/// </summary>
	string Saved { get { return File.ReadAllText(prefs); } }

	[Fact]
	public void StartShowsTheLoginPanelWithTheSavedValues()
	{
		// LaunguangeType=1 gives the Chinese captions and uiColorIndex=2 the #D70088 colour
		// checked below.
		File.WriteAllText(prefs, "bestLayer=7\ncoin=5\nLaunguangeType=1\nuiColorIndex=2\n");
		string show = Shows(Run("show"))[0];
		Assert.StartsWith("LoginPanel\n", show);
		Assert.Contains("LoginPanel/ButtonPlay/Text: 开始\n", show);
		Assert.Contains("LoginPanel/Best: 7\n", show);
		Assert.Contains("LoginPanel/Coin: 5\n", show);
		Assert.Contains("colour: #D70088 ", show);
	}

	[Fact]
	public void PlaySlidesTheMainPanelInAndAddsTheFirstRow()
	{
		// At 0.5 s the slide is still under way, so both panels are listed; at 1.5 s only
		// MainPanel is.
		string[] shows = Shows(Run("click LoginPanel/ButtonPlay\nwait 0.5\nshow\nwait 1\nshow\n"));
		Assert.StartsWith("LoginPanel MainPanel\n", shows[0]);
		Assert.StartsWith("MainPanel\n", shows[1]);
		Assert.Contains("MainPanel/Layer: 1\n", shows[1]);
		Assert.Contains("ball (0.0, -4.0): x1 ", shows[1]);
		// The first row has one or two blocks at y 4.3, each numbered 1 or 2.
		Assert.InRange(Regex.Matches(shows[1], @"^block \(.*, 4\.3\): [12] ", RegexOptions.Multiline).Count, 1, 2);
	}

	[Fact]
	public void AFlatAimGoesBackToIdleAndASlingshotOrMouseAimFires()
	{
		// With seed 4 the first two drags draw 0 guide dots and leave the ball at the start; the
		// third draws 11 and fires, taking out the block at x 1.0; the mouse line draws 11 again
		// and fires.
		string output = Run(Play + "drag 50 1230 360 600\ndrag 360 241.99997 600 241.99997\nshow\ndrag 360 300 339.5 76\nwait 2.5\nshow\nwait 2\nmouse 360 300 360 1000\nwait 0.2\nshow\n", 4);
		string[] shows = Shows(output);
		// From the first aim line the output must be exactly the two 0-dot lines and then the
		// first snapshot.
		Assert.StartsWith("aim: 0 guide dots\naim: 0 guide dots\npanels:", output.Substring(output.IndexOf("aim:")));
		Assert.Contains("ball (0.0, -4.0): x1 ", shows[0]);
		Assert.Contains("heard: hitblock\n", shows[1]);
		Assert.DoesNotContain("block (1.0,", shows[1]);
		Assert.Equal(2, Regex.Matches(output, "aim: 11 guide dots").Count);
		// A y from -3.9 to 3.9 means the ball has left the start line at -4.0.
		Assert.Matches(@"ball \([-\d.]+, -?[0-3]\.\d\) ", shows[2]);
	}

	[Fact]
	public void AHitLowersTheBlocksNumberAndRecoloursIt()
	{
		string show = Shows(Run(Play + "mouse 52 1072 52 1072\nwait 1.2\nshow\n"))[0];
		// The hit block now shows 1 and the colour GetLerpColor gives for 1.
		Assert.Contains("block (-3.1, 4.3): 1 " + GameData.GetLerpColor(1) + "\n", show);
		Assert.Contains("heard: hitblock\n", show);
	}

	[Fact]
	public void TheLastBallDownAddsARowAndMovesTheRowsDown()
	{
		string show = Shows(Run(Play + Up + "show\n"))[0];
		Assert.Contains("MainPanel/Layer: 2\n", show);
		Assert.Contains("ball (0.0, -4.0): x1 ", show);
		// Rows move down by 1.0: the first row's block is now at y 3.3 and the new row at 4.3
		// holds 4.
		Assert.Contains("block (-3.1, 3.3): 2 ", show);
		Assert.Contains("block (-3.1, 4.3): 4 ", show);
	}

	[Fact]
	public void ACoinIsCountedOnEveryCoinLabel()
	{
		// With seed 4 the volley picks up a coin, which both the MainPanel and the LoginPanel
		// labels count.
		string[] shows = Shows(Run(Play + Up + "show\n" + ToLogin + "show\n", 4));
		Assert.Contains("heard: hitcoin\n", shows[0]);
		Assert.Contains("MainPanel/Coin: 1\n", shows[0]);
		Assert.Contains("LoginPanel/Coin: 1\n", shows[1]);
	}

	[Fact]
	public void AnExtraBallArrivesBeforeAimingAndIsFiredInTheNextVolley()
	{
		// With seed 4 the drag at x 257 picks up an extra ball: show 0 has hitball, show 1 has x2
		// waiting, show 2 one left and ball1 in flight, show 3 both rising from x 0.0, show 4
		// after landing.
		string output = Run(Play + "drag 257 1072 257 1072\nwait 2.35\nshow\ndrag 360 300 360 1000\nwait 0.5\nshow\ndrag 360 300 360 1000\nshow\nwait 0.2\nshow\nwait 4\nshow\n", 4);
		string[] shows = Shows(output);
		Assert.Contains("heard: hitball hitblock\n", shows[0]);
		Assert.Contains("blockball (", shows[0]);
		Assert.Contains("aim: 0 guide dots", output);
		Assert.Contains("ball (0.0, -4.0): x2 ", shows[1]);
		Assert.Contains("ball (0.0, -4.0): x1 ", shows[2]);
		Assert.Contains("ball1 (", shows[2]);
		Assert.Equal(2, Regex.Matches(shows[3], @"^ball1? \(0\.0, -[123]", RegexOptions.Multiline).Count);
		// After landing, only one ball line follows, carrying the count x2.
		Assert.Matches(@"^ball \(.*\): x2 .*\n(?!ball)", shows[4].Substring(shows[4].IndexOf("ball (")));
	}

	[Fact]
	public void AnArrowTurnsTheBallAt45DegreesAndStays()
	{
		string[] shows = Shows(Run(Play + Up + "drag 565 1072 565 1072\nwait 0.9\nshow\nwait 0.1\nshow\n"));
		Assert.Contains("heard: hitblockarrow\n", shows[0]);
		Assert.Contains("blockarrowup (2.0, 4.3)", shows[1]);
		// at[k] holds the ball's x and y from snapshot k; group 0 is the whole match and is
		// skipped.
		float[][] at = shows.Select(s => Regex.Match(s, @"ball \((.*), (.*)\)").Groups.Values.Skip(1).Select(g => float.Parse(g.Value)).ToArray()).ToArray();
		// Over the 0.1 s between snapshots x must rise by what y falls, to one decimal place: a 45
		// degree path.
		Assert.Equal(at[1][0] - at[0][0], at[0][1] - at[1][1], 1);
	}

	[Fact]
	public void ABlockAtTheFloorLineEndsTheGameWithTheReviveButton()
	{
		// The drag after the last show must draw no guide dots, so aiming is off once the game is
		// over.
		string output = Run(GameOver + "show\ndrag 360 300 360 1000\n");
		string show = Shows(output).Last();
		Assert.StartsWith("MainPanel OverPanel\n", show);
		Assert.Contains("OverPanel/ButtonRevive/Text: Revive\n", show);
		Assert.DoesNotContain("block", show);
		Assert.EndsWith("aim: 0 guide dots\n", output);
	}

	[Fact]
	public void ReviveAddsAFreshRowOnceOnly()
	{
		// After Revive the game goes on at layer 10 with a fresh row at y 4.3; ten more volleys
		// end it again, this time without a revive button.
		string[] shows = Shows(Run(GameOver + "click OverPanel/ButtonRevive\nwait 1\nshow\n" + string.Concat(Enumerable.Repeat(Up, 10)) + "show\n"));
		Assert.StartsWith("MainPanel\n", shows[0]);
		Assert.Contains("MainPanel/Layer: 10\n", shows[0]);
		Assert.Matches(@"^block \(.*, 4\.3\)", shows[0].Substring(shows[0].IndexOf("block")));
		Assert.StartsWith("MainPanel OverPanel\n", shows[1]);
		Assert.DoesNotContain("ButtonRevive", shows[1]);
	}

	[Fact]
	public void ReplayFromTheOverPanelRaisesTheBestLayer()
	{
		string[] shows = Shows(Run(GameOver + "click OverPanel/ButtonRePlay\nwait 1\nshow\n" + ToLogin + "show\n"));
		Assert.StartsWith("MainPanel\n", shows[0]);
		Assert.Contains("MainPanel/Layer: 1\n", shows[0]);
		// Replay saved layer 9 as the best before starting again at layer 1.
		Assert.Contains("LoginPanel/Best: 9\n", shows[1]);
		Assert.Contains("bestLayer=9", Saved);
	}

	[Fact]
	public void ReplayFromThePausePanelSavesAndStartsAgain()
	{
		string show = Shows(Run(Play + Up + "click MainPanel/ButtonPause\nwait 1\nclick PausePanel/ButtonRePlay\nwait 1\nshow\n"))[0];
		Assert.StartsWith("MainPanel\n", show);
		Assert.Contains("MainPanel/Layer: 1\n", show);
		// One volley reached layer 2, which Replay saved as the best.
		Assert.Contains("bestLayer=2", Saved);
	}

	[Fact]
	public void PauseDropsInAndContinueSendsItUpButNotWhileSliding()
	{
		// The first Continue comes while PausePanel is still dropping in and is ignored, so it is
		// still listed a second later; the second Continue closes it.
		string[] shows = Shows(Run(Play + "click MainPanel/ButtonPause\nclick PausePanel/ButtonContinue\nwait 1\nshow\nclick PausePanel/ButtonContinue\nwait 1\nshow\n"));
		Assert.StartsWith("MainPanel PausePanel\n", shows[0]);
		Assert.StartsWith("MainPanel\n", shows[1]);
	}

	[Fact]
	public void MainMenuSavesClearsTheBlocksAndShowsTheLoginPanel()
	{
		string show = Shows(Run(Play + ToLogin + "show\n"))[0];
		Assert.StartsWith("LoginPanel", show);
		Assert.DoesNotContain("block", show);
		Assert.Contains("bestLayer=1", Saved);
	}

	[Fact]
	public void AColourToggleRecoloursAndIsSaved()
	{
		File.WriteAllText(prefs, "uiColorIndex=2\n");
		// Toggle3 replaces Toggle2 as the only toggle on and recolours ball, play button and best
		// label at once; the index is saved by the time Continue returns to LoginPanel.
		string[] shows = Shows(Run("click LoginPanel/ButtonShop\nwait 1\nshow\nclick ShopPanel/Skins/Toggle3\nshow\nclick ShopPanel/ButtonContinue\nwait 1\nshow\n"));
		Assert.Contains("ShopPanel/Skins/Toggle2 is on", shows[0]);
		Assert.Contains("colour: #00FF00 ball #00FF00 ButtonPlay #00FF00 Best #00FF00\n", shows[1]);
		Assert.DoesNotContain("Toggle2 is on", shows[1]);
		Assert.StartsWith("LoginPanel\n", shows[2]);
		Assert.Contains("uiColorIndex=3", Saved);
	}

	[Fact]
	public void TheLanguageButtonFlipsEveryCaption()
	{
		// With no prefs file the captions start in English, so one click switches to Chinese and
		// saves type 1.
		string show = Shows(Run("click LoginPanel/ButtonLaunguage\nshow\n"))[0];
		Assert.Contains("LoginPanel/ButtonPlay/Text: 开始\n", show);
		Assert.Contains("LoginPanel/BestTitle: 最高\n", show);
		Assert.Contains("ButtonLaunguage shows Chinese\n", show);
		Assert.Contains("LaunguangeType=1", Saved);
	}

	[Fact]
	public void SoundTurnedOffStaysOffAfterARestart()
	{
		// The show comes before the click, so it still reads SoundOn; the click's change is saved
		// for the later runs on this test's prefs file.
		Assert.Contains("ButtonSound shows SoundOn\n", Run("show\nclick LoginPanel/ButtonSound\n"));
		// Index 1 is the snapshot after the hit; the leading show is index 0.
		string show = Shows(Run("show\n" + Play + "mouse 52 1072 52 1072\nwait 1.2\nshow\n"))[1];
		Assert.Contains("ButtonSound shows SoundOff\n", Shows(Run("show\n"))[0]);
		Assert.Contains("block (-3.1, 4.3): 1 ", show);
		// The block was hit, yet no sound was heard.
		Assert.Contains("heard: \n", show);
	}

	[Fact]
	public void EscapeClosesTheTopPanelAndQuitsOnTheLoginPanel()
	{
		string[] shows = Shows(Run("click LoginPanel/ButtonShop\nwait 1\nkey Escape\nwait 1\nshow\n" + Play + "click MainPanel/ButtonPause\nwait 1\nkey Escape\nwait 1\nshow\n" + GameOver + "key Escape\nwait 1\nshow\nkey Escape\nshow\n"));
		// Escape closes the shop, the pause panel and, after game over, goes back to LoginPanel;
		// the last Escape quits, so its show prints nothing and only three snapshots exist.
		Assert.Equal(new[] { "LoginPanel\n", "MainPanel\n", "LoginPanel\n" }, shows.Select(s => s.Substring(0, s.IndexOf('\n') + 1)));
		Assert.Contains("bestLayer=9", Saved);
	}

	[Fact]
	public void ExitSavesAndQuits()
	{
		// Nothing is printed, so the show after Exit never runs; the save still writes soundOn=1
		// with no prefs file to start from.
		Assert.Equal("", Run("click LoginPanel/ButtonExit\nshow\n"));
		Assert.Contains("soundOn=1", Saved);
	}

	[Fact]
	public void TheFrameRateReadoutShowsAbout30AndF1TogglesIt()
	{
		string[] shows = Shows(Run("wait 1.5\nshow\nkey F1\nshow\nkey F1\nwait 1.5\nshow\n"));
		// The readout gives 30 or 31 frames a second with two decimals; F1 blanks it and a second
		// F1 brings it back.
		Assert.Matches(@"gui: 3[01]\.00 \|", shows[0]);
		Assert.Contains("gui:  | 0 guide dots", shows[1]);
		Assert.Matches(@"gui: 3[01]\.00 \|", shows[2]);
	}

	[Fact]
	public void SavedValuesComeBackOnTheNextStart()
	{
		// Seed 4 is the seed whose volley picks up a coin; every value changed in this run is read
		// back by the next.
		Run("click LoginPanel/ButtonLaunguage\nclick LoginPanel/ButtonSound\nclick LoginPanel/ButtonShop\nwait 1\nclick ShopPanel/Skins/Toggle4\nclick ShopPanel/ButtonContinue\nwait 1\n" + Play + Up + ToLogin, 4);
		string show = Shows(Run("show\n"))[0];
		Assert.Contains("LoginPanel/ButtonPlay/Text: 开始\n", show);
		Assert.Contains("ButtonSound shows SoundOff\n", show);
		Assert.Contains("colour: #FF0000 ", show);
		Assert.Contains("LoginPanel/Best: 2\n", show);
		Assert.Contains("LoginPanel/Coin: 1\n", show);
	}

	[Fact]
	public void LogLinesReachThePlayerLogAndTheScreen()
	{
		string show = Shows(Run("click LoginPanel/ButtonShop\nwait 1\nclick ShopPanel/Skins/Toggle3\nshow\n"))[0];
		Assert.Contains("| 3 |", show);
		// The same "3" is also a line of its own in standard error.
		Assert.Contains("3", log.Split('\n'));
	}
}
