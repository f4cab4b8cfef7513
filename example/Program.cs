/*
 * Runs the car game's scripts from text commands, one per input line, and answers each with one
 * status line. Run checks a command, then builds a scene, sets a click or sends a trigger or
 * collision to a car. It then runs one Frame and returns Show's summary. LoadMenu and LoadRace
 * fill the scene list and call Begin, which sends Awake and then Start. The fields level, scene,
 * menu and cameras describe the current scene. The static GUI, Application, PlayerPrefs, Time and
 * Screen classes carry what the scripts drew, asked for or saved. When Show sees a scene load or
 * quit request, it ends the scene, and Quit stops Main's loop.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the scripts in src/: builds the menu or a race level, runs frames
/// (Update, then OnGUI, on every script) and feeds clicks and trigger hits, one command a line.
/// </summary>
public class Host {

	/// <summary>The player's car script of levels 1-8.</summary>
	public static readonly Type[] Levels = { typeof(PositionScriptMyCar), typeof(PositionScriptMyCar1), typeof(PositionScriptMyCar2),
		typeof(PositionScriptMyCar3), typeof(PositionScriptMyCar4), typeof(PositionScriptMyCar5), typeof(PositionScriptMyCar6), typeof(PositionScriptMyCar7) };

	/// <summary>
	/// AI scripts in car order: index i goes to AICar(i+1), so AICar1 gets PositionScript.
	/// </summary>
	static readonly Type[] AICars = { typeof(PositionScript), typeof(PositionScriptAICAR2), typeof(PositionScriptAICAR3),
		typeof(PositionScriptAICAR4), typeof(PositionScriptAICAR5), typeof(PositionScriptAICAR6) };

	/// <summary>
	/// Set by Show once a script has called Application.Quit; Main stops reading input after that.
	/// </summary>
	public bool Quit;

	/// <summary>
	/// 1-8 during a race and 0 for the menu or no scene; Drive commands and Show's race branch
	/// depend on it.
	/// </summary>
	int level;
	/// <summary>
	/// Null when no scene is loaded; Add appends in creation order, which fixes Send's call order
	/// and the indexes Drive uses.
	/// </summary>
	List<GameObject> scene;
	MainMenu menu;
	GameObject[] cameras;

	static void Main()
	{
		Host host = new Host();
		string line;
		// End of input also stops the loop.
		while(!host.Quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(host.Run(line));
		}
	}

	/// <summary>Carries out one command and returns the line that tells what the scene shows.</summary>
	public string Run(string line)
	{
		// Runs of spaces collapse, and an empty line gives the command "", which falls through to
		// unknown.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = w.Length > 0 ? w[0] : "";
		int n = 0;
		if(command == "menu")
		{
			LoadMenu();
		}
		else if(command == "race" && w.Length == 2 && int.TryParse(w[1], out n) && n >= 1 && n <= 8)
		{
			// Only 1-8 are accepted, because LoadRace indexes Levels[n - 1].
			LoadRace(n);
		}
		else if(command == "pref" && w.Length == 3 && int.TryParse(w[2], out n))
		{
			// Writes a saved int directly, for example "pref Camera 2", and the usual trailing
			// frame still runs.
			PlayerPrefs.SetInt(w[1], n);
		}
		else if(command == "screen" && w.Length == 3 && int.TryParse(w[1], out Screen.width) && int.TryParse(w[2], out Screen.height))
		{
		}
		else if(command == "frames" && w.Length == 2 && int.TryParse(w[1], out n))
		{
			if(scene == null)
			{
				return "frames need a scene: load one with menu or race N";
			}
			// Runs n frames and shows the result without the extra frame that other commands get;
			// n of 0 or less runs none.
			for(int i = 0; i < n && scene != null; i++)
			{
				Frame();
			}
			return Show();
		}
		else if(command == "click" && w.Length == 2)
		{
			// "click Play" looks up the public field PlayR; the name match is case-sensitive.
			FieldInfo field = typeof(MainMenu).GetField(w[1] + "R");
			if(menu == null || field == null)
			{
				return menu == null ? "click needs the menu" : "no button " + w[1];
			}
			Rect r = (Rect)field.GetValue(menu);
			// Aims at the button's centre, scaled from the 1280x800 layout: PlayR (490,250,300,90)
			// at 1920x1200 gives (960, 442.5), and GUI.Button divides this by the GUI matrix scale
			// to test it.
			GUI.click = new Vector3((r.x + r.width / 2) * Screen.width / 1280f, (r.y + r.height / 2) * Screen.height / 800f, 0);
		}
		else if(command == "pass" || command == "finish" || command == "enter" || command == "leave" || command == "coin" || command == "crash")
		{
			if(level == 0)
			{
				return command + " needs a race: load one with race N";
			}
			if(!Drive(w))
			{
				return "unknown command: " + line;
			}
		}
		else
		{
			return "unknown command: " + line;
		}
		// Every accepted command except frames gets exactly one frame, so a click or trigger takes
		// effect before Show reports; a click that no button took is then dropped.
		if(scene != null)
		{
			Frame();
		}
		return Show();
	}

	void LoadMenu()
	{
		// A new list drops the old objects, which then get no more messages.
		scene = new List<GameObject>();
		level = 0;
		GameObject camera = Add("Camera");
		camera.AddComponent<AudioSource>();
		GameObject rig = Add("Rig");
		rig.transform.position = new Vector3(0, 5, -20);
		menu = rig.AddComponent<MainMenu>();
		// Rects are in the 1280x800 layout that the click branch scales from.
		menu.MainMenuBackR = new Rect(0, 0, 1280, 800);
		menu.PlayR = new Rect(490, 250, 300, 90);
		menu.MoreR = new Rect(490, 360, 300, 90);
		menu.RateUsR = new Rect(490, 470, 300, 90);
		menu.ExitR = new Rect(490, 580, 300, 90);
		menu.BackR = new Rect(40, 355, 150, 90);
		menu.NextR = new Rect(1090, 355, 150, 90);
		menu.SelectyourcarR = new Rect(490, 680, 300, 90);
		menu.MainMenuBackS = menu.PlayS = menu.MoreS = menu.RateUsS = menu.ExitS = menu.BackS = menu.NextS = menu.SelectyourcarS = new GUIStyle();
		// Car 1 stands at Target[7] and cars 2-8 at Target[0]-Target[6], ten units apart.
		menu.Target = new Transform[8];
		for(int i = 0; i < 8; i++)
		{
			menu.Target[i] = Add("Car" + ((i + 1) % 8 + 1)).transform;
			menu.Target[i].position = new Vector3(((i + 1) % 8) * 10, 0, 0);
		}
		menu.speed = 20;
		menu.camera = camera;
		menu.Car1 = menu.Target[7].gameObject;
		// Begin comes last, so Awake and Start see every field set above.
		Begin();
	}

	void LoadRace(int n)
	{
		scene = new List<GameObject>();
		menu = null;
		level = n;
		GameObject car = Add("MyCar");
		// The order gives scene[1]-scene[3], and only Secondary starts inactive.
		cameras = new[] { Add("Slowmocam"), Add("Rccmain"), Add("Secondary") };
		cameras[2].SetActive(false);
		// AddComponent<T> needs a type known at compile time, so reflection binds it to the
		// level's script; race 3 gets PositionScriptMyCar2.
		MonoBehaviour script = (MonoBehaviour)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(Levels[n - 1]).Invoke(car, null);
		Inspector(script, "PositionR", new Rect(20, 20, 200, 50));
		Inspector(script, "LapR", new Rect(20, 80, 200, 50));
		Inspector(script, "PositionS", new GUIStyle());
		Inspector(script, "LapS", new GUIStyle());
		Inspector(script, "PositionsArray", new int[7]);
		Inspector(script, "Slowmocam", cameras[0]);
		Inspector(script, "Rccmain", cameras[1]);
		Inspector(script, "Secondary", cameras[2]);
		// The AI cars become scene[4]-scene[9], which Drive's index 3 + carIndex relies on.
		for(int i = 0; i < 6; i++)
		{
			GameObject ai = Add("AICar" + (i + 1));
			ai.tag = "AI";
			typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(AICars[i]).Invoke(ai, null);
		}
		Begin();
	}

	static void Inspector(MonoBehaviour script, string name, object value)
	{
		// Looks only at public fields; a level script that lacks the name is left unchanged.
		FieldInfo field = script.GetType().GetField(name);
		if(field != null)
		{
			field.SetValue(script, value);
		}
	}

	GameObject Add(string name)
	{
		GameObject o = new GameObject(name);
		scene.Add(o);
		return o;
	}

	/// <summary>Awake, then Start, on each script of the scene, as the engine does on loading.</summary>
	void Begin()
	{
		// Clears requests left over from the last scene, so Show does not end the new scene at
		// once.
		Application.levelToLoad = null;
		Application.quit = false;
		// Awake reaches every object before Start reaches any.
		Send("Awake", null);
		Send("Start", null);
	}

	void Send(string message, object value)
	{
		foreach(GameObject o in scene)
		{
			o.SendMessage(message, value);
		}
	}

	void Frame()
	{
		// Show lists only what this frame drew.
		GUI.drawn.Clear();
		Send("Update", null);
		Send("OnGUI", null);
		GUI.click = null;
	}

	/// <summary>pass CAR N, finish CAR, enter/leave SlowMo, coin and crash: what the physics would report.</summary>
	bool Drive(string[] w)
	{
		int carIndex = 0, count = 1;
		// Car 0 is the player and 1-6 are AI cars; N is how many checkpoint hits to send.
		if(w[0] == "pass" && (w.Length != 3 || !int.TryParse(w[1], out carIndex) || !int.TryParse(w[2], out count) || carIndex < 0 || carIndex > 6))
		{
			return false;
		}
		// Only AI cars can finish; for the other commands carIndex stays 0, so they go to the
		// player's car.
		if(w[0] == "finish" && (w.Length != 2 || !int.TryParse(w[1], out carIndex) || carIndex < 1 || carIndex > 6))
		{
			return false;
		}
		if((w[0] == "enter" || w[0] == "leave") && (w.Length != 2 || w[1] != "SlowMo"))
		{
			return false;
		}
		// carIndex 0 gives scene[0], MyCar; 2 gives scene[5], AICar2.
		GameObject car = scene[carIndex == 0 ? 0 : 3 + carIndex];
		// The trigger object is not added to the scene, so it gets no frames or messages.
		GameObject other = new GameObject(w[0] == "finish" ? "PositionExit" : w[0] == "pass" ? "Checkpoint" : w[0] == "coin" ? "Coin" : "SlowMo");
		other.tag = w[0] == "pass" ? "Player" : w[0] == "coin" ? "Coins" : "Untagged";
		Collider collider = other.AddComponent<Collider>();
		if(w[0] == "crash")
		{
			// The player's car collides with AICar1.
			car.SendMessage("OnCollisionEnter", new Collision { gameObject = scene[4] });
		}
		else if(w[0] == "leave")
		{
			car.SendMessage("OnTriggerExit", collider);
		}
		else
		{
			// All N hits arrive before any frame runs.
			for(int i = 0; i < count; i++)
			{
				car.SendMessage("OnTriggerEnter", collider);
			}
		}
		return true;
	}

	/// <summary>One line of what the scene shows; after a frame that loaded a scene, which one.</summary>
	string Show()
	{
		// A quit request wins over everything else.
		if(Application.quit)
		{
			Quit = true;
			return "the game has quit";
		}
		if(scene != null && Application.levelToLoad != null)
		{
			// With no scene, frames and the other commands that need a scene refuse until menu or
			// race N is run.
			scene = null;
			menu = null;
			level = 0;
			return "scene " + Application.levelToLoad + " loaded (not part of the project) | saved " + Saved();
		}
		if(scene == null)
		{
			return "no scene loaded | saved " + Saved();
		}
		List<string> drawn = new List<string>();
		foreach(GUI.Drawn d in GUI.drawn)
		{
			// An empty text is named by the MainMenu rect it was drawn in.
			drawn.Add(d.text != "" ? d.text : ButtonName(d.rect));
		}
		if(menu != null)
		{
			return "menu: drew " + string.Join(" ", drawn) + " | Car " + PlayerPrefs.GetInt("Car") + " | rig at " + menu.transform.position + " facing " + menu.transform.forward;
		}
		List<string> active = new List<string>();
		foreach(GameObject c in cameras)
		{
			if(c.activeSelf)
			{
				active.Add(c.name);
			}
		}
		object crash = Levels[level - 1].GetField("crash").GetValue(null);
		// Level 1 reads PositionExit; level 3 reads PositionExit3.
		object finishes = Levels[level - 1].GetField(level == 1 ? "PositionExit" : "PositionExit" + level).GetValue(null);
		return "race " + level + ": " + string.Join(" ", drawn) + " | timeScale " + Time.timeScale + " | cameras on: " + string.Join(" ", active)
			+ " | coins " + DontDestroy.CollectedCoins + " | crash " + crash + " | finishes " + finishes + " | saved " + Saved();
	}

	static string Saved()
	{
		List<string> saved = new List<string>();
		// Keys come out in sorted order.
		foreach(KeyValuePair<string, int> pref in PlayerPrefs.saved)
		{
			saved.Add(pref.Key + "=" + pref.Value);
		}
		return string.Join(" ", saved);
	}

	string ButtonName(Rect r)
	{
		foreach(FieldInfo f in typeof(MainMenu).GetFields())
		{
			if(f.FieldType == typeof(Rect) && ((Rect)f.GetValue(menu)).Equals(r))
			{
				// Cuts the trailing R, so "PlayR" gives "Play".
				return f.Name.Substring(0, f.Name.Length - 1);
			}
		}
		// "?" when no MainMenu Rect field equals the rect.
		return "?";
	}
}
