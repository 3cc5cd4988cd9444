/*
 * Holds an image map, a texture placed at a position with link rectangles that each carry a link
 * type and an instruction string, and reads it from a BinaryReader. Decode reads name, position,
 * arguments, the input-blocking flag, links and texture bytes in that fixed order, so whatever
 * writes the stream must match it exactly.
 */
using System;
using UnityEngine;

public sealed class ImageMapData
{
	public enum ImageLinkType : int
	{
		URL = 0x01,
		FCommand = 0x02
	}

	public enum ImageMapState : int
	{
		Hidden,
		Showing,
		Visible,
		Hiding
	}
	
	public ImageMapState State = ImageMapState.Hidden;
	public Color CurrentColor;
	public bool BlockInput = false;

	public sealed class ImageLinkArea
	{
		public Rect LinkArea = new Rect( 0 , 0 , 0 , 0 );
		public ImageLinkType Type = ImageLinkType.URL;

		public string Instructions = String.Empty;

		public static ImageLinkArea Decode( System.IO.BinaryReader r )
		{
			ImageLinkArea rtn = new ImageLinkArea();
			// Link rectangles are stored as four Int32 values: x, y, width, height.
			rtn.LinkArea.x = r.ReadInt32();
			rtn.LinkArea.y = r.ReadInt32();
			rtn.LinkArea.width = r.ReadInt32();
			rtn.LinkArea.height = r.ReadInt32();
			rtn.Type = (ImageLinkType)r.ReadByte();
			rtn.Instructions = r.ReadString();
			return rtn;
		}
	}

	public Rect ImageArea = new Rect( 0 , 0 , 0 , 0 );

	public string[] Arguments = new string[ 0 ];

	public string Name = "New ImageMapData";

	public ImageLinkArea[] Links = new ImageLinkArea[ 0 ];

	public Texture2D MapTexture;

	public static ImageMapData Decode( System.IO.BinaryReader r )
	{
		ImageMapData rtn = new ImageMapData();
		rtn.Name = r.ReadString();
		rtn.ImageArea.x = r.ReadInt32();
		rtn.ImageArea.y = r.ReadInt32();
		int argCount = r.ReadInt32();
		rtn.Arguments = new string[ argCount ];
		for ( int i = 0 ; i < argCount ; ++i )
		{
			rtn.Arguments[ i ] = r.ReadString();
		}
		rtn.BlockInput = r.ReadBoolean();
		int count = r.ReadInt32();
		rtn.Links = new ImageLinkArea[ count ];
		for ( int i = 0 ; i < count ; ++i )
		{
			rtn.Links[ i ] = ImageLinkArea.Decode( r );
		}
		// The texture bytes are length-prefixed; LoadImage replaces the 1x1 placeholder's size, so
		// ImageArea's width and height come from the decoded image, not the stream.
		byte[] texData = r.ReadBytes( r.ReadInt32() );
		rtn.MapTexture = new Texture2D( 1 , 1 , TextureFormat.RGB24 , false );
		rtn.MapTexture.LoadImage( texData );
		rtn.ImageArea.width = rtn.MapTexture.width;
		rtn.ImageArea.height = rtn.MapTexture.height;
		return rtn;
	}
}
