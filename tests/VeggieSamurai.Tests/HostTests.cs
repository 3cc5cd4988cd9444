using System;
using System.IO;
using Xunit;

public class HostTests
{
	[Fact]
	public void MenuBGSceneShowsItsFullScreenSprite()
	{
		var data = Path.Combine(Path.GetTempPath(), "vs-host-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("VS_DATA_DIR", data);
		try
		{
			var session = new Host.Session("menuBG_scene");
			Assert.Contains("Loaded scene menuBG_scene", session.Take());
			session.Do("wait 1");
			Assert.Contains("sprite Menu/MenuBG 0,0 640x960", session.Do("screen"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("VS_DATA_DIR", null);
			if (Directory.Exists(data)) Directory.Delete(data, true);
		}
	}
}
