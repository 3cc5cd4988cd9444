using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ShopTests
{
	readonly ITestOutputHelper o;
	public ShopTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		using (var play = new Play("upgrade_scene", 0, "spTotal : 60000"))
		{
			play.Do("wait 2", "drag 300 780 300 380 0.5", "wait 1", "drag 300 780 300 380 0.5", "wait 1", "drag 300 780 300 380 0.5", "wait 1", "drag 300 780 300 380 0.5", "wait 1", "tap 300 610", "wait 0.3", "tap 190 925", "wait 0.5", "tap 400 665", "wait 0.5");
			var cam = Camera.allCameras.First(c => c.name == "Camera" && c.transform.parent.name == "MenuShopText");
			foreach (var g in Engine.Objects.Where(g => g.transform.parent != null && g.transform.parent.name == "MenuShopText" && g.activeInHierarchy))
			{
				var p = cam.WorldToScreenPoint(g.transform.position);
				var mesh = g.GetComponent<MeshFilter>()?.sharedMesh; if (mesh == null || mesh.vertexCount != 4) continue;
				var v = mesh.vertices.Select(x => cam.WorldToScreenPoint(g.transform.TransformPoint(x))).ToList();
				if (g.GetComponent<Renderer>().enabled && v.Count == 4 && 960 - v[0].y > 880) o.WriteLine($"{g.name} {g.GetComponent<Renderer>().material.name} {string.Join(" ", v.Select(x => $"{x.x:0},{960 - x.y:0}"))} uv {string.Join(" ", mesh.uv.Select(u => $"{u.x * 1024:0},{(1 - u.y) * 1024:0}"))}");
			}
			o.WriteLine(play.Do("screen"));
		}
	}
}
