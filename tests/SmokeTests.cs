using Xunit;

public class SmokeTests
{
	[Fact]
	public void StartShowsMainMenu()
	{
		Play.Start();
		Assert.True(Play.Shows("arcade-button.png"));
	}
}
