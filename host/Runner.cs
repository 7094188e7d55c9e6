// The start program's core: what the Unity player does for the game (scene and prefab tables,
// the frame loop, input from a script) and a text dump of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	public class Runner
	{
		public readonly List<string> Log = new List<string>();
		public Action<string> Output = Console.WriteLine;

		public Runner(string dataDir = null)
		{
			EngineHost.Reset();
			EngineHost.LogSink = line => { Log.Add(line); Output?.Invoke(line); };
			EngineHost.DataPath = dataDir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "game-data");
			Screen.width = 640; Screen.height = 1136;
		}

		// A frame takes at least a millisecond, so the game's worker threads (SpForm's server calls)
		// get wall time to finish in, as they do between a player's frames.
		public void Frames(int n)
		{
			for (int i = 0; i < n && !EngineHost.QuitRequested; i++) { EngineHost.Step(); System.Threading.Thread.Sleep(1); }
		}

		// Screen pixels as Unity counts them: origin at the bottom left.
		public void Down(float x, float y) { Input.PressMouse(new Vector3(x, y, 0)); Frames(1); }
		public void Drag(float x, float y) { Input.MoveMouse(new Vector3(x, y, 0)); Frames(1); }
		public void Up(float x, float y) { Input.ReleaseMouse(new Vector3(x, y, 0)); Frames(1); }
		public void Tap(float x, float y) { Down(x, y); Up(x, y); Frames(1); }
		// Two fingers level about x,y, `from` pixels apart, move to `to` apart over ten frames and lift.
		public void Pinch(float x, float y, float from, float to)
		{
			for (int i = 0; i <= 10; i++)
			{
				float h = (from + (to - from) * i / 10) / 2;
				if (i == 0) { Input.PressMouse(new Vector3(x - h, y, 0)); Input.PressTouch(1, new Vector3(x + h, y, 0)); }
				else { Input.MoveMouse(new Vector3(x - h, y, 0)); Input.MoveTouch(1, new Vector3(x + h, y, 0)); }
				Frames(1);
			}
			Input.ReleaseMouse(new Vector3(x - to / 2, y, 0)); Input.ReleaseTouch(1, new Vector3(x + to / 2, y, 0)); Frames(1);
		}
		// Held for frames frames. On Android the player hands Escape (the Back key) to the app's key handler too.
		public void Key(string name, int frames = 1)
		{
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
			bririlin.unity.ui.IApplication app = k == KeyCode.Escape ? bririlin.unity.ui.IApplication.getCurrentApp() : null;
			app?.dispatchKeyEvent(new android.view.KeyEvent(android.view.KeyEvent.ACTION_DOWN, android.view.KeyEvent.KEYCODE_BACK));
			Input.PressKey(k); Frames(frames);
			app?.dispatchKeyEvent(new android.view.KeyEvent(android.view.KeyEvent.ACTION_UP, android.view.KeyEvent.KEYCODE_BACK));
			Input.ReleaseKey(k); Frames(1);
		}

		public void Run(TextReader script)
		{
			string line;
			while ((line = script.ReadLine()) != null && !EngineHost.QuitRequested) Command(line);
		}

		public void Command(string line)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
			switch (w[0])
			{
				case "tap": Tap(f(1), f(2)); break;
				case "down": Down(f(1), f(2)); break;
				case "drag": Drag(f(1), f(2)); break;
				case "up": Up(f(1), f(2)); break;
				case "pinch": Pinch(f(1), f(2), f(3), f(4)); break;
				case "key": Key(w[1], w.Length > 2 ? int.Parse(w[2]) : 1); break;
				case "wait": Frames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
				case "dump": Output?.Invoke(Dump()); break;
				case "type": // the player types into the open keyboard and presses Done
					TouchScreenKeyboard.Type(line.Trim().Length > 4 ? line.Trim().Substring(5) : ""); Frames(1); break;
				default: throw new ArgumentException("unknown command: " + line);
			}
		}

		static string P(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##})", v.x, v.y); }

		// The screen as text: active sprites, texts and what the last OnGUI pass drew.
		public string Dump()
		{
			var sb = new StringBuilder();
			sb.AppendLine("== frame " + Time.frameCount + " scene " + EngineHost.ActiveScene);
			foreach (GameObject g in EngineHost.AllActive())
			{
				foreach (SpriteRenderer r in g.GetComponents<SpriteRenderer>())
					if (r.enabled) sb.AppendLine("sprite " + g.name + " " + (r.sprite == null ? "-" : r.sprite.name) + " " + P(g.transform.position));
				foreach (GUIText t in g.GetComponents<GUIText>())
					if (t.enabled) sb.AppendLine("text " + g.name + " \"" + t.text + "\" " + P(g.transform.position));
			}
			foreach (string l in EngineHost.GuiLog) sb.AppendLine("gui " + l);
			if (TouchScreenKeyboard.OpenText != null) sb.AppendLine("keyboard \"" + TouchScreenKeyboard.OpenText + "\"");
			return sb.ToString();
		}
	}
}
