// The start program: it plays the host's part that Unity plays, setting up what the game's scene
// holds (the main camera and one object carrying GameScene with its clips), then running frames
// on the engine stand-in and turning typed commands into taps.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	const string commands = "commands: tap X Y, wait S, show, quit";

	static void Main(){
		loadScene();
		run(Console.In);
	}

	/// <summary>
	/// Sets the scene up and runs its first frame, in which GameScene starts.
	/// </summary>
	public static void loadScene(){
		PlayerLoop.Clear();
		new GameObject("Main Camera").AddComponent<Camera>();
		GameScene game = new GameObject("GameScene").AddComponent<GameScene>();
		game.clipDrop = new AudioClip{ name = "clipDrop" };
		game.clipScore1 = new AudioClip{ name = "clipScore1" };
		game.clipScore2 = new AudioClip{ name = "clipScore2" };
		game.clipScore3 = new AudioClip{ name = "clipScore3" };
		game.clipScore4 = new AudioClip{ name = "clipScore4" };
		game.clipScore5 = new AudioClip{ name = "clipScore5" };
		PlayerLoop.Frame(1/60.0f);
	}

	/// <summary>
	/// Reads one command a line until quit or the end of input.
	/// </summary>
	public static void run(TextReader input){
		string line;
		while((line = input.ReadLine()) != null && line.Trim() != "quit"){
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x, y, seconds;
			if(words.Length == 3 && words[0] == "tap" && number(words[1], out x) && number(words[2], out y)){
				PlayerLoop.Tap(x, y);
			}else if(words.Length == 2 && words[0] == "wait" && number(words[1], out seconds)){
				PlayerLoop.Run(seconds);
			}else if(words.Length == 1 && words[0] == "show"){
				show();
			}else{
				Console.WriteLine(commands);
			}
		}
	}

	static bool number(string word, out float value){
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// Prints the labels drawn in the last frame and the sprites on screen, each with its centre
	/// in the coordinates that tap takes.
	/// </summary>
	static void show(){
		foreach(var label in GUI.drawn){
			if(label.text != string.Empty){
				Console.WriteLine("label \"" + label.text.Replace("\n", " ") + "\" at " + point(label.position.x + label.position.width*0.5f, Screen.height - label.position.y - label.position.height*0.5f));
			}
		}
		foreach(SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()){
			Vector3 centre = sprite.transform.position;
			float width = sprite.sprite.texture.width*sprite.transform.localScale.x;
			float height = sprite.sprite.texture.height*sprite.transform.localScale.y;
			if(width > 0 && height > 0 && Math.Abs(centre.x - Screen.width*0.5f) < (Screen.width + width)*0.5f && Math.Abs(centre.y - Screen.height*0.5f) < (Screen.height + height)*0.5f){
				Console.WriteLine("sprite " + sprite.gameObject.name + " at " + point(centre.x, centre.y) + " size " + point(width, height).Replace(",", "x") + " alpha " + sprite.color.a.ToString("0.##", CultureInfo.InvariantCulture));
			}
		}
	}

	static string point(float x, float y){
		return Math.Round(x).ToString(CultureInfo.InvariantCulture) + "," + Math.Round(y).ToString(CultureInfo.InvariantCulture);
	}
}
