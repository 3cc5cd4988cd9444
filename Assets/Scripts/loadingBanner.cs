using UnityEngine;
using IxvaLia;

// On "LoadingBanner" in the upgrade scene: the loading banner and its caption, which upgrade_ezgui_script slides.
public class loadingBanner : SpriteManager
{
	public Vector2 bannerPos = Vector2.right*(Screen.width/-19f) + Vector2.up*(Screen.height/3.4f + Screen.height/48f);
	public SpriteData banner;
	public LoadingText textInstance;

	void Awake()
	{
		SpriteMaterial = (Material)Resources.Load("bannerMat", typeof(Material));
		gameObject.layer = 10;
		CameraDrawOrder = 59;
		AutoUpdateMesh = true;
		Initialize();
		banner = GetSprite(Rect.MinMaxRect(216, 0, 1020, 1024));
		banner.Size = Vector2.right*Screen.width*0.5f + Vector2.up*(Screen.height/1.7f);
		banner.Position = bannerPos;
		textInstance = new GameObject().AddComponent<LoadingText>();
		textInstance.setX(bannerPos.x + Screen.width*0.33f);
	}
}
