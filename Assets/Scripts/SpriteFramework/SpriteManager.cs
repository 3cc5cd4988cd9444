using UnityEngine;
using System.Collections.Generic;

public class SpriteManager : MonoBehaviour
{
	public Material SpriteMaterial;
	public CameraClearFlags CameraClearMode = CameraClearFlags.Depth;
	public Color CameraClearColor = Color.white;
	public int CameraDrawOrder;
	public bool AutoUpdateMesh;
	public bool InitializeOnAwake;

	private GameObject ref_gameObject;
	private Transform ref_transform;
	private MeshFilter ref_meshFilter;
	private MeshRenderer ref_meshRenderer;
	private Mesh ref_mesh;
	private GameObject ref_cameraGameObject;
	private Transform ref_cameraTransform;
	private Camera ref_camera;
	
	private Bounds meshBounds;
	private Vector3[] meshVertices;
	private Vector2[] meshUV;
	private int[] meshIndecies;
	private Color[] meshColor;
	private bool rebuildMesh;
	
	private int spriteCount;
	private SortedSpriteList freeSprites;
	private SpriteData[] sprites;
	private bool needsUpdate;
	private Vector2 UVScale;
	
	void Awake()
	{
		if(InitializeOnAwake)
		{
			Initialize();
		}
	}
	
	protected virtual void Initialize()
	{
		ref_gameObject = gameObject;
		ref_transform = transform;
		
		meshBounds = new Bounds(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -500.0f), new Vector3(Screen.width, Screen.height, -1500.0f));
		
		ref_transform.position = Vector3.zero;
		ref_transform.rotation = Quaternion.identity;

		ref_meshFilter = ref_gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		ref_meshRenderer = ref_gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		
		ref_meshRenderer.material = SpriteMaterial;
		ref_meshRenderer.castShadows = false;
		ref_meshRenderer.receiveShadows = false;
		
		ref_mesh = ref_meshFilter.mesh;
		ref_mesh.bounds = meshBounds;
		
		ref_cameraGameObject = new GameObject("Camera");
		ref_cameraTransform = ref_cameraGameObject.transform;
		ref_camera = ref_cameraGameObject.AddComponent(typeof(Camera)) as Camera;
		
		ref_cameraTransform.parent = ref_transform;
		ref_cameraTransform.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -500.0f);
		ref_cameraTransform.localEulerAngles = new Vector3(180.0f, 0.0f, 0.0f);
		
		ref_camera.clearFlags = CameraClearMode;
		ref_camera.backgroundColor = CameraClearColor;
		ref_camera.nearClipPlane = 0.1f;
		ref_camera.farClipPlane = 1000.0f;
		ref_camera.orthographic = true;
		ref_camera.orthographicSize = Screen.height * 0.5f;
		ref_camera.cullingMask = 1 << ref_gameObject.layer;
		ref_camera.depth = CameraDrawOrder;
		
		freeSprites = new SortedSpriteList();
		sprites = new SpriteData[0];
		
		meshVertices = new Vector3[0];
		meshUV = new Vector2[0];
		meshColor = new Color[0];
		meshIndecies = new int[0];
		
		Texture texture = SpriteMaterial.GetTexture("_MainTex");

		UVScale = new Vector2(1.0f / texture.width, 1.0f / texture.height);
		
		ExpandSpritePool();
	}
	
    private void ExpandSpritePool()
    {
        int prevSpriteCount = spriteCount;
        int newSpriteCount = prevSpriteCount + 5;

        SpriteData[] oldSprites = sprites;
        sprites = new SpriteData[newSpriteCount];
        oldSprites.CopyTo(sprites, 0);

        Vector3[] oldVertices = meshVertices;
        meshVertices = new Vector3[newSpriteCount * 4];
        oldVertices.CopyTo(meshVertices, 0);

        Vector2[] oldUV = meshUV;
        meshUV = new Vector2[newSpriteCount * 4];
        oldUV.CopyTo(meshUV, 0);
		
		Color[] oldColors = meshColor;
		meshColor = new Color[newSpriteCount * 4];
		oldColors.CopyTo(meshColor, 0);

        int[] oldIndices = meshIndecies;
        meshIndecies = new int[newSpriteCount * 6];
        oldIndices.CopyTo(meshIndecies, 0);

        for (int i = 0; i < newSpriteCount; i++)
        {
            if (i < prevSpriteCount)
            {
                sprites[i].UpdateReferences(meshVertices, meshUV, meshColor);
            }
            else
            {
                int i4 = i * 4;
                int i6 = i * 6;

                SpriteData sprite = new SpriteData(i4, i4 + 1, i4 + 2, i4 + 3, meshVertices, meshUV, meshColor, this);

                var go = new GameObject();
                go.layer = gameObject.layer;
                sprite.gObject = go;
                go.AddComponent<MeshFilter>();
                var mr = go.AddComponent<MeshRenderer>();
                mr.material = SpriteMaterial;

                go.transform.parent = transform;

                sprite.Order = i;

                meshIndecies[i6] = i4;
                meshIndecies[i6 + 1] = i4 + 1;
                meshIndecies[i6 + 2] = i4 + 2;
                meshIndecies[i6 + 3] = i4;
                meshIndecies[i6 + 4] = i4 + 2;
                meshIndecies[i6 + 5] = i4 + 3;

                sprites[i] = sprite;

                freeSprites.Push(sprite);
            }
        }

        spriteCount = newSpriteCount;
        needsUpdate = true;
        rebuildMesh = true;
    }
	
	public SpriteData GetSprite(Rect textureSpace, int unused = 0)
	{
		if(!freeSprites.HasSprites)
		{
			ExpandSpritePool();
		}
		
		SpriteData sprite = freeSprites.GetFirst();
		
		ConfigureSprite(sprite, textureSpace);
		
		sprite.Color = Color.white;
		sprite.SetScale(1.0f);
		sprite.Position = Vector2.zero;
		sprite.Rotation = 0.0f;
		sprite.Visible = true;
		sprite.Effects = SpriteEffects.None;
		
		needsUpdate = true;
		
		return sprite;
	}

    public void ConfigureSprite(SpriteData sprite, Rect textureSpace)
    {
        float xMinUV = textureSpace.xMin * UVScale.x;
        float yMinUV = 1.0f - textureSpace.yMin * UVScale.y;
        float xMaxUV = textureSpace.xMax * UVScale.x;
        float yMaxUV = 1.0f - textureSpace.yMax * UVScale.y;

        sprite.Setup(textureSpace.width, textureSpace.height);
        sprite.SetupBaseFrame(xMinUV, yMinUV, xMaxUV, yMaxUV);
    }
	
	public void ReleaseSprite(SpriteData sprite)
	{
		freeSprites.Push(sprite);
		
		sprite.Stop();
		
		sprite.Visible = false;
		
		sprite.Release();
		
		needsUpdate = true;
	}
	
	
	public void TextureToUV(ref Rect textureSpace)
    {
        float xMinUV = textureSpace.xMin * UVScale.x;
        float yMinUV = 1.0f - textureSpace.yMin * UVScale.y;
        float xMaxUV = textureSpace.xMax * UVScale.x;
        float yMaxUV = 1.0f - textureSpace.yMax * UVScale.y;

        textureSpace.x = xMinUV;
        textureSpace.y = yMinUV;
        textureSpace.width = xMaxUV - xMinUV;
        textureSpace.height = yMaxUV - yMinUV;
    }

    public SpriteAnimation CreateAnimation(Rect src, int columns, int rows, int frameStart, int frameCount, Vector2 origin)
    {	
        SpriteAnimation sa = new SpriteAnimation();
        sa.FrameCount = frameCount;
        sa.Animation = new Vector2[frameCount * 4];
        sa.FrameSize = new Vector2(src.width / columns, src.height / rows);
        sa.Origin = origin;

        Rect uv = new Rect();

        int curFrame = 0;
        int cellIndex = 0;

        for (int y = 0; y < rows; y++)
        {
            for (int x = 0; x < columns; x++)
            {
                if (cellIndex - frameStart >= frameCount)
                {
                    break;
                }

                if (cellIndex >= frameStart)
                {
                    uv.x = src.x + sa.FrameSize.x * x;
                    uv.y = src.y + sa.FrameSize.y * y;
                    uv.width = sa.FrameSize.x;
                    uv.height = sa.FrameSize.y;

                    TextureToUV(ref uv);

                    int index = curFrame++ * 4;

                    sa.Animation[index].x = uv.xMin;
                    sa.Animation[index].y = uv.yMin;

                    sa.Animation[index + 1].x = uv.xMax;
                    sa.Animation[index + 1].y = uv.yMin;

                    sa.Animation[index + 2].x = uv.xMax;
                    sa.Animation[index + 2].y = uv.yMax;

                    sa.Animation[index + 3].x = uv.xMin;
                    sa.Animation[index + 3].y = uv.yMax;   
                }

                cellIndex++;
            }
        }

        return sa;
    }

	public void PumpAnimations(float time)
	{
		for(int i = 0; i < spriteCount; i++)
		{
			sprites[i].PumpAnimation(time);
		}
	}

	void LateUpdate ()
	{
		if((AutoUpdateMesh && sprites.Length != freeSprites.Count) || needsUpdate)
		{
			SpriteData sprite = null;
			
			for(int i = 0; i < spriteCount; i++)
			{
				sprite = sprites[i];
				if(sprite.NeedsUpdate)
				{
					sprite.CalculateVertices();
				}
			}
			
			if(ref_mesh.vertices != meshVertices)
			{
				ref_mesh.vertices = meshVertices;
			}
			
			if(ref_mesh.uv != meshUV)
			{
				ref_mesh.uv = meshUV;
			}
			
			if(ref_mesh.colors != meshColor)
			{
				ref_mesh.colors = meshColor;
			}
			
			if(rebuildMesh)
			{
				ref_mesh.triangles = meshIndecies;
				ref_mesh.Optimize();
				ref_mesh.bounds = meshBounds;
				rebuildMesh = false;
			}
			
			needsUpdate = false;
		}
	}
	
	internal void UpdateMesh()
	{
		needsUpdate = true;
	}
}
