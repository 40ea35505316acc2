using UnityEngine;
using Xunit;

public class PainterCameraTests
{
	// A 4x2 target on a 1280x720 screen: the largest view is max(1, 2 * 720/1280) = 1.125.
	private static PainterCamera Make()
	{
		EngineLoop.Reset();
		Screen.SetResolution(1280, 720, false);
		GameObject target = new GameObject("Target");
		target.transform.localScale = new Vector3(4, 2, 1);
		PainterCamera cam = new GameObject("Camera").AddComponent<PainterCamera>();
		cam.transLookAt = target.transform;
		EngineLoop.Step();
		return cam;
	}

	[Fact]
	public void SizeIsClampedBetweenMinAndFit()
	{
		PainterCamera cam = Make();
		cam.viewSize = 0.1f;
		EngineLoop.Step();
		Assert.Equal(0.5f, cam.viewSize);
		cam.viewSize = 9f;
		EngineLoop.Step();
		Assert.Equal(1.125f, cam.viewSize, 3);
		Assert.Equal(1f, cam.viewMaxPercent, 3);
	}

	[Fact]
	public void PositionStaysInsideTheTarget()
	{
		PainterCamera cam = Make();
		cam.viewSize = 0.5f;
		cam.transform.localPosition = new Vector3(10, -10, 0);
		EngineLoop.Step();
		// Half the view is 0.5 high and 0.5 * 16/9 wide.
		Assert.Equal(2f - 0.5f * 1280f / 720f, cam.transform.localPosition.x, 3);
		Assert.Equal(-0.5f, cam.transform.localPosition.y, 3);
	}
}
