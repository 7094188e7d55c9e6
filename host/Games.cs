// The scene and prefab tables of the two games: what the editor-made scenes hold that the code
// finds by name, with the inspector fields the code never assigns. Only what the code looks up.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Games
	{
		public static Runner Start(string game, string dataDir = null)
		{
			var r = new Runner(dataDir);
			switch (game)
			{
				case "catjump": CatJump(); break;
				case "park": Park(); break;
				default: throw new ArgumentException("unknown game: " + game + " (catjump or park)");
			}
			return r;
		}

		// The camera, with the scene's other camera components before CameraManager, whose Start
		// sets the view last.
		static GameObject MainCamera(params Type[] components)
		{
			var cam = new GameObject("Main Camera", typeof(Camera));
			foreach (Type t in components) cam.AddComponent(t);
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<CameraManager>().BaseScreenWidth = 320;
			return cam;
		}

		// The cat-jump game starts at its Boot scene, whose BootForm runs the launch; the billing
		// listener, found by name from every scene, lives there and is kept across scenes.
		static void CatJump()
		{
			CatJumpMenus();
			EngineHost.Scenes["Boot"] = () => { MainCamera(); new GameObject("BootForm", typeof(BootForm2)); new GameObject("MyGoogleIABEventListener", typeof(MyGoogleIABEventListener)); };
			EngineHost.LoadSceneNow("Boot");
		}

		// The park game's scene holds its camera, whose MyCamera draws the frame rate and the toasts,
		// and its application object.
		static void Park()
		{
			EngineHost.Scenes["Park"] = () => { new GameObject("Main Camera", typeof(Camera), typeof(MyCamera)).tag = "MainCamera"; new GameObject("FormMain", typeof(form.FormMain)); };
			EngineHost.LoadSceneNow("Park");
		}
	}
}
