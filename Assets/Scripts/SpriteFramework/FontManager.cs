/*
 * Parses a binary character map into per-font tables of atlas rects, then uses them to make
 * strings and per-character sprites.
 */
using UnityEngine;
using System.IO;

public class FontManager : SpriteManager
{
	public TextAsset CharacterMap;
        
	protected Rect[][] m_character_locations;
	
	protected override void Initialize()
	{
		base.Initialize();
            
		using (MemoryStream stream = new MemoryStream(CharacterMap.bytes))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				// Layout: an int32 font count, then for each font an int32 character count
				// followed by four int32s per character, read as x, y, width and height.
				var font_count = reader.ReadInt32();
				
				m_character_locations = new Rect[font_count][];
				
				for (int font_index = 0; font_index != font_count; ++font_index)
				{
					var character_count = reader.ReadInt32();
					m_character_locations[font_index] = new Rect[character_count];
					
					for (int character_index = 0; character_index != character_count; ++character_index)
					{
						m_character_locations[font_index][character_index] = new Rect(
							(float)reader.ReadInt32(),
							(float)reader.ReadInt32(),
							(float)reader.ReadInt32(),
							(float)reader.ReadInt32()
							);
					}
				}
			}
		}
		
		// The asset reference is dropped once parsed, so a second Initialize would find
		// CharacterMap null.
		CharacterMap = null;
	}
	
	/// Creates a string.
	public StringInfo CreateString(string text, int font, TextAnchor anchor)
	{
		StringInfo info = new StringInfo(this);
		info.Font = font;
		info.Anchor = anchor;
		info.Text = text;
		return info;
	}

	public SpriteData CreateCharacter(int font, char c, Rect charOffset)
	{
		// Table entries start at character code 33, so '!' is entry 0 and 'A' (65) is entry 32;
		// charOffset is then added edge by edge to the stored rect.
		var location = m_character_locations[font][c - 33];
		Rect rect = Rect.MinMaxRect(
			location.xMin+charOffset.xMin, 
			location.yMin+charOffset.yMin,
			  location.xMax+charOffset.xMax, 
			   location.yMax+charOffset.yMax);
		
		return GetSprite(rect);
	}
}
