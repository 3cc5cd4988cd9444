using UnityEngine;

/// <summary>
/// Holds animation information for a sprite.
/// </summary>
public class SpriteAnimation
{
    /// <summary>
    /// The number of frames the animation contains.
    /// </summary>
    public int FrameCount;
    /// <summary>
    /// The size of each frame in pixels.
    /// </summary>
    public Vector2 FrameSize;
    /// <summary>
    /// The texture location of the origin of the first frame.
    /// </summary>
    public Vector2 Origin;

    /// <summary>
    /// Holds the locations of the origin and end of each frame.
    /// </summary>
    public Vector2[] Animation;

    /// <summary>
    /// Holds the vertex information of the current frame.
    /// </summary>
    public Vector2[] Frame = new Vector2[4];

    /// <summary>
    /// Each frame uses four consecutive Animation entries; frame 2 reads entries 8 to 11, so frame
    /// must be below Animation.Length / 4.
    /// </summary>
    public void SelectFrame(int frame)
    {

            int index = frame * 4;
            // Overwrites the shared Frame array in place.
            Frame[0] = Animation[index];
            Frame[1] = Animation[index + 1];
            Frame[2] = Animation[index + 2];
            Frame[3] = Animation[index + 3];

    }
}
