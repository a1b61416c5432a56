/*
 * Checks the game through Example.Run snapshots; the constructor runs before each test, loading
 * the level and stepping 20 idle frames so the player has landed.
 */
using UnityEngine;
using Xunit;
using static Example;

public class GameTests
{
	public GameTests()
	{
		Load();
		Run("20");
	}

	[Fact]
	public void WalkingStopsAtTheWall()
	{
		Assert.Contains("velocity 5.00 0.00", Run("30 RightArrow"));
		Assert.Contains("-2.93 0.60 velocity 0.00", Run("100 LeftArrow"));
	}

	[Fact]
	public void JumpingOnlyFromTheGround()
	{
		Assert.Contains("velocity 0.00 4.80", Run("2 UpArrow"));
		Run("10");
		// Gravity removes 9.81 × 0.02 ≈ 0.196 per frame, and 4.80 − 12 × 0.196 ≈ 2.45, so the
		// second UpArrow, pressed in the air, adds nothing.
		Assert.Contains("velocity 0.00 2.45", Run("2 UpArrow"));
	}

	[Fact]
	public void FlippingMirrorsUnlessOverTheRock()
	{
		Run("100 LeftArrow");
		Assert.Contains(" 0.60 velocity", Run("2 Space"));
		Run("30 RightArrow");
		Assert.Contains(" -0.70 velocity 4.60 -4.80", Run("2 UpArrow Space"));
		Assert.Equal(9.81f, Physics2D.gravity.y);
	}

	[Fact]
	public void ReflectionHidesUnderTheSurface()
	{
		Movements player = Object.FindObjectsOfType<Movements>()[0];
		Run("30 RightArrow");
		Assert.Equal(-player.transform.position.y, player.m_reflection.position.y);
		Assert.Contains("reflection False", Run("2 Space"));
		Run("1");
		Assert.Contains("reflection True", Run("2 Space"));
	}

	[Fact]
	public void CameraClosesOnThePlayer()
	{
		Assert.Contains("camera 3.48", Run("60 RightArrow"));
		// After 100 idle frames the camera's x has caught up with the stopped player.
		Assert.Contains("5.38 0.60 velocity 0.00 0.00 camera 5.38", Run("100"));
	}

	[Fact]
	public void FramesAreDistorted()
	{
		Assert.Same(Object.FindObjectsOfType<CameraPostProcess>()[0].m_distortion, Graphics.lastMaterial);
	}

	[Fact]
	public void EndTextShowsNearTheGoal()
	{
		Assert.EndsWith("end False", Run("60 RightArrow"));
		Assert.EndsWith("end True", Run("60 RightArrow"));
	}

	[Fact]
	public void RestartAfterAFlip()
	{
		string start = Run("0");
		Assert.Contains(" -0.60 velocity", Run("20 Space"));
		Run("1 R");
		// Once R restarts the level, 40 frames reproduce the snapshot taken after setup.
		Assert.Equal(start, Run("40"));
	}

	[Fact]
	public void EscapeQuits()
	{
		Run("1 Escape");
		Assert.False(Application.isPlaying);
	}
}
