using Xunit;

public class HostTests
{
	[Fact]
	public void MenuBGSceneShowsItsFullScreenSprite()
	{
		using (var play = new Play("menuBG_scene"))
		{
			Assert.Contains("Loaded scene menuBG_scene", play.Printed);
			play.Do("wait 1");
			Assert.Contains("sprite Menu/MenuBG 0,0 640x960", play.Do("screen"));
		}
	}
}
