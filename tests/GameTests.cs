using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep their scene in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the scene as the start program does, then taps and runs frames, reading back
/// the labels drawn, the sprites and what was stored or printed.
/// </summary>
public class GameTests : IDisposable
{
	const float frame = 1/60.0f;
	/// <summary>
	/// The real console writer is kept here so Dispose can put it back after the constructor
	/// redirects output.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly StringWriter printed = new StringWriter();

	public GameTests(){
		Console.SetOut(printed);
		// DeleteAll also deletes the prefs file beside the build output, so a best score saved by
		// an earlier test is not read back.
		PlayerPrefs.DeleteAll();
	}

	public void Dispose(){
		Console.SetOut(console);
	}

	static void start(){
		Program.loadScene();
		// One second of frames lets the start-up tweens run before anything is tapped.
		PlayerLoop.Run(1);
	}

	static SpriteRenderer sprite(string name){
		return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().First(s => s.gameObject.name == name);
	}

	static void tap(string name){
		Vector3 centre = sprite(name).transform.position;
		PlayerLoop.Tap(centre.x, centre.y);
		// The 1.5 seconds of frames after the tap let the button's animations end before the next
		// check.
		PlayerLoop.Run(1.5f);
	}

	static void play(){
		tap("retry");
	}

	// OnGUI draws the seven numbers first and the bottom label last; the top labels by height.
	static string[] numbers(){ return GUI.drawn.Take(7).Select(l => l.text).ToArray(); }
	/// <summary>
	/// Labels are matched by the exact y of their rect, so these heights must equal what the game
	/// passes to GUI.Label; the best label, for example, sits at 960*0.375 = 360.
	/// </summary>
	static string label(float y){ return GUI.drawn.First(l => l.position.y == y).text; }
	static string topLabel(){ return label(Screen.height*0.15f); }
	static string topValue(){ return label(Screen.height*0.25f); }
	static string best(){ return label(Screen.height*0.375f); }
	static string bottomLabel(){ return GUI.drawn.Last().text; }
	static float timeLeft(){ return float.Parse(topValue()); }
	static Color numberColor(){ return GUI.drawn[0].style.normal.textColor; }

	static void tapNumber(int n, float wait = 0.45f){
		var l = GUI.drawn.Take(7).First(d => d.text == n.ToString());
		// The tap lands on the label rect's top-left corner, with y flipped from GUI coordinates
		// to screen pixels: a label at y 300 is tapped at 960 - 300 = 660.
		PlayerLoop.Tap(l.position.x, Screen.height - l.position.y);
		PlayerLoop.Run(wait);
	}

	static SpriteRenderer litBonus(){
		// A bonus egg counts as lit only at full alpha; an eggTime sprite with any lower alpha
		// counts as hidden.
		return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().FirstOrDefault(s => s.gameObject.name.StartsWith("eggTime") && s.color.a == 1);
	}

	static float distance(Color c, Color d){
		// Alpha is left out, so only the red, green and blue gaps are summed.
		return Math.Abs(c.r-d.r) + Math.Abs(c.g-d.g) + Math.Abs(c.b-d.b);
	}

	[Fact]
	public void firstScreenShowsPlayAndStoredBest(){
		PlayerPrefs.SetInt("eggs.hiscore", 12);
		start();
		Assert.Equal("play", sprite("retry").sprite.name);
		Assert.Equal(1, sprite("retry").transform.localScale.x);
		Assert.All(Enumerable.Range(0, 7), i => Assert.True(sprite("egg" + i).transform.position.y < 0));
		Assert.Equal("best: 12", best());
		Assert.Equal("", topValue());
	}

	[Fact]
	public void roundReplacesTappedNumbersAndEndsOnWrongTap(){
		PlayerPrefs.SetInt("eggs.hiscore", 2);
		start();
		play();
		tapNumber(1);
		tapNumber(2);
		tapNumber(4);
		Assert.Equal(new[]{ "score", "2", "best: 2" }, new[]{ topLabel(), topValue(), best() });
		tap("btnLeaderboard");
		Assert.Contains("leaderboard YOUR_GOOGLE_LEADERBOARD_ID: no score posted", printed.ToString());

		play();
		Assert.Equal(Enumerable.Range(1, 7).Select(n => n.ToString()), numbers().OrderBy(int.Parse));
		for(int n=1;n<=7;n++){
			tapNumber(n);
		}
		Assert.Equal(Enumerable.Range(8, 7).Select(n => n.ToString()), numbers().OrderBy(int.Parse));
		tapNumber(9);
		Assert.Equal(new[]{ "score", "7", "best: 7" }, new[]{ topLabel(), topValue(), best() });
		Assert.Equal(7, PlayerPrefs.GetInt("eggs.hiscore", 0));
		tap("btnLeaderboard");
		Assert.Contains("leaderboard YOUR_GOOGLE_LEADERBOARD_ID: best 7", printed.ToString());
	}

	[Fact]
	public void clockStartsWithFirstTapAndEndsRoundAtZero(){
		start();
		play();
		PlayerLoop.Run(2);
		Assert.Equal("30:00", topValue());
		tapNumber(1, 1);
		// The first tap starts the clock, and the one-second wait after it leaves 29 seconds,
		// within 0.05.
		Assert.Equal(29, timeLeft(), 0.05);
		PlayerLoop.Run(28.5f);
		Assert.Equal("time left", topLabel());
		PlayerLoop.Run(1);
		Assert.Equal(new[]{ "score", "1" }, new[]{ topLabel(), topValue() });
	}

	[Fact]
	public void bonusEggAddsThreeSecondsAndHidesOnAnyTap(){
		start();
		play();
		int n = 1;
		while(litBonus() == null){
			tapNumber(n++);
		}
		Assert.InRange(n - 1, 8, 11);
		SpriteRenderer bonus = litBonus();
		float before = timeLeft();
		PlayerLoop.Tap(bonus.transform.position.x, bonus.transform.position.y);
		PlayerLoop.Run(frame);
		// The tap's frame and the extra frame each take one frame off the added 3 seconds, hence
		// before + 3 - 2*frame.
		Assert.Equal(before + 3 - 2*frame, timeLeft(), 0.02);
		Assert.Null(litBonus());

		PlayerLoop.Run(0.45f);
		while(litBonus() == null){
			tapNumber(n++);
		}
		tapNumber(n);
		Assert.Null(litBonus());
		Assert.Equal("time left", topLabel());
	}

	[Fact]
	public void twentiethCorrectTapAddsAFifthOfTimeLeft(){
		start();
		play();
		for(int n=1;n<20;n++){
			tapNumber(n);
		}
		Assert.DoesNotContain("bonus", bottomLabel());
		// The fifth is taken of the time left after the tap's own frame; with 20 s then, the clock
		// reads 20*1.2 - 1/60, about 23.98 s, after the one-frame wait.
		float before = timeLeft() - frame;
		tapNumber(20, frame);
		Assert.Equal(before * 1.2f - frame, timeLeft(), 0.02);
		Assert.StartsWith("bonus time: +", bottomLabel());
		// Substring(13) skips the 13 characters of "bonus time: +", and TrimEnd drops the trailing
		// s, leaving the seconds added.
		Assert.Equal(before * 0.2f, float.Parse(bottomLabel().Substring(13).TrimEnd('s')), 0.01);
	}

	[Fact]
	public void underFiveSecondsCorrectTapFlashesUntilRoundEnds(){
		Color alert = new Color(253/255.0f, 71/255.0f, 77/255.0f);
		start();
		play();
		// The 25.5-second wait after the first tap brings the clock under five seconds before the
		// next tap.
		tapNumber(1, 25.5f);
		Color main = Camera.main.backgroundColor;
		Assert.Equal(main, numberColor());
		tapNumber(2);
		Assert.True(distance(Camera.main.backgroundColor, alert) < distance(main, alert));
		Assert.True(distance(numberColor(), alert) < distance(main, alert));
		PlayerLoop.Run(6);
		Assert.Equal("score", topLabel());
		Assert.Equal(main, Camera.main.backgroundColor);
		Assert.Equal(main, numberColor());

		// A wrong tap under 5 s ends the round without starting a flash.
		play();
		tapNumber(1, 25.5f);
		main = Camera.main.backgroundColor;
		// After 1 the next number is 2, so tapping the largest one shown is a wrong tap.
		tapNumber(numbers().Max(n => int.Parse(n)), 6);
		Assert.Equal("score", topLabel());
		Assert.Equal(main, Camera.main.backgroundColor);
	}

	[Fact]
	public void settingsTurnSoundOffAndOpenMoreGames(){
		start();
		tap("btnSettings");
		Assert.Equal(Screen.height*0.5f, sprite("btnSound").transform.position.y);
		Assert.Equal(0, sprite("retry").transform.localScale.x);
		Assert.Contains("sound: clipScore", printed.ToString());

		tap("btnSound");
		Assert.Equal(0, PlayerPrefs.GetInt("eggs.sound", 1));
		Assert.Equal("soundoff", sprite("btnSound").sprite.name);
		printed.GetStringBuilder().Clear();
		tap("btnMoreGames");
		Assert.Contains("open: http://www.melbetor.com/more", printed.ToString());

		tap("btnBack");
		Assert.DoesNotContain("sound:", printed.ToString());
		Assert.Equal(Screen.height*1.5f, sprite("btnSound").transform.position.y);
		Assert.Equal(1, sprite("retry").transform.localScale.x);
	}

	[Fact]
	public void leaderboardButtonShowsGameLeaderboard(){
		start();
		tap("btnLeaderboard");
		Assert.Contains("leaderboard YOUR_GOOGLE_LEADERBOARD_ID", printed.ToString());
	}

	[Fact]
	public void interstitialShowsOnEleventhRoundAndElevenLater(){
		start();
		var shownAfter = Enumerable.Range(1, 22).Where(round => {
			// Splitting on the message gives one more piece for each interstitial line printed, so
			// a larger count after the round means an ad was shown in it.
			int before = printed.ToString().Split("interstitial shown").Length;
			play();
			// Tapping 2 before 1 is a wrong tap, so each round ends at once.
			tapNumber(2, 1.5f);
			return printed.ToString().Split("interstitial shown").Length > before;
		});
		Assert.Equal(new[]{ 11, 22 }, shownAfter.ToArray());
	}

	[Fact]
	public void startProgramTakesTypedCommands(){
		Program.loadScene();
		// Lines after quit are never read, so the last show prints nothing, which the Single
		// assertion checks; "fly" is an unknown command and prints the help line.
		Program.run(new StringReader("wait 1\ntap 320 336\nwait 1\nshow\nfly\nquit\nshow"));
		string output = printed.ToString();
		Assert.Contains("label \"time left\" at 320,816", output);
		Assert.Contains("sprite egg0 at 250,480 size 120x130 alpha 1", output);
		Assert.Contains("commands: tap X Y, wait S, show, quit", output);
		Assert.Single(output.Split('\n'), line => line.StartsWith("label \"time left\""));
	}
}
