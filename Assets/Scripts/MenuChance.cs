/*
 * Runs a one-shot scratch card overlay, built as a sprite manager, that decides what happens after
 * the player's run stops. Start picks one of two cards at random. The revive card has six cells,
 * exactly two of them revive and the rest poison, and is never used in Harmony mode. The
 * store-point card has nine cells: three or four are poison and each other cell holds a point
 * value. Update then starts a fresh reviveWindow or spWindow coroutine every frame; each pass
 * reads the first touch, raises the hovered cover, scratches a tapped cover with a three-frame
 * animation, and settles the result through the shared iconChosen, chosenReward and iconBeingUsed
 * fields. Every ending changes the player, account and point counters and then destroys the text
 * object and this object.
 */
using System.Collections;
using UnityEngine;

namespace IxvaLia
{
    /// <summary>
    /// All card state lives in numbered fields rather than collections: cell n of either card is
    /// drawn by iconN (the cover) and rewardN (what lies beneath), and its contents are read from
    /// index n-1 of the matching Reward array, so any change to one cell has to be repeated for
    /// each of its siblings.
    /// </summary>
    public sealed class MenuChance : SpriteManager
    {
        /// <summary>
        /// Must be assigned before any cell is settled: the revive, poison and stop outcomes all
        /// read this reference or call into it, in both coroutines.
        /// </summary>
        public Avatar       player;
        
        /// <summary>
        /// Cover sprites, one per cell. The revive card creates only icon1 to icon6 and the
        /// store-point card all nine. A scratched cover is moved to offScreenPos rather than
        /// destroyed, so the same sprite can be moved back by the hover code.
        /// </summary>
        private SpriteData  icon1;
        private SpriteData  icon2;
        private SpriteData  icon3;
        private SpriteData  icon4;
        private SpriteData  icon5;
        private SpriteData  icon6;
        private SpriteData  icon7;
        private SpriteData  icon8;
        private SpriteData  icon9;
        /// <summary>
        /// Card background, cut from one of two atlas regions depending on which card Start picks.
        /// </summary>
        private SpriteData  BG;
        /// <summary>
        /// Sprites drawn under the covers with Order -2, showing the cell's contents. On the revive
        /// card they show poison or revive art. On the store-point card they show poison art or the
        /// empty frame.
        /// </summary>
        private SpriteData  reward1;
        private SpriteData  reward2;
        private SpriteData  reward3;
        private SpriteData  reward4;
        private SpriteData  reward5;
        private SpriteData  reward6;
        private SpriteData  reward7;
        private SpriteData  reward8;
        private SpriteData  reward9;
        /// <summary>
        /// Created only on the store-point card; tapping it pays out StorePointsTotal once at least
        /// one point cell has been settled.
        /// </summary>
        private SpriteData  stopIcon;
        /// <summary>
        /// Three animation frames shared by all cells: each scratch moves them one at a time onto
        /// the tapped cell for 0.33 s each and then parks them back at offScreenPos. Because they
        /// are shared, only one scratch animation can play at a time, which iconBeingUsed enforces.
        /// </summary>
        private SpriteData  scratch1;
        private SpriteData  scratch2;
        private SpriteData  scratch3;

        /// <summary>
        /// Used only by the store-point card: Update starts spWindow only while this is true, and a
        /// poison tap clears it at once, so after that no new passes begin.
        /// </summary>
        private bool        useWindow = true;
        /// <summary>
        /// Set when a cell is tapped. It blocks a second scratch of that cell and stops the
        /// no-touch restore code from moving that cover back home.
        /// </summary>
        private bool        icon1Used;
        private bool        icon2Used;
        private bool        icon3Used;
        private bool        icon4Used;
        private bool        icon5Used;
        private bool        icon6Used;
        private bool        icon7Used;
        private bool        icon8Used;
        private bool        icon9Used;
        
        /// <summary>
        /// True while a scratch animation runs and blocks any other tap meanwhile. spWindow clears
        /// it after the animation, which lets the result be settled and allows the next tap.
        /// reviveWindow never clears it, so the revive card allows one scratch only.
        /// </summary>
        private bool        iconBeingUsed;
        /// <summary>
        /// Full-screen sprite placed behind the card background.
        /// </summary>
        private SpriteData  darken;

        private Vector2     touchPos;
        /// <summary>
        /// Top-left corner of the card background as fractions of the screen. For 720×1280, x = 720
        /// × 10/360 = 20 and y = 1280 × 40/360 ≈ 142.2.
        /// </summary>
        private Vector2     BGPos = 
            Vector2.right * (Screen.width * (10f / 360f)) +
            Vector2.up    * (Screen.height * (40f / 360f));
        /// <summary>
        /// Atlas regions are pixel rectangles given as min and max corners. The two backgrounds sit
        /// side by side, the revive one from x 0 to 485 and the store-point one from x 486 to 966.
        /// </summary>
        private Rect        BGTexRect = Rect.MinMaxRect(000f, 0000f, 485f, 609f);
        private Rect        spBGTexRect = Rect.MinMaxRect(486f, 0000f, 966f, 609f);
        /// <summary>
        /// Square cells one fifth of the screen width on each side; for a 720-wide screen that is
        /// 144 × 144. smallIconSize has the same value and is the one the store-point card uses.
        /// </summary>
        private Vector2     iconSize = Vector2.right * (Screen.width / 5f)  + Vector2.up * (Screen.width / 5f);
        private Vector2     smallIconSize = Vector2.right * (Screen.width / 5f)  + Vector2.up * (Screen.width / 5f);
        /// <summary>
        /// Cover art, poison, revive and empty-cell regions share one row band (y 614 to 753)
        /// except poison, which sits in the band below it.
        /// </summary>
        private Rect        iconTexRect  = Rect.MinMaxRect(000f, 614f, 153f, 753f);
        private Rect        poisonTexRect = Rect.MinMaxRect(000f, 755f, 153f, 894f);
        private Rect        reviveTexRect = Rect.MinMaxRect(319f, 614f, 471f, 753f);
        private Rect        emptyTexRect = Rect.MinMaxRect(159f, 614f, 313f, 753f);
        /// <summary>
        /// Min and max corners are the same point, so this rect has zero area. On the store-point
        /// card Start passes this field to TextureToUV by reference, and spWindow later uses the
        /// field as the frame for every scratched cover.
        /// </summary>
        private Rect        alphaTexRect = Rect.MinMaxRect(768f, 1024f, 768f, 1024f);
        /// <summary>
        /// Stop icon region, taller than wide; Start turns the sprite a quarter turn after sizing
        /// it.
        /// </summary>
        private Rect        stopTexRect = Rect.MinMaxRect(340f, 427f, 498f, 715f);
        
        /// <summary>
        /// Revive card grid, in screen coordinates measured from the top-left: the hit tests
        /// compare against Screen.height minus the touch y. Columns start at 1/5, 2/5 and 3/5 of
        /// the width and rows at 1/3 and 1/2 of the height. On 720×1280 the cells start at x 144,
        /// 288 and 432 and at y ≈ 426.7 and 640.
        /// </summary>
        private Vector2     icon1Pos = 
            Vector2.right * (Screen.width / 5f) +
            Vector2.up   *  (Screen.height / 3f)* 1f;
        private Vector2     icon2Pos =
            Vector2.right * (Screen.width / 2f - Screen.width / 10f) +
            Vector2.up   * ((Screen.height    / 3f)* 1f);
        private Vector2     icon3Pos =
            Vector2.right * (Screen.width / 2f + Screen.width / 10f) +
            Vector2.up   * ((Screen.height    / 3f)* 1f);
        private Vector2     icon4Pos =
            Vector2.right * (Screen.width / 5f) +
            Vector2.up * ((Screen.height / 3f) * 1.5f);
        private Vector2     icon5Pos =
            Vector2.right * (Screen.width / 2f - Screen.width / 10f) +
            Vector2.up   * ((Screen.height    / 3f) * 1.5f);
        private Vector2     icon6Pos =
            Vector2.right * (Screen.width / 2f + Screen.width / 10f) +
            Vector2.up   * ((Screen.height    / 3f) * 1.5f);
        /// <summary>
        /// Store-point grid, numbered down each column: _icon1 to _icon3 form the left column,
        /// _icon4 to _icon6 the middle and _icon7 to _icon9 the right. Rows mix height and width
        /// terms. On 720×1280 the columns start at x 120, 288 and 456 and the rows at y ≈ 297.4,
        /// 509.8 and 722.2.
        /// </summary>
        private Vector2     _icon1Pos =
            Vector2.right * (Screen.width / 2f - Screen.width / 3f) +
            Vector2.up *    (Screen.height / 2.2f - Screen.height / 4.5f);
        private Vector2     _icon2Pos =
            Vector2.right * (Screen.width / 2f - Screen.width / 3f) +
            Vector2.up   *  (Screen.height / 2.2f - Screen.width / 10f);
        private Vector2     _icon3Pos =
            Vector2.right * (Screen.width / 2f - Screen.width / 3f) +
            Vector2.up   *  (Screen.height / 2.2f+ Screen.height / 4.5f - Screen.width / 5f);
        private Vector2     _icon4Pos =
            Vector2.right * (Screen.width / 2f - Screen.width / 10f) +
            Vector2.up   *  (Screen.height / 2.2f - Screen.height / 4.5f);
        private Vector2     _icon5Pos =
            Vector2.right *  (Screen.width / 2f - Screen.width / 10f) +
            Vector2.up   *   (Screen.height / 2.2f - Screen.width / 10f);
        private Vector2     _icon6Pos =
            Vector2.right *  (Screen.width / 2f - Screen.width / 10f) +
            Vector2.up   *  (Screen.height / 2.2f + Screen.height / 4.5f - Screen.width / 5f);
        private Vector2     _icon7Pos =
            Vector2.right *  (Screen.width / 2f + Screen.width / 3f - Screen.width / 5f) +
            Vector2.up   *   (Screen.height / 2.2f - Screen.height / 4.5f);
        private Vector2     _icon8Pos =
            Vector2.right *  (Screen.width / 2f + Screen.width / 3f - Screen.width / 5f) +
            Vector2.up   *   (Screen.height / 2.2f - Screen.width / 10f);
        private Vector2     _icon9Pos =
            Vector2.right *  (Screen.width / 2f + Screen.width / 3f - Screen.width / 5f) +
            Vector2.up   *   (Screen.height / 2.2f + Screen.height / 4.5f - Screen.width / 5f);
        /// <summary>
        /// The x set here is replaced in Start once stopIcon's size is known. The y sits at 8/9 of
        /// the screen height, about 1137.8 on a 1280-high screen.
        /// </summary>
        private Vector2     _stopIconPos =
            Vector2.right * (Screen.width - ((Screen.width / 2f) - (Screen.width / 10f))) +
            Vector2.up   * (Screen.height / 1.125f);
        /// <summary>
        /// Regions of the three scratch animation frames, in pixel units like the other atlas
        /// rects.
        /// </summary>
        private Rect        scratch1TexRect = Rect.MinMaxRect(191f, 589f, 351f, 727f);
        private Rect        scratch2TexRect = Rect.MinMaxRect(352f, 589f, 510f, 727f);
        private Rect        scratch3TexRect = Rect.MinMaxRect(352f, 728f, 510f, 868f);
        /// <summary>
        /// One screen width to the left of the origin. Hidden sprites are parked here instead of
        /// being destroyed or disabled.
        /// </summary>
        private Vector2     offScreenPos = Vector2.right * -1 * Screen.width;
        /// <summary>
        /// Half a cell on each axis, so text shown at a cell's position plus this offset starts
        /// half a cell in from the cell's corner; on a 720-wide screen that is (72, 72).
        /// </summary>
        private Vector2     textOffset = Vector2.up * (Screen.width / 5f * 0.5f) + Vector2.right * (Screen.width / 5f * 0.5f);

        /// <summary>
        /// Hidden contents of each card, indexed by cell number minus one: six entries for the
        /// revive card and nine for the store-point card.
        /// </summary>
        private Reward[]    reviveScratchRewardArray = new Reward[6];
        private Reward[]    spScratchArray = new Reward[9];

        /// <summary>
        /// Index of the scratched cell whose outcome is still to be settled, or -1 when none is
        /// pending. The settle code checks this field, not the touch, so a pass started on a later
        /// frame can settle a cell tapped in an earlier one.
        /// </summary>
        private int         iconChosen = -1;
        /// <summary>
        /// Contents of the last tapped cell, copied from the card array at tap time; the settle
        /// code switches on it.
        /// </summary>
        private Reward      chosenReward = Reward.poison;
        /// <summary>
        /// Text popup component living on its own GameObject, so every ending destroys it along
        /// with this one.
        /// </summary>
        private MenuChanceText textInstance;

        /// <summary>
        /// Chosen once in Start and never changed after. It decides which card is built and which
        /// coroutine Update starts.
        /// </summary>
        private bool        reviveGame;

        /// <summary>
        /// Sum of the point cells settled on the store-point card. It is paid out, truncated to
        /// int, only when the stop icon is tapped, and nothing is paid when poison ends the card.
        /// </summary>
        private float       StorePointsTotal = 0f;

        /// <summary>
        /// Own audio source for scratch, win and button sounds, muted in Start when sound is off.
        /// The lose and revive sounds go through Constants.SFXSource instead.
        /// </summary>
        private AudioSource aSource;

        private Vector2     lastTouchPos;
        /// <summary>
        /// Keeps the store-point lose sound to a single play.
        /// </summary>
        private bool        soundPlayed;
        /// <summary>
        /// Set by a stop tap; spWindow does nothing once it is true, so no cell can be scratched
        /// and the stop cannot be repeated during the payout delay.
        /// </summary>
        private bool        stopping;

        /// <summary>
        /// Builds the whole card in one go: picks the card, creates every sprite, fills the hidden
        /// contents and sets each reward sprite's frame to match them. Unity runs Start before the
        /// first Update, which the coroutines rely on since they touch every sprite of the chosen
        /// card without null checks.
        /// </summary>
        private void Start()
        {
            // Resets the count of settled point cells; the stop tap needs it to be non-zero.
            PointManager.IconsScratched = 0;
            aSource = gameObject.AddComponent<AudioSource>();
            aSource.mute = !Constants.PlaySound;
            // The text component gets a new, separate GameObject; both are destroyed explicitly at
            // every ending.
            textInstance = new GameObject().AddComponent<MenuChanceText>();

            SpriteMaterial = Constants.scratch_it_mat;
            gameObject.layer = 16;
            CameraDrawOrder = 57;
            AutoUpdateMesh = true;

            Initialize();

            // A roll under 0.5 gives the revive card, so outside Harmony mode each card has an
            // even chance. In Harmony mode the store-point card is always used.
            float roll = Random.Range(0f, 1f);

            if (roll < 0.5f && Constants.CurrentGameMode != GameMode.Harmony)
            {
                reviveGame = true;
            }
                
            else
                reviveGame = false;

            
            // Full-screen sprite cut from a 1×1 texel region with its own material, ordered at -51
            // against the background's -50.
            darken = GetSprite(Rect.MinMaxRect(0f, 0f, 1f, 1f));
            darken.Position = Vector2.zero;
            darken.Size = Vector2.right * Screen.width + Vector2.up * Screen.height;
            darken.gObject.renderer.material = Constants.darkenMat;
            darken.Order = -51;
            
            if (reviveGame)
                 BG = GetSprite(BGTexRect);
            else BG = GetSprite(spBGTexRect);

            BG.Position = BGPos;
            // The background covers 340/360 of the width and 280/360 of the height. Together with
            // the BGPos offsets of 10/360 and 40/360, this leaves margins of 10/360 on both sides
            // and 40/360 above and below.
            BG.Size = Vector2.right * Screen.width * 0.9444444f + Vector2.up * Screen.height * 0.7777778f;
            BG.Order = -50;

            if (reviveGame)
            {
                // Every revive cell starts as poison; the two revive cells are written over two of
                // them below.
                for (int n = 0; n < reviveScratchRewardArray.Length; n++)
                    reviveScratchRewardArray[n] = Reward.poison;

                // Each reward sprite starts with poison art and switches to revive art only for
                // the cells chosen below, so the art and the array stay in step.
                reward1 = GetSprite(poisonTexRect);
                reward1.Position = icon1Pos;
                reward1.Size = iconSize;
                reward1.Order = -2;

                reward2 = GetSprite(poisonTexRect);
                reward2.Position = icon2Pos;
                reward2.Size = iconSize;
                reward2.Order = -2;

                reward3 = GetSprite(poisonTexRect);
                reward3.Position = icon3Pos;
                reward3.Size = iconSize;
                reward3.Order = -2;

                reward4 = GetSprite(poisonTexRect);
                reward4.Position = icon4Pos;
                reward4.Size = iconSize;
                reward4.Order = -2;

                reward5 = GetSprite(poisonTexRect);
                reward5.Position = icon5Pos;
                reward5.Size = iconSize;
                reward5.Order = -2;

                reward6 = GetSprite(poisonTexRect);
                reward6.Position = icon6Pos;
                reward6.Size = iconSize;
                reward6.Order = -2;

                // First revive cell: any of 0 to 5, since the int overload of Random.Range
                // excludes its maximum.
                int cell = Random.Range(0, 6);
                reviveScratchRewardArray[cell] = Reward.revive;

                // Rect is a struct, so converting this local copy leaves the reviveTexRect field
                // in pixel units. Cell index n maps to reward sprite n+1 in the switch.
                Rect tempRect = reviveTexRect;
                TextureToUV(ref tempRect);

                switch (cell)
                {
                    case 0: reward1.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 1: reward2.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 2: reward3.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 3: reward4.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 4: reward5.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 5: reward6.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                }

                // Second revive cell: roll 0 to 4 and, if the roll hits the first revive cell,
                // step to the next cell. Rolling only up to 4 leaves room for that step, so the
                // result stays in 0 to 5 and always differs from the first; for example, a first
                // cell of 3 and a roll of 3 gives 4, and a first cell of 5 and a roll of 2 gives
                // 2. The card therefore always ends with exactly two revive cells.
                cell = Random.Range(0, 5);

                if (reviveScratchRewardArray[cell] != Reward.revive)
                     reviveScratchRewardArray[cell] = Reward.revive;
                else reviveScratchRewardArray[++cell] = Reward.revive;

                // Gives the second revive cell's sprite the revive art, using the same
                // index-to-sprite mapping as above.
                switch (cell)
                {
                    case 0: reward1.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 1: reward2.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 2: reward3.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 3: reward4.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 4: reward5.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                    case 5: reward6.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                }

                // Covers are created at the same positions and size as the rewards they hide until
                // scratched.
                icon1 = GetSprite(iconTexRect);
                icon1.Position = icon1Pos;
                icon1.Size = iconSize;

                icon2 = GetSprite(iconTexRect);
                icon2.Position = icon2Pos;
                icon2.Size = iconSize;

                icon3 = GetSprite(iconTexRect);
                icon3.Position = icon3Pos;
                icon3.Size = iconSize;

                icon4 = GetSprite(iconTexRect);
                icon4.Position = icon4Pos;
                icon4.Size = iconSize;

                icon5 = GetSprite(iconTexRect);
                icon5.Position = icon5Pos;
                icon5.Size = iconSize;

                icon6 = GetSprite(iconTexRect);
                icon6.Position = icon6Pos;
                icon6.Size = iconSize;

                // Scratch frames start parked off screen and use the GUI material rather than the
                // card's own.
                scratch1 = GetSprite(scratch1TexRect);
                scratch1.Position = offScreenPos;
                scratch1.Size = iconSize;
                scratch1.gObject.renderer.material = Constants.GUIMat;

                scratch2 = GetSprite(scratch2TexRect);
                scratch2.Position = offScreenPos;
                scratch2.Size = iconSize;
                scratch2.gObject.renderer.material = Constants.GUIMat;

                scratch3 = GetSprite(scratch3TexRect);
                scratch3.Position = offScreenPos;
                scratch3.Size = iconSize;
                scratch3.gObject.renderer.material = Constants.GUIMat;
            }
            else
            {
                // Every store-point cell starts with the empty frame and only poison cells get
                // other art below. Point cells therefore all look alike, and their value appears
                // only as popup text when scratched.
                reward1 = GetSprite(emptyTexRect);
                reward1.Position = _icon1Pos;
                reward1.Size = smallIconSize;
                reward1.Order = -2;

                reward2 = GetSprite(emptyTexRect);
                reward2.Position = _icon2Pos;
                reward2.Size = smallIconSize;
                reward2.Order = -2;

                reward3 = GetSprite(emptyTexRect);
                reward3.Position = _icon3Pos;
                reward3.Size = smallIconSize;
                reward3.Order = -2;

                reward4 = GetSprite(emptyTexRect);
                reward4.Position = _icon4Pos;
                reward4.Size = smallIconSize;
                reward4.Order = -2;

                reward5 = GetSprite(emptyTexRect);
                reward5.Position = _icon5Pos;
                reward5.Size = smallIconSize;
                reward5.Order = -2;

                reward6 = GetSprite(emptyTexRect);
                reward6.Position = _icon6Pos;
                reward6.Size = smallIconSize;
                reward6.Order = -2;

                reward7 = GetSprite(emptyTexRect);
                reward7.Position = _icon7Pos;
                reward7.Size = smallIconSize;
                reward7.Order = -2;

                reward8 = GetSprite(emptyTexRect);
                reward8.Position = _icon8Pos;
                reward8.Size = smallIconSize;
                reward8.Order = -2;

                reward9 = GetSprite(emptyTexRect);
                reward9.Position = _icon9Pos;
                reward9.Size = smallIconSize;
                reward9.Order = -2;

                // Local UV copy of the poison rect, used for the frame swaps below.
                Rect tempRect = poisonTexRect;
                TextureToUV(ref tempRect);
                // The alphaTexRect field itself is passed by reference here, so spWindow later
                // reads whatever TextureToUV leaves in it; this runs only on the store-point card,
                // the only card that uses it.
                TextureToUV(ref alphaTexRect);

                int poisonsPlaced = 0;
                // Three or four poison cells, since the int overload of Random.Range excludes 5.
                int poisonCount = Random.Range(3, 5);

                // Rolls any of the nine cells and counts a cell only if it is not poison yet. A
                // cell that is already poison is rolled again, so poisonCount is the number of
                // distinct poison cells.
                while (poisonsPlaced < poisonCount)
                {
                    int cell = Random.Range(0, 9);

                    if (spScratchArray[cell] != Reward.poison)
                    {
                        spScratchArray[cell] = Reward.poison;

                        switch (cell)
                        {
                            case 0: reward1.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 1: reward2.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 2: reward3.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 3: reward4.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 4: reward5.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 5: reward6.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 6: reward7.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 7: reward8.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                            case 8: reward9.SetupBaseFrame(tempRect.xMin, tempRect.yMin, tempRect.xMax, tempRect.yMax); break;
                        }

                        poisonsPlaced++;
                    }
                }

                // Every non-poison cell gets a store-point value from a single roll. The band
                // widths set the odds: 100 at 33%, 200 at 17%, 300 at 13%, 400 at 10%, 500 at 7%,
                // 600 at 5%, 700 at 4%, 800 at 4%, 900 at 3% and 1000 at 4%. For example, a roll
                // of 0.70 lies in [0.63, 0.73) and gives 400.
                for (int i = 0; i < spScratchArray.Length; i++)
                {
                    if (spScratchArray[i] != Reward.poison)
                    {
                        // Reuses the card-choice roll variable, whose first value is no longer
                        // needed.
                        roll = Random.Range(0f, 1f);

                        if (roll < 0.33f && roll >= 0f)
                            spScratchArray[i] = Reward.sPoints100;

                        if (roll < 0.5f && roll >= 0.33f)
                            spScratchArray[i] = Reward.sPoints200;

                        if (roll < 0.63f && roll >= 0.50f)
                            spScratchArray[i] = Reward.sPoints300;

                        if (roll < 0.73f && roll >= 0.63f)
                            spScratchArray[i] = Reward.sPoints400;

                        if (roll < 0.80f && roll >= 0.73f)
                            spScratchArray[i] = Reward.sPoints500;

                        if (roll < 0.85f && roll >= 0.80f)
                            spScratchArray[i] = Reward.sPoints600;

                        if (roll < 0.89f && roll >= 0.85f)
                            spScratchArray[i] = Reward.sPoints700;

                        if (roll < 0.93f && roll >= 0.89f)
                            spScratchArray[i] = Reward.sPoints800;

                        if (roll < 0.96f && roll >= 0.93f)
                            spScratchArray[i] = Reward.sPoints900;

                        if (roll < 1.00f && roll >= 0.96f)
                            spScratchArray[i] = Reward.sPoints1000;
                    }
                }

                // Covers for all nine cells, at the same spots and size as the rewards beneath
                // them.
                icon1 = GetSprite(iconTexRect);
                icon1.Position = _icon1Pos;
                icon1.Size = smallIconSize;

                icon2 = GetSprite(iconTexRect);
                icon2.Position = _icon2Pos;
                icon2.Size = smallIconSize;

                icon3 = GetSprite(iconTexRect);
                icon3.Position = _icon3Pos;
                icon3.Size = smallIconSize;

                icon4 = GetSprite(iconTexRect);
                icon4.Position = _icon4Pos;
                icon4.Size = smallIconSize;

                icon5 = GetSprite(iconTexRect);
                icon5.Position = _icon5Pos;
                icon5.Size = smallIconSize;

                icon6 = GetSprite(iconTexRect);
                icon6.Position = _icon6Pos;
                icon6.Size = smallIconSize;

                icon7 = GetSprite(iconTexRect);
                icon7.Position = _icon7Pos;
                icon7.Size = smallIconSize;

                icon8 = GetSprite(iconTexRect);
                icon8.Position = _icon8Pos;
                icon8.Size = smallIconSize;

                icon9 = GetSprite(iconTexRect);
                icon9.Position = _icon9Pos;
                icon9.Size = smallIconSize;

                // Sized with its own proportions (0.75 of a cell by 1.25 of a cell), then turned a
                // quarter turn with Rotate(π/2), and drawn with the power-up material.
                stopIcon = GetSprite(stopTexRect);
                stopIcon.Size = new Vector2(smallIconSize.y * 0.75f, smallIconSize.x * 1.25f);
                stopIcon.gObject.renderer.material = Constants.PUIconsMat;
                stopIcon.Rotate(Mathf.PI / 2);
                // Recomputes _stopIconPos.x from stopIcon.Size.y as read back after Rotate. If
                // that reads 1.25 × 144 = 180 on a 720-wide screen, x = 720 − (360 − 90) = 450,
                // which the stop hit tests use as the right edge of the icon's box.
                _stopIconPos.x = (Screen.width) - (Screen.width / 2f - stopIcon.Size.y / 2);
                stopIcon.Position = _stopIconPos;

                // Scratch frames for the smaller store-point cells, parked off screen until a tap.
                scratch1 = GetSprite(scratch1TexRect);
                scratch1.Position = offScreenPos;
                scratch1.Size = smallIconSize;
                scratch1.gObject.renderer.material = Constants.GUIMat;

                scratch2 = GetSprite(scratch2TexRect);
                scratch2.Position = offScreenPos;
                scratch2.Size = smallIconSize;
                scratch2.gObject.renderer.material = Constants.GUIMat;

                scratch3 = GetSprite(scratch3TexRect);
                scratch3.Position = offScreenPos;
                scratch3.Size = smallIconSize;
                scratch3.gObject.renderer.material = Constants.GUIMat;
            }

            // Makes sure spScratchArray holds at least one poison, writing it at index 0 to 7
            // because the int overload of Random.Range excludes 8. The store-point card already
            // has three or four poisons, so this changes the array only when none is present; it
            // runs for both cards, but only spWindow reads this array.
            if (spScratchArray[0] != Reward.poison &&
                spScratchArray[1] != Reward.poison &&
                spScratchArray[2] != Reward.poison &&
                spScratchArray[3] != Reward.poison &&
                spScratchArray[4] != Reward.poison &&
                spScratchArray[5] != Reward.poison &&
                spScratchArray[6] != Reward.poison &&
                spScratchArray[7] != Reward.poison &&
                spScratchArray[8] != Reward.poison)
            {
                int i = Random.Range(0, 8);
                spScratchArray[i] = Reward.poison;
            }
        }

        /// <summary>
        /// Starts a new coroutine pass every frame instead of one long loop. Each pass handles the
        /// current frame's touch and ends with yield return null. A pass that hits a scratch or an
        /// outcome keeps running over later frames through its waits, so several passes can be
        /// alive at once. The shared flags iconBeingUsed, iconChosen, useWindow and stopping keep
        /// those overlapping passes from repeating work.
        /// </summary>
        private void Update()
        {
            if (reviveGame)
                StartCoroutine(reviveWindow());
            else
            {
                // useWindow turns false on a poison tap, after which no new store-point passes
                // start.
                if (useWindow)
                    StartCoroutine(spWindow());
            }
        }

        /// <summary>
        /// Handles one frame of the revive card: a released touch may scratch one cell, a held
        /// touch raises the hovered cover, and a pending iconChosen is settled as a revive or a
        /// loss.
        /// </summary>
        private IEnumerator reviveWindow()
        {
            if (Input.touchCount > 0)
            {
                Touch theTouch = Input.GetTouch(0);

                // Only a touch in its Ended phase counts as a tap, and only until the first
                // scratch, because iconBeingUsed stays true from then on.
                if (theTouch.phase == TouchPhase.Ended &&
                    !iconBeingUsed)
                {
                    touchPos = Input.GetTouch(0).position;

                    // Tests the touch against the cell box in top-left screen space; Unity
                    // measures the touch y from the bottom, so it is flipped with Screen.height.
                    // For example, on 720×1280 a release at (200, 800) gives a flipped y of 480,
                    // which is inside cell 1's box of x 144–288 and y ≈ 426.7–570.7.
                    if (touchPos.x > icon1Pos.x &&
                        touchPos.x < icon1Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon1Pos.y &&
                        Screen.height - touchPos.y < icon1Pos.y + iconSize.y &&
                        iconChosen == -1 && !iconBeingUsed && !icon1Used)
                    {
                        // Claims the card before the first yield, so the passes started on the
                        // following frames neither scratch another cell nor ignore the pending
                        // result. Those later passes settle the cell recorded in iconChosen.
                        iconBeingUsed = true;
                        chosenReward = reviveScratchRewardArray[0];
                        iconChosen = 0;
                        icon1.Position = icon1Pos;
                        icon1Used = true;
                        aSource.PlayOneShot(Constants.SFXScratchAction);
                        // Sends the cover off screen, uncovering the reward sprite, then plays the
                        // three scratch frames over it at 0.33 s each, about a second in all.
                        icon1.Position = offScreenPos;
                        scratch1.Position = icon1Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch1.Position = offScreenPos;
                        scratch2.Position = icon1Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch2.Position = offScreenPos;
                        scratch3.Position = icon1Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch3.Position = offScreenPos;
                    }

                    // Cell 2, array index 1, handled with the same steps as cell 1.
                    if (touchPos.x > icon2Pos.x &&
                        touchPos.x < icon2Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon2Pos.y &&
                        Screen.height - touchPos.y < icon2Pos.y + iconSize.y &&
                        iconChosen == -1 && !iconBeingUsed && !icon2Used)
                    {
                        iconBeingUsed = true;
                        chosenReward = reviveScratchRewardArray[1];
                        iconChosen = 1;
                        icon2.Position = icon2Pos;
                        icon2Used = true;
                        aSource.PlayOneShot(Constants.SFXScratchAction);
                        icon2.Position = offScreenPos;
                        scratch1.Position = icon2Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch1.Position = offScreenPos;
                        scratch2.Position = icon2Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch2.Position = offScreenPos;
                        scratch3.Position = icon2Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch3.Position = offScreenPos;
                    }

                    // Cell 3, array index 2: same steps, at the top row's right column.
                    if (touchPos.x > icon3Pos.x &&
                        touchPos.x < icon3Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon3Pos.y &&
                        Screen.height - touchPos.y < icon3Pos.y + iconSize.y &&
                        iconChosen == -1 && !iconBeingUsed && !icon3Used)
                    {
                        iconBeingUsed = true;
                        chosenReward = reviveScratchRewardArray[2];
                        iconChosen = 2;
                        icon3.Position = icon3Pos;
                        icon3Used = true;
                        aSource.PlayOneShot(Constants.SFXScratchAction);
                        icon3.Position = offScreenPos;
                        scratch1.Position = icon3Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch1.Position = offScreenPos;
                        scratch2.Position = icon3Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch2.Position = offScreenPos;
                        scratch3.Position = icon3Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch3.Position = offScreenPos;
                    }

                    // Cell 4, array index 3: first cell of the lower row.
                    if (touchPos.x > icon4Pos.x &&
                        touchPos.x < icon4Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon4Pos.y &&
                        Screen.height - touchPos.y < icon4Pos.y + iconSize.y &&
                        iconChosen == -1 && !iconBeingUsed && !icon4Used)
                    {
                        iconBeingUsed = true;
                        chosenReward = reviveScratchRewardArray[3];
                        iconChosen = 3;
                        icon4.Position = icon4Pos;
                        icon4Used = true;
                        aSource.PlayOneShot(Constants.SFXScratchAction);
                        icon4.Position = offScreenPos;
                        scratch1.Position = icon4Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch1.Position = offScreenPos;
                        scratch2.Position = icon4Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch2.Position = offScreenPos;
                        scratch3.Position = icon4Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch3.Position = offScreenPos;
                    }

                    // Cell 5, array index 4.
                    if (touchPos.x > icon5Pos.x &&
                        touchPos.x < icon5Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon5Pos.y &&
                        Screen.height - touchPos.y < icon5Pos.y + iconSize.y &&
                        iconChosen == -1 && !iconBeingUsed && !icon5Used)
                    {
                        iconBeingUsed = true;
                        chosenReward = reviveScratchRewardArray[4];
                        iconChosen = 4;
                        icon5.Position = icon5Pos;
                        icon5Used = true;
                        aSource.PlayOneShot(Constants.SFXScratchAction);
                        icon5.Position = offScreenPos;
                        scratch1.Position = icon5Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch1.Position = offScreenPos;
                        scratch2.Position = icon5Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch2.Position = offScreenPos;
                        scratch3.Position = icon5Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch3.Position = offScreenPos;
                    }

                    // Cell 6, array index 5, the last cell of the revive card.
                    if (touchPos.x > icon6Pos.x &&
                        touchPos.x < icon6Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon6Pos.y &&
                        Screen.height - touchPos.y < icon6Pos.y + iconSize.y &&
                        iconChosen == -1 && !iconBeingUsed && !icon6Used)
                    {
                        iconBeingUsed = true;
                        chosenReward = reviveScratchRewardArray[5];
                        iconChosen = 5;
                        icon6.Position = icon6Pos;
                        icon6Used = true;
                        aSource.PlayOneShot(Constants.SFXScratchAction);
                        icon6.Position = offScreenPos;
                        scratch1.Position = icon6Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch1.Position = offScreenPos;
                        scratch2.Position = icon6Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch2.Position = offScreenPos;
                        scratch3.Position = icon6Pos;

                        yield return new WaitForSeconds(0.33f);

                        scratch3.Position = offScreenPos;
                    }
                }
            }

            // Hover pass for a touch that is still down. The cover under the finger is drawn 5
            // units off its home on y and every other cover is set back home. The whole pass is
            // skipped once iconBeingUsed is set, so the scratched cover stays off screen.
            if (Input.touchCount > 0 &&
                Input.GetTouch(0).phase != TouchPhase.Ended &&
                Input.GetTouch(0).phase != TouchPhase.Canceled)
            {
                touchPos = Input.GetTouch(0).position;
                lastTouchPos = touchPos;

                if (!iconBeingUsed)
                {
                    if (touchPos.x > icon1Pos.x &&
                        touchPos.x < icon1Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon1Pos.y &&
                        Screen.height - touchPos.y < icon1Pos.y + iconSize.y)
                    {
                        icon1.Position = icon1Pos + Vector2.up * 5;
                    }

                    else icon1.Position = icon1Pos;

                    if (touchPos.x > icon2Pos.x &&
                        touchPos.x < icon2Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon2Pos.y &&
                        Screen.height - touchPos.y < icon2Pos.y + iconSize.y)
                    {
                        icon2.Position = icon2Pos + Vector2.up * 5;
                    }

                    else icon2.Position = icon2Pos;

                    if (touchPos.x > icon3Pos.x &&
                        touchPos.x < icon3Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon3Pos.y &&
                        Screen.height - touchPos.y < icon3Pos.y + iconSize.y)
                    {
                        icon3.Position = icon3Pos + Vector2.up * 5;
                    }

                    else icon3.Position = icon3Pos;

                    if (touchPos.x > icon4Pos.x &&
                        touchPos.x < icon4Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon4Pos.y &&
                        Screen.height - touchPos.y < icon4Pos.y + iconSize.y)
                    {
                        icon4.Position = icon4Pos + Vector2.up * 5;
                    }

                    else icon4.Position = icon4Pos;

                    if (touchPos.x > icon5Pos.x &&
                        touchPos.x < icon5Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon5Pos.y &&
                        Screen.height - touchPos.y < icon5Pos.y + iconSize.y)
                    {
                        icon5.Position = icon5Pos + Vector2.up * 5;
                    }

                    else icon5.Position = icon5Pos;

                    if (touchPos.x > icon6Pos.x &&
                        touchPos.x < icon6Pos.x + iconSize.x &&
                        Screen.height - touchPos.y > icon6Pos.y &&
                        Screen.height - touchPos.y < icon6Pos.y + iconSize.y)
                    {
                        icon6.Position = icon6Pos + Vector2.up * 5;
                    }

                    else icon6.Position = icon6Pos;
                }
            }
            else
            {
                // With no touch held, unscratched covers go back home; a scratched cover is left
                // where the scratch put it.
                if (!icon1Used) icon1.Position = icon1Pos;
                if (!icon2Used) icon2.Position = icon2Pos;
                if (!icon3Used) icon3.Position = icon3Pos;
                if (!icon4Used) icon4.Position = icon4Pos;
                if (!icon5Used) icon5.Position = icon5Pos;
                if (!icon6Used) icon6.Position = icon6Pos;
            }

            // Settles the pending cell. This normally begins on the pass after the tap, while the
            // earlier pass is still playing the scratch frames, because this check looks only at
            // iconChosen and not at iconBeingUsed.
            if (iconChosen != -1)
            {
                switch (chosenReward)
                {
                    case Reward.revive:
                        
                        switch (iconChosen)
                        {
                            case 0: icon1.Position = offScreenPos; break;
                            case 1: icon2.Position = offScreenPos; break;
                            case 2: icon3.Position = offScreenPos; break;
                            case 3: icon4.Position = offScreenPos; break;
                            case 4: icon5.Position = offScreenPos; break;
                            case 5: icon6.Position = offScreenPos; break;
                        }

                        // Cleared before the first wait so that the passes on the following frames
                        // find nothing to settle and the outcome runs once.
                        iconChosen = -1;
                        
                        // Two one-second waits: the revive sound plays after the first, and the
                        // player returns after the second.
                        yield return new WaitForSeconds(1f);

                        Constants.SFXSource.PlayOneShot(Constants.SFXScratchWinRevive);

                        yield return new WaitForSeconds(1f);

                        // Brings the player back at the camera's height. The next spawn height is
                        // set 20 above the camera, the player is placed at (0, camera y, 0),
                        // Boost(false, 8) is called, and the stop, death and kill flags are
                        // cleared.
                        PlacementManager.nextVeggieHeightMin = player.MyCam.transform.position.y + 20;
                        player.transform.position = Vector3.up * player.MyCam.transform.position.y;
                        player.Boost(false, 8);
                        player.Stopped = false;
                        player.MyCam.Stopped = false;
                        player.Dead = false;
                        player.Killing = false;
                        // A revive counts one more revive and resets the run of lost cards to
                        // zero.
                        PointManager.NumRevived++;
                        AccountManager.pScratchitsLostInARow = 0;
                        Constants.PowerupText.DisplayText(PowerupType.revived);
                        // In Precision mode the player comes back with exactly one life, and the
                        // lives display is updated to match.
                        if (Constants.CurrentGameMode == GameMode.Precision)
                        {
                            Constants.Player.lives = 1;
                            Constants.PDisplay.UpdateLives(Constants.Player.lives, true);
                        }

                        // Destroying this GameObject also stops every coroutine still running on
                        // it, which ends the card.
                        Destroy(textInstance.gameObject);
                        Destroy(gameObject);
                        
                        break;

                    // Loss: hides the cover and clears iconChosen as a revive does. The lose sound
                    // plays after one second, and after another second one more lost card is
                    // counted and Kill(false) is called with Killing cleared first.
                    case Reward.poison:

                        switch (iconChosen)
                        {
                            case 0: icon1.Position = offScreenPos; break;
                            case 1: icon2.Position = offScreenPos; break;
                            case 2: icon3.Position = offScreenPos; break;
                            case 3: icon4.Position = offScreenPos; break;
                            case 4: icon5.Position = offScreenPos; break;
                            case 5: icon6.Position = offScreenPos; break;
                        }

                        iconChosen = -1;

                        yield return new WaitForSeconds(1f);

                        Constants.SFXSource.PlayOneShot(Constants.SFXScratchLose);

                        yield return new WaitForSeconds(1f);

                        AccountManager.pScratchitsLostInARow++;
                        player.Killing = false;
                        player.Kill(false);

                        // Half a second between the kill and the removal of the card.
                        yield return new WaitForSeconds(0.5f);

                        Destroy(textInstance.gameObject);
                        Destroy(this.gameObject);

                        break;
                }
            }

            // Ends this frame's pass; Update starts the next one.
            yield return null;
        }

        /// <summary>
        /// Handles one frame of the store-point card. Unlike reviveWindow, it clears iconBeingUsed
        /// after each scratch, so cells can be scratched one after another. Each settled point cell
        /// adds to StorePointsTotal, a poison ends the card with nothing paid, and the stop icon
        /// pays out what has been collected.
        /// </summary>
        private IEnumerator spWindow()
        {
            // No work is done once the stop icon has been tapped.
            if (useWindow && !stopping)
            {
                if (Input.touchCount > 0)
                {
                    Touch theTouch = Input.GetTouch(0);

                    if (theTouch.phase == TouchPhase.Ended &&
                        !iconBeingUsed)
                    {
                        // Local touchPos for the tap tests; the hover code below uses the field of
                        // the same name.
                        Vector2 touchPos = Input.GetTouch(0).position;

                        // The tap box ends 12 units above the cell's bottom edge, while the hover
                        // box below uses the full cell. A touch in that strip raises the cover,
                        // but releasing it there does not scratch it.
                        if (touchPos.x > _icon1Pos.x &&
                            touchPos.x < _icon1Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon1Pos.y &&
                            Screen.height - touchPos.y < _icon1Pos.y + (smallIconSize.y - 12) &&
                            !icon1Used && !iconBeingUsed)
                        {
                            // Marks the cell and blocks other taps before the first yield;
                            // iconBeingUsed is released only after the animation.
                            icon1Used = true;
                            iconBeingUsed = true;
                            icon1.Position = _icon1Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[0];
                            iconChosen = 0;

                            // The value's text pops up at tap time, half a cell in from the cell's
                            // corner. A poison instead clears useWindow at once, so Update starts
                            // no further passes.
                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon1Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon1Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon1Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon1Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon1Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon1Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon1Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon1Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon1Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon1Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            // The cover goes off screen and the shared scratch frames play at the
                            // cell for 0.33 s each.
                            icon1.Position = offScreenPos;
                            scratch1.Position = _icon1Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon1Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon1Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            // Releasing iconBeingUsed lets this same pass settle the cell further
                            // down, and lets later passes accept new taps.
                            iconBeingUsed = false;
                            // The cover's frame becomes the alpha rect. The hover code below moves
                            // covers home whether used or not, so a scratched cover it puts back
                            // in its slot is drawn with this frame instead of the cover art.
                            icon1.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 2, array index 1, with the same steps as cell 1; cells 3 to 9
                        // repeat them with their own position, flag and index.
                        if (touchPos.x > _icon2Pos.x &&
                            touchPos.x < _icon2Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon2Pos.y &&
                            Screen.height - touchPos.y < _icon2Pos.y + (smallIconSize.y - 12) &&
                            !icon2Used && !iconBeingUsed)
                        {
                            icon2Used = true;
                            iconBeingUsed = true;
                            icon2.Position = _icon2Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[1];
                            iconChosen = 1;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon2Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon2Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon2Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon2Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon2Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon2Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon2Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon2Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon2Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon2Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon2.Position = offScreenPos;
                            scratch1.Position = _icon2Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon2Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon2Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon2.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 3, array index 2: bottom of the left column.
                        if (touchPos.x > _icon3Pos.x &&
                            touchPos.x < _icon3Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon3Pos.y &&
                            Screen.height - touchPos.y < _icon3Pos.y + (smallIconSize.y - 12) &&
                            !icon3Used && !iconBeingUsed)
                        {
                            icon3Used = true;
                            iconBeingUsed = true;
                            icon3.Position = _icon3Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[2];
                            iconChosen = 2;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon3Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon3Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon3Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon3Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon3Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon3Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon3Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon3Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon3Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon3Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon3.Position = offScreenPos;
                            scratch1.Position = _icon3Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon3Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon3Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon3.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 4, array index 3: top of the middle column.
                        if (touchPos.x > _icon4Pos.x &&
                            touchPos.x < _icon4Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon4Pos.y &&
                            Screen.height - touchPos.y < _icon4Pos.y + (smallIconSize.y - 12) &&
                            !icon4Used && !iconBeingUsed)
                        {
                            icon4Used = true;
                            iconBeingUsed = true;
                            icon4.Position = _icon4Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[3];
                            iconChosen = 3;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon4Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon4Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon4Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon4Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon4Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon4Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon4Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon4Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon4Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon4Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon4.Position = offScreenPos;
                            scratch1.Position = _icon4Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon4Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon4Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon4.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 5, array index 4: centre of the grid.
                        if (touchPos.x > _icon5Pos.x &&
                            touchPos.x < _icon5Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon5Pos.y &&
                            Screen.height - touchPos.y < _icon5Pos.y + (smallIconSize.y - 12) &&
                            !icon5Used && !iconBeingUsed)
                        {
                            icon5Used = true;
                            iconBeingUsed = true;
                            icon5.Position = _icon5Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[4];
                            iconChosen = 4;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon5Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon5Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon5Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon5Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon5Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon5Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon5Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon5Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon5Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon5Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon5.Position = offScreenPos;
                            scratch1.Position = _icon5Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon5Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon5Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon5.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 6, array index 5: bottom of the middle column.
                        if (touchPos.x > _icon6Pos.x &&
                            touchPos.x < _icon6Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon6Pos.y &&
                            Screen.height - touchPos.y < _icon6Pos.y + (smallIconSize.y - 12) &&
                            !icon6Used && !iconBeingUsed)
                        {
                            icon6Used = true;
                            iconBeingUsed = true;
                            icon6.Position = _icon6Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[5];
                            iconChosen = 5;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon6Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon6Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon6Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon6Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon6Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon6Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon6Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon6Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon6Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon6Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon6.Position = offScreenPos;
                            scratch1.Position = _icon6Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon6Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon6Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon6.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 7, array index 6: top of the right column.
                        if (touchPos.x > _icon7Pos.x &&
                            touchPos.x < _icon7Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon7Pos.y &&
                            Screen.height - touchPos.y < _icon7Pos.y + (smallIconSize.y - 12) &&
                            !icon7Used && !iconBeingUsed)
                        {
                            icon7Used = true;
                            iconBeingUsed = true;
                            icon7.Position = _icon7Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[6];
                            iconChosen = 6;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon7Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon7Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon7Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon7Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon7Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon7Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon7Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon7Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon7Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon7Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon7.Position = offScreenPos;
                            scratch1.Position = _icon7Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon7Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon7Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon7.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 8, array index 7.
                        if (touchPos.x > _icon8Pos.x &&
                            touchPos.x < _icon8Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon8Pos.y &&
                            Screen.height - touchPos.y < _icon8Pos.y + (smallIconSize.y - 12) &&
                            !icon8Used && !iconBeingUsed)
                        {
                            icon8Used = true;
                            iconBeingUsed = true;
                            icon8.Position = _icon8Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[7];
                            iconChosen = 7;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon8Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon8Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon8Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon8Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon8Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon8Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon8Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon8Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon8Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon8Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon8.Position = offScreenPos;
                            scratch1.Position = _icon8Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon8Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon8Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon8.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Cell 9, array index 8: bottom of the right column.
                        if (touchPos.x > _icon9Pos.x &&
                            touchPos.x < _icon9Pos.x + smallIconSize.x &&
                            Screen.height - touchPos.y > _icon9Pos.y &&
                            Screen.height - touchPos.y < _icon9Pos.y + (smallIconSize.y - 12) &&
                            !icon9Used && !iconBeingUsed)
                        {
                            icon9Used = true;
                            iconBeingUsed = true;
                            icon9.Position = _icon9Pos;
                            aSource.PlayOneShot(Constants.SFXScratchAction);
                            chosenReward = spScratchArray[8];
                            iconChosen = 8;

                            switch (spScratchArray[iconChosen])
                            {
                                case Reward.sPoints100: textInstance.DisplayText(_icon9Pos + textOffset, "100sp", 0.5f); break;
                                case Reward.sPoints200: textInstance.DisplayText(_icon9Pos + textOffset, "200sp", 0.5f); break;
                                case Reward.sPoints300: textInstance.DisplayText(_icon9Pos + textOffset, "300sp", 0.5f); break;
                                case Reward.sPoints400: textInstance.DisplayText(_icon9Pos + textOffset, "400sp", 0.5f); break;
                                case Reward.sPoints500: textInstance.DisplayText(_icon9Pos + textOffset, "500sp", 0.5f); break;
                                case Reward.sPoints600: textInstance.DisplayText(_icon9Pos + textOffset, "600sp", 0.5f); break;
                                case Reward.sPoints700: textInstance.DisplayText(_icon9Pos + textOffset, "700sp", 0.5f); break;
                                case Reward.sPoints800: textInstance.DisplayText(_icon9Pos + textOffset, "800sp", 0.5f); break;
                                case Reward.sPoints900: textInstance.DisplayText(_icon9Pos + textOffset, "900sp", 0.5f); break;
                                case Reward.sPoints1000: textInstance.DisplayText(_icon9Pos + textOffset, "1000sp", 0.5f); break;
                                case Reward.poison: useWindow = false; break;
                            }

                            icon9.Position = offScreenPos;
                            scratch1.Position = _icon9Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch1.Position = offScreenPos;
                            scratch2.Position = _icon9Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch2.Position = offScreenPos;
                            scratch3.Position = _icon9Pos;

                            yield return new WaitForSeconds(0.33f);

                            scratch3.Position = offScreenPos;
                            iconBeingUsed = false;
                            icon9.SetupBaseFrame(alphaTexRect.xMin, alphaTexRect.yMin, alphaTexRect.xMax, alphaTexRect.yMax);
                        }

                        // Stop icon tap. Its box is anchored at its right edge: x runs from
                        // _stopIconPos.x minus 0.75 of a cell up to _stopIconPos.x, and y runs
                        // 1.25 cells down from _stopIconPos.y. The tap counts only after at least
                        // one point cell has been settled, since IconsScratched starts at zero in
                        // Start.
                        if (touchPos.x < _stopIconPos.x &&
                            touchPos.x > _stopIconPos.x - (smallIconSize.x * 0.75f) &&
                            Screen.height - touchPos.y > _stopIconPos.y &&
                            Screen.height - touchPos.y < _stopIconPos.y + (smallIconSize.y * 1.25f) &&
                            PointManager.IconsScratched != 0)
                        {
                            // stopping is set before any wait, so no pass can scratch or stop
                            // again during the payout.
                            stopping = true;
                            // Pays the total as an int: it becomes the won amount and is added to
                            // the account's store points, and the run of lost cards resets before
                            // the account is updated. For example, settled cells of 100 and 300
                            // pay 400.
                            PointManager.crWon = (int)StorePointsTotal;
                            AccountManager.spTotal += (int)StorePointsTotal;
                            AccountManager.pScratchitsLostInARow = 0;
                            AccountManager.UpdateAccount();
                            aSource.PlayOneShot(Constants.SFXMenuButton);

                            // After a one-second pause the run still ends with Kill(false), as it
                            // does on a loss, and the card is removed half a second later.
                            yield return new WaitForSeconds(1f);
                            
                            player.Killing = false;
                            player.Kill(false);

                            yield return new WaitForSeconds(0.5f);

                            Destroy(textInstance.gameObject);
                            Destroy(this.gameObject);
                        }
                    }
                }
                // Hover pass. Unlike the revive card's, it also runs after cells have been
                // scratched, moves every cover under or away from the finger regardless of its
                // used flag, and raises the stop icon too.
                if (Input.touchCount > 0 &&
                    Input.GetTouch(0).phase != TouchPhase.Ended)
                {
                    touchPos = Input.GetTouch(0).position;

                    if (touchPos.x > _icon1Pos.x &&
                        touchPos.x < _icon1Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon1Pos.y &&
                        Screen.height - touchPos.y < _icon1Pos.y + smallIconSize.y)
                    {
                        icon1.Position = _icon1Pos + Vector2.up * 5;
                    }
                    else icon1.Position = _icon1Pos;

                    if (touchPos.x > _icon2Pos.x &&
                        touchPos.x < _icon2Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon2Pos.y &&
                        Screen.height - touchPos.y < _icon2Pos.y + smallIconSize.y)
                    {
                        icon2.Position = _icon2Pos + Vector2.up * 5;
                    }
                    else icon2.Position = _icon2Pos;

                    if (touchPos.x > _icon3Pos.x &&
                        touchPos.x < _icon3Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon3Pos.y &&
                        Screen.height - touchPos.y < _icon3Pos.y + smallIconSize.y)
                    {
                        icon3.Position = _icon3Pos + Vector2.up * 5;
                    }
                    else icon3.Position = _icon3Pos;

                    if (touchPos.x > _icon4Pos.x &&
                        touchPos.x < _icon4Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon4Pos.y &&
                        Screen.height - touchPos.y < _icon4Pos.y + smallIconSize.y)
                    {
                        icon4.Position = _icon4Pos + Vector2.up * 5;
                    }
                    else icon4.Position = _icon4Pos;

                    if (touchPos.x > _icon5Pos.x &&
                        touchPos.x < _icon5Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon5Pos.y &&
                        Screen.height - touchPos.y < _icon5Pos.y + smallIconSize.y)
                    {
                        icon5.Position = _icon5Pos + Vector2.up * 5;
                    }
                    else icon5.Position = _icon5Pos;

                    if (touchPos.x > _icon6Pos.x &&
                        touchPos.x < _icon6Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon6Pos.y &&
                        Screen.height - touchPos.y < _icon6Pos.y + smallIconSize.y)
                    {
                        icon6.Position = _icon6Pos + Vector2.up * 5;
                    }
                    else icon6.Position = _icon6Pos;

                    if (touchPos.x > _icon7Pos.x &&
                        touchPos.x < _icon7Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon7Pos.y &&
                        Screen.height - touchPos.y < _icon7Pos.y + smallIconSize.y)
                    {
                        icon7.Position = _icon7Pos + Vector2.up * 5;
                    }
                    else icon7.Position = _icon7Pos;

                    if (touchPos.x > _icon8Pos.x &&
                        touchPos.x < _icon8Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon8Pos.y &&
                        Screen.height - touchPos.y < _icon8Pos.y + smallIconSize.y)
                    {
                        icon8.Position = _icon8Pos + Vector2.up * 5;
                    }
                    else icon8.Position = _icon8Pos;

                    if (touchPos.x > _icon9Pos.x &&
                        touchPos.x < _icon9Pos.x + smallIconSize.x &&
                        Screen.height - touchPos.y > _icon9Pos.y &&
                        Screen.height - touchPos.y < _icon9Pos.y + smallIconSize.y)
                    {
                        icon9.Position = _icon9Pos + Vector2.up * 5;
                    }
                    else icon9.Position = _icon9Pos;

                    if (touchPos.x < _stopIconPos.x &&
                        touchPos.x > _stopIconPos.x - (smallIconSize.x * 0.75f) &&
                        Screen.height - touchPos.y > _stopIconPos.y &&
                        Screen.height - touchPos.y < _stopIconPos.y + (smallIconSize.y * 1.25f))
                    {
                        stopIcon.Position = _stopIconPos + Vector2.up * 5;
                    }
                    else stopIcon.Position = _stopIconPos;
                }
                else
                {
                    // With no touch held, only unscratched covers go home, and the stop icon
                    // returns to its place.
                    if (!icon1Used) icon1.Position = _icon1Pos;
                    if (!icon2Used) icon2.Position = _icon2Pos;
                    if (!icon3Used) icon3.Position = _icon3Pos;
                    if (!icon4Used) icon4.Position = _icon4Pos;
                    if (!icon5Used) icon5.Position = _icon5Pos;
                    if (!icon6Used) icon6.Position = _icon6Pos;
                    if (!icon7Used) icon7.Position = _icon7Pos;
                    if (!icon8Used) icon8.Position = _icon8Pos;
                    if (!icon9Used) icon9.Position = _icon9Pos;

                    stopIcon.Position = _stopIconPos;
                }

                // Settles a scratched cell once its animation is done, shown by iconBeingUsed
                // being false while iconChosen is still set. This normally happens in the pass
                // that ran the scratch, right after it released iconBeingUsed.
                if (iconChosen != -1 && !iconBeingUsed)
                {
                    // Counts settled non-poison cells; the stop tap needs this count to be
                    // non-zero.
                    if (chosenReward != Reward.poison)
                        PointManager.IconsScratched++;

                    switch (chosenReward)
                    {
                        // Each point case adds its value, plays the win sound and clears
                        // iconChosen, so the cell is added to the total only once.
                        case Reward.sPoints100:
                            StorePointsTotal += 100;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;

                        case Reward.sPoints200:
                            StorePointsTotal += 200;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;

                        // The 300 case also shows its text a second time at the cell; the other
                        // values show only the popup from the tap.
                        case Reward.sPoints300:
                            if (iconChosen == 0) textInstance.DisplayText(_icon1Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 1) textInstance.DisplayText(_icon2Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 2) textInstance.DisplayText(_icon3Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 3) textInstance.DisplayText(_icon4Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 4) textInstance.DisplayText(_icon5Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 5) textInstance.DisplayText(_icon6Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 6) textInstance.DisplayText(_icon7Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 7) textInstance.DisplayText(_icon8Pos + textOffset, "300sp", 0.5f);
                            if (iconChosen == 8) textInstance.DisplayText(_icon9Pos + textOffset, "300sp", 0.5f);
                            StorePointsTotal += 300;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        case Reward.sPoints400:
                            StorePointsTotal += 400;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        case Reward.sPoints500:
                            StorePointsTotal += 500;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        case Reward.sPoints600:
                            StorePointsTotal += 600;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        case Reward.sPoints700:
                            StorePointsTotal += 700;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        case Reward.sPoints800:
                            StorePointsTotal += 800;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        case Reward.sPoints900:
                            StorePointsTotal += 900;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        case Reward.sPoints1000:
                            StorePointsTotal += 1000;
                            aSource.PlayOneShot(Constants.SFXScratchWinPoints);
                            iconChosen = -1;
                            break;
                        
                        // Poison: the cover stays off screen, the settled-cell count returns to
                        // zero and StorePointsTotal is never paid. iconChosen is not cleared here,
                        // and soundPlayed keeps the lose sound to a single play.
                        case Reward.poison:

                            if (iconChosen == 0) icon1.Position = offScreenPos;
                            if (iconChosen == 1) icon2.Position = offScreenPos;
                            if (iconChosen == 2) icon3.Position = offScreenPos;
                            if (iconChosen == 3) icon4.Position = offScreenPos;
                            if (iconChosen == 4) icon5.Position = offScreenPos;
                            if (iconChosen == 5) icon6.Position = offScreenPos;
                            if (iconChosen == 6) icon7.Position = offScreenPos;
                            if (iconChosen == 7) icon8.Position = offScreenPos;
                            if (iconChosen == 8) icon9.Position = offScreenPos;

                            useWindow = false;
                            PointManager.IconsScratched = 0;

                            if (!soundPlayed)
                            {
                                Constants.SFXSource.PlayOneShot(Constants.SFXScratchLose);
                                soundPlayed = true;
                            }
                            
                            // After 1.5 s one more lost card is counted and the player is killed;
                            // half a second later the card is removed, which also ends its
                            // coroutines.
                            yield return new WaitForSeconds(1.5f);

                            AccountManager.pScratchitsLostInARow++;

                            player.Killing = false;
                            player.Kill(false);

                            yield return new WaitForSeconds(0.5f);

                            Destroy(textInstance.gameObject);
                            Destroy(this.gameObject);

                            break;
                    }
                }
            }

            // Ends this frame's pass; Update starts the next one while useWindow is true.
            yield return null;
        }
    }
}
