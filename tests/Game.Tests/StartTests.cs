using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void CatJumpBootSceneSetsUpTheCameraFromTheScreen()
		{
			Runner r = Games.Start("catjump");
			r.Frames(1);
			Camera cam = Camera.main;
			// The layout is 320 wide: 640x1136 shows 568 layout pixels of height, 100 to a unit.
			Assert.Equal(568f / 100 / 2, cam.orthographicSize, 3);
			Assert.Same(cam.GetComponent<CameraManager>(), CameraManager.getInstance());
		}

		[Fact]
		public void ScriptDrivesFramesAndDumpShowsABlinkingText()
		{
			Runner r = Games.Start("catjump");
			var g = new GameObject("PressStart", typeof(GUIText));
			g.guiText.text = "TAP";
			g.AddComponent<GuiTextBlink>();
			var outLines = new System.Collections.Generic.List<string>();
			r.Output = outLines.Add;
			r.Run(new System.IO.StringReader("wait 2\ndump\n# half a second later\nwait 30\ndump\n"));
			outLines.RemoveAll(l => !l.StartsWith("== frame"));
			Assert.Contains("text PressStart \"TAP\"", outLines[0]);
			Assert.Contains("text PressStart \"\"", outLines[1]);
		}
	}
}
