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
	}
}
