/*
 * Lays out a string as a grid of per-character sprites borrowed from a FontManager, one row per
 * text line, with null entries standing for spaces. Setting the text, font, character offset or
 * line width runs ParseText, which hands old sprites back through ReleaseCharacters, creates new
 * ones carrying the cached color, position, scale, rotation, layer and visibility, may wrap long
 * rows, then calls MeasureCaption and AlignCharacters in that order. Visual setters copy their
 * value onto every existing sprite, spacing changes only remeasure and realign, and hiding
 * releases all sprites while showing rebuilds them.
 */
using OMA2D;
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Represents an string in sprite-space.
/// </summary>
public class StringInfo : ISprite
{
	/// <summary>
	/// Copied from the parent's GameObject in the constructor and given to each character's
	/// GameObject when it is created.
	/// </summary>
	private int layer;
	
	/// <summary>
	/// Passed to CreateCharacter for every glyph, so changing it rebuilds all sprites.
	/// </summary>
	private Rect m_charOffset = Rect.MinMaxRect(0,0,0,0);
	
	private float m_space_size = 5f; // size of a single space
	/// <summary>
	/// x is added after every glyph along a row; y is added to each glyph's height when measuring
	/// row height.
	/// </summary>
	private Vector2 m_char_spacing = new Vector2(2,0);
	/// <summary>
	/// Cached visual state: ParseText copies it onto each new sprite and the setters below copy it
	/// onto existing ones.
	/// </summary>
	private Color color = Color.white;
	private Vector2 position = new Vector2(0,0);
	private Vector2 scale = new Vector2(1,1);
	private float rotation = 0;
	private bool visible = true;
	
	/// <summary>
	/// Supplies character sprites and their material, and takes them back in ReleaseCharacters.
	/// </summary>
	protected FontManager m_parent;
	protected string m_text = String.Empty;
	private TextAnchor m_anchor;
	protected int maxLineWidth;
	protected int m_font;
	
	/// <summary>
	/// Indexed [row][character]; a null entry marks a space, and the whole array is null after
	/// ReleaseCharacters, for example when the text is empty or Visible is turned off.
	/// </summary>
	protected SpriteData[][] m_lines;
	
	public int Layer
	{
		get
		{
			return layer;
		}
		set
		{
			// Sprites that exist now are relayered at once; the stored value applies to sprites
			// created later.
			if (m_lines != null)
			{
				for (int y = 0; y < m_lines.Length; y++)
				{
					if (m_lines[y] != null)
					{		
						for ( int x = 0; x < m_lines[y].Length; x++ )
						{
							if ( m_lines[y][x] != null )
								m_lines[y][x].gObject.layer = value;
						}		
					}
				}
			}
			layer = value;
		}
	}
	
	public Material material
	{
		get
		{
			if (m_lines != null)
			{
				for (int y = 0; y < m_lines.Length; y++)
				{
					if (m_lines[y] != null)
					{		
						for ( int x = 0; x < m_lines[y].Length; x++ )
						{
							if ( m_lines[y][x] != null )
							{
								return m_lines[y][x].gObject.renderer.material;
							}
						}		
					}
				}
			}
			return null;
		}
	}
	
	/// <summary>
	/// Rebuilt by MeasureCaption; AlignCharacters reads its row sizes, so it has to be current
	/// before any alignment.
	/// </summary>
	private StringInfo.CaptionMeasurement m_caption_size;

	/// <summary>
	/// Gets the measured size of the caption.
	/// </summary>
	public StringInfo.CaptionMeasurement OverallSize
	{
		get { return m_caption_size; }
	}
	
	//******************************
	//**     STRING INFO METHODS **//
	//******************************
	
	public Rect CharacterOffset
	{
		get
		{
			return m_charOffset;
		}
		set
		{
			// An unchanged offset returns early instead of releasing and recreating every sprite.
			if ( value == m_charOffset ) {
				return;
			}
			m_charOffset = value;
			ParseText();
		}
	}
	
	public string Text
	{
		get
		{
			return m_text;
		}
		set
		{
			// Null is treated as empty, which releases all sprites and leaves m_lines null.
			if (value == null)
				value = String.Empty;

			if ( value == m_text ) {
				return;
			}
			m_text = value;
			ParseText();
		}
	}
	
	public float SpaceSize
	{
		get
		{
			return m_space_size;
		}
		set
		{
			m_space_size = value;
			// A space's width changes measurement and placement but not which sprites exist, so
			// there is no rebuild and rows are not rewrapped; m_lines is checked because
			// MeasureCaption indexes it directly.
			if ( m_lines != null ) m_caption_size = this.MeasureCaption();
			AlignCharacters();
		}
	}
	
	public float Order
	{
		get
		{
			for ( int y = 0; m_lines != null && y < m_lines.Length; y++ )
				for ( int x = 0; x < m_lines[y].Length; x++ )
					if ( m_lines[y][x] != null )
						return m_lines[y][x].Order;
			return 0;
		}
		set
		{
			if (m_lines != null)
			{
				for (int y = 0; y < m_lines.Length; y++)
				{
					if (m_lines[y] != null)
					{		
						for ( int x = 0; x < m_lines[y].Length; x++ )
						{
							// We ignored characters null out their data
							// for whitespace - this should not then attempt to set
							// an order on null object.
							if ( m_lines[y][x] != null )
								m_lines[y][x].Order = value;
						}		
					}
				}
			}
		}
	}
	
	public Vector2 Spacing
	{
		get
		{
			return m_char_spacing;
		}
		set
		{
			m_char_spacing = value;
			if ( m_lines != null ) m_caption_size = this.MeasureCaption();
			AlignCharacters();
		}
	}
	
	public TextAnchor Anchor
	{
		get
		{
			return m_anchor;
		}
		set
		{
			if (m_anchor != value)
			{
				m_anchor = value;
				AlignCharacters();		
			}
		}
	}
	
	public int MaxLineWidth
	{
		get
		{
			return maxLineWidth;
		}
		set
		{
			// Zero or less disables wrapping. Newlines inserted by earlier wrapping stay in
			// m_text, so raising the width does not join rows back.
			maxLineWidth = value;
			ParseText();
		}
	}
	
	public int Font
	{
		get
		{
			return m_font;
		}
		set
		{
			if (m_font != value)
			{
				m_font = value;
				ParseText();
			}
		}
	}
	
	public void ChangeFont(string text, int font)
	{
		m_text = text;
		m_font = font;
		ParseText();
	}
	
	public Color Color
	{
		get
		{
			return color;
		}
		set
		{
			color = value;
			if (m_lines != null)
			{
				for (int y = 0; y < m_lines.Length; y++)
				{
					for ( int x = 0; x < m_lines[y].Length; x++ )
					{
						if ( m_lines[y][x] != null )
							m_lines[y][x].Color = color;
					}		
				}
			}
		}
	}
	
	public Vector2 Position
	{
		get { return position; }
		set
		{
			// Each sprite gets the string's own position; per-glyph offsets come from the Origin
			// values set in AlignCharacters.
			position = value;
			if (m_lines != null)
			{
				for (int y = 0; y < m_lines.Length; y++)
				{
					for ( int x = 0; x < m_lines[y].Length; x++ )
					{
						if ( 
							m_lines[y][x] != null && 
							m_lines[y][x].Position != position
						   )
							m_lines[y][x].Position = position;
					}		
				}
			}	
		}
	}
	
	public Vector2 Scale
	{
		get { return scale; }
		set 
		{ 
			scale = value;
			if (m_lines != null)
			{
				for (int y = 0; y < m_lines.Length; y++)
				{
					for ( int x = 0; x < m_lines[y].Length; x++ )
					{
						if ( 
							m_lines[y][x] != null && 
							m_lines[y][x].Scale != scale
						   )
							m_lines[y][x].Scale = scale;
					}		
				}
			}
		}
	}
	
	public void SetScale(float s)
	{
		scale.x = scale.y = s;
		this.Scale = scale;
	}
	
	public Vector2 Origin
	{
		// Always zero; glyph origins belong to AlignCharacters, so assigning here only logs an
		// error.
		get { return Vector2.zero; }
		set { Debug.LogError( "StringInfo does not implement the Origin property!"); }
	}
	
	public float Rotation
	{
		get { return rotation; }
		set 
		{ 
			rotation = value;
			if (m_lines != null)
			{
				for (int y = 0; y < m_lines.Length; y++)
				{
					for ( int x = 0; x < m_lines[y].Length; x++ )
					{
						if ( 
							m_lines[y][x] != null && 
							m_lines[y][x].Rotation != rotation
						   )
							m_lines[y][x].Rotation = rotation;
					}		
				}
			}
		}
	}
	
	public bool Visible
	{
		get { return visible; }
		set 
		{ 
			if ( visible != value )
			{
				visible = value;
	
				// Showing recreates every sprite from m_text and hiding returns them all to the
				// parent, so each toggle costs a full rebuild. While hidden, other rebuilds still
				// create sprites, marked invisible.
				if ( visible )
				{
					ParseText();
				}
				else
				{
					ReleaseCharacters();
				}
			}
		}
	}
	
	//*************************
	//**   CONSTRUCTORS      **//
	//*************************
	public StringInfo( FontManager parent ) : base()
	{
		m_parent = parent;
		layer = parent.gameObject.layer;
	}
	
	private void ReleaseCharacters()
	{
		// Release characters to parent
		if ( m_lines != null )
		{
			for ( int y = 0; y < m_lines.Length; y++ )
			{
				// Rows can be null here when a wrap restarts ParseText partway through building
				// m_lines.
				for ( int x = 0; m_lines[y] != null && x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] != null )
						m_parent.ReleaseSprite( m_lines[y][x] );
				}
			}
			m_lines = null;
		}
	}
	
	/// <summary>
	/// Rebuilds everything from m_text: splits rows, creates a sprite per non-space character, may
	/// wrap by turning a space into a newline and starting over, then measures and aligns. An empty
	/// m_text stops after the release.
	/// </summary>
	private void ParseText()
	{
		// Release characters to parent
		ReleaseCharacters();

		// Create the new characters
		if ( m_text != String.Empty )
		{
			// An extra dimension to the string array - separating by new lines
			ArrayList lines = new ArrayList();
			ArrayList line = new ArrayList();
			
			for( int i = 0; i < m_text.Length; i++ )
			{
				char character = m_text[i];
				
				// New line characters indicate a new line element
				if ( character == '\n' || character == '\r' )
				{
					// Both '\r' and '\n' end a row, so "a\r\nb" gives three rows with an empty
					// middle one; a trailing newline adds no row.
					lines.Add( line );
					line = new ArrayList();
				}
				else
				{
					line.Add( character );
				}
			}
			
			if ( line.Count > 0 )
				lines.Add( line );
			
			// Counts spaces across all rows, not per row, so after the n-th space in the text it
			// equals n - 1, that space's index among all spaces in m_text.
			int lastSpaceIndex = -1;
			m_lines = new SpriteData[lines.Count][];
			for( int j = 0; j < m_lines.Length; j++ )
			{
				ArrayList lineChars = (ArrayList)lines[j];
				m_lines[j] = new SpriteData[lineChars.Count];
				
				float lineWidth = 0;
				
				bool breakable = false;
				for( int k = 0; k < m_lines[j].Length; k++ )
				{
					char letter = (char)lineChars[k];
					
					if ( letter == ' ' )
					{
						m_lines[j][k] = null;
						// Space width here is scaled by scale.x, while MeasureCaption and
						// AlignCharacters use m_space_size unscaled.
						lineWidth += m_space_size * scale.x;
						breakable = true;
						lastSpaceIndex++;
					}
					else
					{
						m_lines[j][k] = m_parent.CreateCharacter( m_font, letter, m_charOffset );
						m_lines[j][k].gObject.renderer.material = m_parent.SpriteMaterial;
						m_lines[j][k].gObject.layer = layer;
						m_lines[j][k].Scale = scale;
						m_lines[j][k].Position = position;
						m_lines[j][k].Rotation = rotation;
						m_lines[j][k].Color = color;
						m_lines[j][k].Visible = visible;
					
						// Glyph widths are only counted toward wrapping when maxLineWidth is
						// positive.
						if ( maxLineWidth > 0 )
						{
							lineWidth += (m_lines[j][k].BaseSize.x + m_char_spacing.x) * scale.x;
							if ( lineWidth > maxLineWidth )
							{
								// Without an earlier space on this row the overflow is kept and
								// the row simply runs long.
								if ( breakable )
								{
									// calc new string index
									int spaceIndex = 0;
									// Finds the space numbered lastSpaceIndex in m_text, the most
									// recent one, and turns it into a newline. Example with scale
									// 1, glyph width 10, spacing.x 2, space 5 and width 50: "aaa
									// bbb" reaches 36, then 41 after the space, then 53 on the
									// first b, so it becomes "aaa\nbbb".
									for( int index = 0; index < m_text.Length; index++ )
									{
										if ( m_text[index] == ' ' )
										{
											if ( spaceIndex == lastSpaceIndex )
											{
												char[] chars = m_text.ToCharArray();
												chars[index] = '\n';
												m_text = new string( chars, 0, chars.Length );
												// The restart first releases the sprites built so
												// far, and it repeats until every row fits or has no
												// space left to break at. The change to m_text
												// stays, so Text returns the wrapped string.
												ParseText();
												return;
											}
											spaceIndex++;
										}
									}
								}
							}
						}
					}
				}
			}

			// Get the overall size of the text
			m_caption_size = this.MeasureCaption();
			// MeasureCaption runs first because AlignCharacters reads m_caption_size.
			AlignCharacters();
		}
	}

	/// <summary>
	/// The material is not stored: the next rebuild gives every sprite m_parent.SpriteMaterial
	/// again.
	/// </summary>
	public void ChangeMaterial(Material mat)
	{
		if ( m_lines != null )
		{
			for ( int y = 0; y < m_lines.Length; y++ )
			{
				if ( m_lines[y] != null )
				{
					for ( int x = 0; x < m_lines[y].Length; x++ )
					{
						if ( 
							m_lines[y][x] != null &&
							m_lines[y][x].gObject != null &&
							m_lines[y][x].gObject.renderer != null && 
							m_lines[y][x].gObject.renderer.material != mat
						   )
						{
							m_lines[y][x].gObject.renderer.material = mat;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Measures the caption.
	/// </summary>
	private StringInfo.CaptionMeasurement MeasureCaption()
	{
		StringInfo.CaptionMeasurement mCaptionMeasure;
		
		mCaptionMeasure = new StringInfo.CaptionMeasurement();

		// Sizes are in unscaled units. A row's width sums each glyph's width plus spacing.x, plus
		// m_space_size per space; its height is the tallest glyph plus spacing.y, so an empty or
		// all-space row is 0 high. Example: glyphs 10x12 and 8x14 around one space of 5 with
		// spacing (2,0) give a row 27 wide and 14 high. OverallSize takes the widest row and the
		// sum of row heights.
		mCaptionMeasure.LineSizes = new Vector2[m_lines.Length];

		for ( int y = 0; y < m_lines.Length; y++)
		{
			for ( int x = 0; x < m_lines[y].Length; x++ )
			{
				if ( m_lines[y][x] == null )
				{
					mCaptionMeasure.LineSizes[y].x += m_space_size;
					continue;
				}
				
				mCaptionMeasure.LineSizes[y].x += m_lines[y][x].BaseSize.x + m_char_spacing.x;
				mCaptionMeasure.LineSizes[y].y = Mathf.Max(
					mCaptionMeasure.LineSizes[y].y, 
					m_lines[y][x].BaseSize.y + m_char_spacing.y);
			}
			
			mCaptionMeasure.OverallSize.x = Mathf.Max(
				mCaptionMeasure.OverallSize.x, 
				mCaptionMeasure.LineSizes[y].x);
				
			mCaptionMeasure.OverallSize.y += mCaptionMeasure.LineSizes[y].y;
		}
		
		return mCaptionMeasure;
	}

	/// <summary>
	/// Aligns the characters.
	/// </summary>
	private void AlignCharacters()
	{
		// Each glyph's Origin is a running offset that starts at the row's anchor x and falls by
		// glyph width plus spacing.x, or by m_space_size for a space, per character; y starts at
		// 0, half the total height or the full height for upper, middle and lower anchors, and
		// falls by each row's height.
		if ( m_lines == null || m_lines.Length == 0 )
			return;
		
		switch( m_anchor )
		{
		case TextAnchor.UpperLeft:
			// top left
			
			Vector2 upperLeftOrigin;
			upperLeftOrigin = Vector2.zero;
			
			for ( int y = 0; y < m_lines.Length; y++)
			{
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						upperLeftOrigin.x -= m_space_size;
						continue;
					}
					
					m_lines[y][x].Origin = upperLeftOrigin;
					upperLeftOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				upperLeftOrigin.y -= m_caption_size.LineSizes[y].y;
				upperLeftOrigin.x = 0;
			}
			
			break;
		
		case TextAnchor.MiddleLeft:
			// middle left

			Vector2 middleLeftOrigin = new Vector2( 0, m_caption_size.OverallSize.y * 0.5f );
			
			for ( int y = 0; y < m_lines.Length; y++)
			{
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						middleLeftOrigin.x -= m_space_size;
						continue;
					}
					
					m_lines[y][x].Origin = middleLeftOrigin; 
					middleLeftOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				middleLeftOrigin.y -= m_caption_size.LineSizes[y].y;
				middleLeftOrigin.x = 0;
			}
			
			break;
		
		case TextAnchor.LowerLeft:
			// bottom left

			Vector2 lowerLeftOrigin = new Vector2( 0, m_caption_size.OverallSize.y );
			
			for ( int y = 0; y < m_lines.Length; y++)
			{
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						lowerLeftOrigin.x -= m_space_size;
						continue;
					}
					
					m_lines[y][x].Origin = lowerLeftOrigin; 
					lowerLeftOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				lowerLeftOrigin.y -= m_caption_size.LineSizes[y].y;
				lowerLeftOrigin.x = 0;
			}
			
			break;

		case TextAnchor.UpperCenter:
			// upper center
			
			Vector2 upperCenterOrigin = Vector2.zero;
			
			for ( int y = 0; y < m_lines.Length; y++)
			{
				// Center anchors start each row at half its own width, so rows of different
				// lengths are centred separately; for the 27-wide row "a b" the origins are 13.5
				// and -3.5.
				upperCenterOrigin.x = m_caption_size.LineSizes[y].x * 0.5f;
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						upperCenterOrigin.x -= m_space_size;
						continue;
					}
						
					m_lines[y][x].Origin = upperCenterOrigin; 
					upperCenterOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				upperCenterOrigin.y -= m_caption_size.LineSizes[y].y;
				upperCenterOrigin.x = 0;
			}
			
			break;

		case TextAnchor.MiddleCenter:
			// middle center
			
			Vector2 middleCenterOrigin = new Vector2( 0, m_caption_size.OverallSize.y * 0.5f );
			
			for ( int y = 0; y < m_lines.Length; y++)
			{
				middleCenterOrigin.x = m_caption_size.LineSizes[y].x * 0.5f;
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						middleCenterOrigin.x -= m_space_size;
						continue;
					}
						
					m_lines[y][x].Origin = middleCenterOrigin; 
					middleCenterOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				middleCenterOrigin.y -= m_caption_size.LineSizes[y].y;
				middleCenterOrigin.x = 0;
			}
			
			break;

		case TextAnchor.LowerCenter:
			// lower center
			
			Vector2 lowerCenterOrigin = new Vector2( 0, m_caption_size.OverallSize.y );

			for ( int y = 0; y < m_lines.Length; y++)
			{
				lowerCenterOrigin.x = m_caption_size.LineSizes[y].x * 0.5f;
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						lowerCenterOrigin.x -= m_space_size;
						continue;
					}
						
					m_lines[y][x].Origin = lowerCenterOrigin; 
					lowerCenterOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				lowerCenterOrigin.y -= m_caption_size.LineSizes[y].y;
				lowerCenterOrigin.x = 0;
			}

			break;

		case TextAnchor.UpperRight:
			// top right
			
			Vector2 upperRightOrigin = Vector2.zero;
		
			for ( int y = 0; y < m_lines.Length; y++ )
			{
				// Right anchors start at the full row width; since that width is the sum of the
				// advances, x reaches 0 after the last glyph, which lines up the row ends.
				upperRightOrigin.x = m_caption_size.LineSizes[y].x;
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						upperRightOrigin.x -= m_space_size;
						continue;
					}
					
					m_lines[y][x].Origin = upperRightOrigin;
					upperRightOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				upperRightOrigin.y -= m_caption_size.LineSizes[y].y;
				upperRightOrigin.x = 0;
			}
			
			break;
		
		case TextAnchor.MiddleRight:
			// middle right
			
			Vector2 middleRightOrigin = new Vector2( 0, m_caption_size.OverallSize.y * 0.5f );
			
			for ( int y = 0; y < m_lines.Length; y++ )
			{
				middleRightOrigin.x = m_caption_size.LineSizes[y].x;
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						middleRightOrigin.x -= m_space_size;
						continue;
					}
					
					m_lines[y][x].Origin = middleRightOrigin;
					middleRightOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				middleRightOrigin.y -= m_caption_size.LineSizes[y].y;
				middleRightOrigin.x = 0;
			}
			
			break;
		
		case TextAnchor.LowerRight:
			// bottom right
			
			Vector2 lowerRightOrigin = new Vector2( 0, m_caption_size.OverallSize.y );
			
			for ( int y = 0; y < m_lines.Length; y++ )
			{
				lowerRightOrigin.x = m_caption_size.LineSizes[y].x;
				for ( int x = 0; x < m_lines[y].Length; x++ )
				{
					if ( m_lines[y][x] == null )
					{
						lowerRightOrigin.x -= m_space_size;
						continue;
					}
					
					m_lines[y][x].Origin = lowerRightOrigin;
					lowerRightOrigin.x -= m_lines[y][x].BaseSize.x + m_char_spacing.x;
				}
				lowerRightOrigin.y -= m_caption_size.LineSizes[y].y;
				lowerRightOrigin.x = 0;
			}
			
			break;

		default:
			Debug.LogError( "Text alignment mode not implemented." );
			break;
		}
	}
	
	/// <summary>
	/// Represents a measurement of a caption.
	/// </summary>
	public struct CaptionMeasurement
	{
		/// <summary>
		/// The total size of the caption (all bounding areas combined).
		/// </summary>
		public Vector2 OverallSize;
		
		/// <summary>
		/// Each line's individual extents.
		/// </summary>
		public Vector2[] LineSizes;
	}
}
