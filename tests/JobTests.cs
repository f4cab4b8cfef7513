/*
 * Tests the game's jobs by sending command strings to a Host and checking the status lines it
 * returns, the printed output and the scripts' static fields. xUnit builds a new instance for each
 * test, so each test gets a new host and output writer. PlayerPrefs, the scripts' statics, Time,
 * Screen and GUI.matrix are shared across tests, so each test sets what it relies on.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scripts keep static state, as in the engine, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of ../shared/jobs.md, run through the example host's scenes and commands.</summary>
public class JobTests {

	// Levels 1-8: laps (447 checkpoints each), the last winning place, the finish bound, the flags saved on a win.
	static readonly int[] Laps = { 1, 2, 3, 4, 5, 1, 2, 3 };
	/// <summary>
	/// Level 4 wins only in places 1-2, so the losing test finishes it in place 3.
	/// </summary>
	static readonly int[] WinPlace = { 3, 3, 3, 2, 2, 1, 1, 1 };
	/// <summary>
	/// Level 1 stays in the race through 8 finish commands and loads GameOver on the 9th.
	/// </summary>
	static readonly int[] Bound = { 8, 14, 20, 25, 30, 6, 12, 18 };
	static readonly string[][] Flags = { new[] { "Level2" }, new[] { "Level3" }, new[] { "Level4" }, new[] { "Level5", "Day", "UnlockAll" },
		new[] { "Level6" }, new[] { "Level7" }, new[] { "Level8" }, new[] { "Level8" } };

	readonly Host host = new Host();
	/// <summary>
	/// Collects everything printed during one test, across all its Run calls.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>Runs the commands and returns the line that the last one printed; the rest goes to output.</summary>
	string Run(params string[] lines)
	{
		TextWriter console = Console.Out;
		// Catches the lines that scripts and engine calls print, such as sounds, opened pages and
		// scene loads; the finally restores the console even when a command throws.
		Console.SetOut(output);
		string shown = "";
		try
		{
			foreach(string line in lines)
			{
				shown = host.Run(line);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		return shown;
	}

	static string Cameras(string shown)
	{
		// Gives the camera names between "cameras on:" and the next '|', or "" when there is no
		// match.
		return Regex.Match(shown, "cameras on: ([^|]*)\\|").Groups[1].Value.Trim();
	}

	/// <summary>Loads level n with the player past its total in the given place, the cars ahead past it by one more.</summary>
	string FinishInPlace(int n, int place)
	{
		// Level 3 needs 1341 checkpoints; the player passes 1342 and each car ahead 1343, so those
		// cars rank above the player.
		int total = 447 * Laps[n - 1];
		Run("race " + n);
		for(int car = 1; car < place; car++)
		{
			Run("pass " + car + " " + (total + 2));
		}
		return Run("pass 0 " + (total + 1), "frames 1");
	}

	[Fact]
	public void MainMenuShowsItsButtonsAndPlayOpensTheCarBrowser()
	{
		Assert.Contains("drew MainMenuBack More RateUs Exit Play |", Run("menu"));
		Assert.Contains("drew Selectyourcar Next |", Run("click Play", "frames 1"));
	}

	[Fact]
	public void CarBrowserSavesTheCarPlaysTheSoundAndGlidesTowardIt()
	{
		// The glide step depends on timeScale through deltaTime, and other tests change it.
		Time.timeScale = 1;
		Run("menu", "frames 60", "click Play");
		// One frame moves 0.4 units (speed 20 times deltaTime 0.02) toward car 2 at x 10; the
		// facing is the unit direction from (0,5,0) to (10,0,0).
		Assert.Contains("Car 2 | rig at (0.4, 5, 0) facing (0.89, -0.45, 0)", Run("click Next", "frames 1"));
		Assert.Contains("Camera: sound played", output.ToString());
		Assert.Contains("Car 1 | rig at (0.4, 5, 0)", Run("click Back", "frames 1"));
	}

	[Fact]
	public void BackIsHiddenOnTheFirstCarAndNextWrapsAfterTheEighth()
	{
		Assert.Contains("| Car 1 |", Run("menu", "click Play", "click Next", "frames 1", "menu"));
		Assert.Contains("drew Selectyourcar Next | Car 1", Run("click Play", "click Back", "frames 1"));
		for(int car = 2; car <= 8; car++)
		{
			Assert.Contains("Next Back | Car " + car, Run("click Next", "frames 1"));
		}
		// After the wrap Next still turns the rig: toward car 1 (x 0, behind it) and then car 2.
		Assert.Matches("drew Selectyourcar Next \\| Car 1 .* facing \\(-", Run("click Next", "frames 1"));
		Assert.EndsWith("Car 2 | rig at (4.63, 5, -14.26) facing (0.34, -0.3, 0.89)", Run("click Next", "frames 1"));
	}

	[Fact]
	public void SelectYourCarLoadsLevelSelection()
	{
		// At 1920x1200 the click is scaled by 1.5, and it hits the button only if the GUI matrix
		// scales it back the same way.
		Assert.StartsWith("scene LevelSelection loaded", Run("screen 1920 1200", "menu", "click Play", "click Selectyourcar"));
	}

	[Fact]
	public void MoreAndRateUsOpenTheStorePages()
	{
		Run("menu", "click More", "click RateUs");
		Assert.Matches("open https://play.google.com/store/apps/developer\\?id=Example%20Studio.*\nopen https://play.google.com/store/apps/developer\\?id=com.examplestudio", output.ToString());
	}

	[Fact]
	public void ExitQuits()
	{
		Assert.Equal("the game has quit", Run("menu", "click Exit"));
		Assert.True(host.Quit);
	}

	[Fact]
	public void LevelStartSavesRestartAndPositionAndZeroesTheCounters()
	{
		for(int n = 1; n <= 8; n++)
		{
			foreach(FieldInfo f in Host.Levels[n - 1].GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if(f.FieldType == typeof(int))
				{
					// Every public static int is set to 5 first, so the zeros below prove that
					// Start reset them.
					f.SetValue(null, 5);
				}
			}
			PositionScript.pos = PositionScriptAICAR2.pos2 = PositionScriptAICAR3.pos3 = PositionScriptAICAR4.pos4 = PositionScriptAICAR5.pos5 = PositionScriptAICAR6.pos6 = 5;
			string shown = Run("pref Position 0", "pref Restart 0", "race " + n);
			Assert.Contains("Position:7/7 Lap:1/" + Laps[n - 1] + " |", shown);
			Assert.Contains("finishes 0 |", shown);
			// Starting level n saves Position n-1 and Restart n.
			Assert.Matches(" Position=" + (n - 1) + " .*Restart=" + n + "\\b", shown);
			Assert.Equal(0, (int)Host.Levels[n - 1].GetField(n == 2 ? "posmycar2" : "posmycar").GetValue(null));
			Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { PositionScript.pos, PositionScriptAICAR2.pos2, PositionScriptAICAR3.pos3, PositionScriptAICAR4.pos4, PositionScriptAICAR5.pos5, PositionScriptAICAR6.pos6 });
		}
	}

	[Fact]
	public void CarsCountCheckpointsAndAIFinishesRaiseBothFinishCounters()
	{
		// PositionExit is static and other tests raise it, so only the increase is checked.
		int before = PositionScriptMyCar.PositionExit;
		Run("race 3", "pass 0 7");
		for(int car = 1; car <= 6; car++)
		{
			// AI car i passes i checkpoints and then finishes.
			Run("pass " + car + " " + car, "finish " + car);
		}
		Assert.Equal(new[] { 7, 1, 2, 3, 4, 5, 6 }, new[] { PositionScriptMyCar2.posmycar, PositionScript.pos, PositionScriptAICAR2.pos2, PositionScriptAICAR3.pos3, PositionScriptAICAR4.pos4, PositionScriptAICAR5.pos5, PositionScriptAICAR6.pos6 });
		Assert.Equal(6, PositionScriptMyCar2.PositionExit3);
		Assert.Equal(before + 6, PositionScriptMyCar.PositionExit);
	}

	[Fact]
	public void HudShowsPlaceAndLapScaledToTheScreen()
	{
		Run("screen 640 400");
		for(int n = 1; n <= 8; n++)
		{
			// The matrix is cleared, so 0.5 (640/1280) proves the HUD set it this frame.
			GUI.matrix = new Matrix4x4();
			Assert.Contains("Position:3/7 Lap:1/" + Laps[n - 1] + " |", Run("race " + n, "pass 1 30", "pass 2 30", "pass 0 20", "frames 1"));
			Assert.Equal(new[] { 0.5f, 0.5f }, new[] { GUI.matrix.m00, GUI.matrix.m11 });
			if(n == 1)
			{
				// Level 1 also ranks AI car 2, tied with car 1 for the lead: the lower place, 2.
				Assert.Equal(2, PositionScriptAICAR2.PositionAicar2);
			}
		}
		// Screen is static, so the layout size is restored for later tests.
		Run("screen 1280 800");
	}

	[Fact]
	public void LapChangesPastEach447Checkpoints()
	{
		for(int n = 2; n <= 8; n++)
		{
			Run("race " + n);
			for(int lap = 1; lap < Laps[n - 1]; lap++)
			{
				// The 447th pass still shows lap 1 and the 448th shows lap 2; each later lap
				// changes at another 447.
				Assert.Contains("Lap:" + lap + "/" + Laps[n - 1] + " |", Run("pass 0 " + (lap == 1 ? 447 : 446)));
				Assert.Contains("Lap:" + (lap + 1) + "/" + Laps[n - 1] + " |", Run("pass 0 1"));
			}
		}
	}

	[Fact]
	public void WinInTheLastWinningPlaceSavesTheFlagsAndLoadsNextLevel()
	{
		for(int n = 1; n <= 8; n++)
		{
			foreach(string flag in Flags[n - 1])
			{
				// Flags are cleared first, so "=1" shows that this win saved them.
				Run("pref " + flag + " 0");
			}
			string shown = FinishInPlace(n, WinPlace[n - 1]);
			Assert.StartsWith("scene NextLevel loaded", shown);
			foreach(string flag in Flags[n - 1])
			{
				Assert.Contains(flag + "=1", shown);
			}
		}
	}

	[Fact]
	public void LoseInTheFirstLosingPlaceLoadsGameOverPastTheFinishBound()
	{
		for(int n = 1; n <= 8; n++)
		{
			Assert.StartsWith("race " + n, FinishInPlace(n, WinPlace[n - 1] + 1));
			for(int i = 0; i < Bound[n - 1]; i++)
			{
				// i % 6 + 1 cycles the finishes through AI cars 1-6.
				Assert.StartsWith("race " + n, Run("finish " + (i % 6 + 1)));
			}
			Assert.StartsWith("scene GameOver loaded", Run("finish 1"));
		}
		// Level 5 wins in place 2, so finishing there past the bound does not lose as well.
		Run("race 5", "pass 1 2237", "pass 0 2235");
		for(int i = 0; i <= Bound[4]; i++)
		{
			Run("finish 1");
		}
		// The player reaches 2236, one past level 5's 2235 total, behind car 1's 2237, so the
		// place is 2.
		Assert.StartsWith("scene NextLevel loaded", Run("pass 0 1"));
	}

	[Fact]
	public void SlowMotionAndTheCameraTurnedOnAfterIt()
	{
		for(int n = 1; n <= 8; n++)
		{
			foreach(int camera in new[] { 1, 2, 0 })
			{
				// The Camera pref is set before slow motion starts, and it decides which camera
				// comes back on afterwards.
				string shown = Run("race " + n, "pref Camera " + camera, "enter SlowMo");
				Assert.Contains("timeScale 0.3 | cameras on: Slowmocam |", shown);
				shown = Run("leave SlowMo");
				Assert.Contains("timeScale 1 |", shown);
				if(n > 5 || camera != 0)
				{
					Assert.Equal(n > 5 || camera == 1 ? "Rccmain" : "Secondary", Cameras(shown));
				}
				else
				{
					Assert.DoesNotMatch("Rccmain|Secondary", Cameras(shown));
				}
			}
		}
	}

	[Fact]
	public void CoinsAddToCollectedCoinsInLevels1To4()
	{
		for(int n = 1; n <= 4; n++)
		{
			// The expected count is worked out before Run, because arguments are evaluated left to
			// right.
			Assert.Contains("coins " + (DontDestroy.CollectedCoins + 1) + " |", Run("race " + n, "coin"));
		}
	}

	[Fact]
	public void CrashWithAnAICarSetsTheFlagAndClearsOnce()
	{
		for(int n = 1; n <= 8; n++)
		{
			// Set again for each level so that each crash has to clear it.
			AICarScript.once = true;
			Assert.Contains("crash True", Run("race " + n, "crash"));
			Assert.False(AICarScript.once);
		}
	}
}
