// The program's start: the Player loads scene 0 and runs frames.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlayerRunsTheFramesAndEnds()
	{
		Game.Start(0);
		Assert.Equal(0, Program.Main(new[] { "5" }));
		Assert.True(Time.frameCount >= 5);
	}
}
