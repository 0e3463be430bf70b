using Xunit;

public class SmokeTests
{
	[Fact]
	public void Starts()
	{
		Game game = new Game();
		string output = game.Run("show");
		Assert.Contains("Coin: 0", output);
	}
}
