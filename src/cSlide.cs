/*
 * Draws a five-step volume bar in one of four placements: menu music, menu effects, pause-menu
 * music or pause-menu effects. Callers set status (the highest lit step) and call Init with the
 * placement type. Init creates and positions five buttons, selects one of them from status and
 * loads one texture per step. Render then draws steps 0 to status at the coordinates
 * SetStatusPosition gives, scaled from a 1280×1024 layout, while slideControl is true. Update
 * returns -1 without reading input.
 */
namespace PlanetDelta {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class cSlide {
        #region  FIELDS
        /// <summary>
        /// Reference layout size; Render scales every position and texture by back-buffer size over
        /// these values.
        /// </summary>
        public const float CS_SCREEN_WIDTH = 1280f;
        public const float CS_SCREEN_HEIGHT = 1024f;
        /// <summary>
        /// Positions are in the 1280×1024 layout, with Y measured from the bottom: Render draws at
        /// 1024 − Y − 32.
        /// </summary>
        public const float SLIDE_SOUND_POSX = 658f;
        public const float SLIDE_SOUND_POSY = 684f;
        public const float SLIDE_DIFFICULTY_POSX = 738f;
        public const float SLIDE_DIFFICULTY_POSY = 594f;

        /// <summary>
        /// Menu steps are 14 units apart. The music and effects bars share these X columns and
        /// differ only in Y.
        /// </summary>
        public const float SLIDE01_MUSIC_POSX = 1048f;
        public const float SLIDE02_MUSIC_POSX = 1062f;
        public const float SLIDE03_MUSIC_POSX = 1076f;
        public const float SLIDE04_MUSIC_POSX = 1090f;
        public const float SLIDE05_MUSIC_POSX = 1104f;
        public const float SLIDE_MUSIC_POSY = 685f;

        public const float SLIDE01_FX_POSX = 1048f;
        public const float SLIDE02_FX_POSX = 1062f;
        public const float SLIDE03_FX_POSX = 1076f;
        public const float SLIDE04_FX_POSX = 1090f;
        public const float SLIDE05_FX_POSX = 1104f;
        public const float SLIDE_FX_POSY = 647f;

        /// <summary>
        /// Pause-menu steps are also 14 apart. Both pause-menu bars use these X columns, with music
        /// at Y 525 and effects at Y 487.
        /// </summary>
        public const float SLIDE_VOLUME00_POSX = 735f;
        public const float SLIDE_VOLUME01_POSX = 749f;
        public const float SLIDE_VOLUME02_POSX = 763f;
        public const float SLIDE_VOLUME03_POSX = 777f;
        public const float SLIDE_VOLUME04_POSX = 791f;
        public const float SLIDE_VOLUME_MUSIC_POSY = 525f;
        public const float SLIDE_VOLUME_FX_POSY = 487f;

        /// <summary>
        /// In this class, type is compared against cSaveGameManager.ESlide, not against these
        /// constants.
        /// </summary>
        public const int SLIDE_TYPE_MUSIC = 0;
        public const int SLIDE_TYPE_FX = 1;
        public const int SLIDE_TYPE_MUSIC_ESC = 2;
        public const int SLIDE_TYPE_FX_ESC = 3;

        public const float SLIDE_MAX_STATUS = 5f;
        #endregion
        #region  VARIABLES
        /**
         * Status: number of volume bars
         * type: sound, music, sound_esc, music_esc
        */
        public cButton[] buttonStatusVolume = new cButton[5]; 
        /// <summary>
        /// Highest lit step. Render clamps values above 4 to 4, and a negative value draws nothing.
        /// </summary>
        public int status; 
        public int type;
        public float statusPosx;
        public float statusPosy;
        // Sound UI textures
        private Texture2D[] texSlide = new Texture2D[5];
        private Texture2D[] texSlideEmpty = new Texture2D[5];
        /// <summary>
        /// Render draws nothing while this is false; Init sets it back to true.
        /// </summary>
        private bool slideControl = true;

        // Scale
        private Vector2 vScale;
        private Vector2 vTranslate;
        #endregion

        #region  GETSET

        public bool GetSlideControl() {
            return slideControl;
        }

        public void SetSlideControl(bool control) {
            slideControl = control;
        }
        #endregion

        #region  METHODS
        // Initialize the slide buttons and textures
        public bool Init(int typeSlide) {
            // Returns false as soon as a button fails to Init, and in that case the step textures
            // are not loaded. A type outside the four placements positions no buttons but still
            // loads the textures and returns true. status must be set before the call, because it
            // decides which button is selected.
            type = typeSlide;
            slideControl = true;
            
            #region  CREATE AND INIT BUTTONS
            // It's has some features to show the progresion of the buttons
            for (int i = 0; i < buttonStatusVolume.Length; i++) {
                buttonStatusVolume[i] = new cButton();
                buttonStatusVolume[i].useSelected = true;
            }

            // Iterate over the buttons to check if they are selected in order to set the slidebar
            for (int i = buttonStatusVolume.Length-1; i >= 0; i--) {
                // Both branches select the highest button from 1 to status, scanning down from 4.
                // For example, status 2 selects button 2, status 9 selects button 4, and status 0
                // or below selects none.
                if (type == (int)cSaveGameManager.ESlide.eMusic || type == (int)cSaveGameManager.ESlide.eMusicEsc) {
                    if (i > status || i==0)
                        continue;
                    buttonStatusVolume[i].Selected = true;
                    break;
                }

                if (type == (int)cSaveGameManager.ESlide.eFX || type == (int)cSaveGameManager.ESlide.eFXEsc) {
                    if (i <= status && i != 0) {
                        buttonStatusVolume[i].Selected = true;
                        break;
                    }
                }
            }
            // Menu Sound and Music
            if (type == (int)cSaveGameManager.ESlide.eMusic) {
                // Each step button gets its layout position and its empty-step texture name. The
                // four placement blocks differ only in their position constants.
                if (!buttonStatusVolume[(int)EVolume.Volume00].Init(SLIDE01_MUSIC_POSX, SLIDE_MUSIC_POSY, "Volume01Empty"))
                return false;
                if (!buttonStatusVolume[(int)EVolume.Volume01].Init(SLIDE02_MUSIC_POSX, SLIDE_MUSIC_POSY, "Volume02Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume02].Init(SLIDE03_MUSIC_POSX, SLIDE_MUSIC_POSY, "Volume03Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume03].Init(SLIDE04_MUSIC_POSX, SLIDE_MUSIC_POSY, "Volume04Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume04].Init(SLIDE05_MUSIC_POSX, SLIDE_MUSIC_POSY, "Volume05Empty"))
                    return false;
            }

            if (type == (int)cSaveGameManager.ESlide.eFX) {
                if (!buttonStatusVolume[(int)EVolume.Volume00].Init(SLIDE01_FX_POSX, SLIDE_FX_POSY, "Volume01Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume01].Init(SLIDE02_FX_POSX, SLIDE_FX_POSY, "Volume02Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume02].Init(SLIDE03_FX_POSX, SLIDE_FX_POSY, "Volume03Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume03].Init(SLIDE04_FX_POSX, SLIDE_FX_POSY, "Volume04Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume04].Init(SLIDE05_FX_POSX, SLIDE_FX_POSY, "Volume05Empty"))
                    return false;
            }

            // Esc Menu Sound and Music
            if (type == (int)cSaveGameManager.ESlide.eMusicEsc) {
                if (!buttonStatusVolume[(int)EVolume.Volume00].Init(SLIDE_VOLUME00_POSX, SLIDE_VOLUME_MUSIC_POSY, "Volume01Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume01].Init(SLIDE_VOLUME01_POSX, SLIDE_VOLUME_MUSIC_POSY, "Volume02Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume02].Init(SLIDE_VOLUME02_POSX, SLIDE_VOLUME_MUSIC_POSY, "Volume03Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume03].Init(SLIDE_VOLUME03_POSX, SLIDE_VOLUME_MUSIC_POSY, "Volume04Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume04].Init(SLIDE_VOLUME04_POSX, SLIDE_VOLUME_MUSIC_POSY, "Volume05Empty"))
                    return false;
            }

            if (type == (int)cSaveGameManager.ESlide.eFXEsc) {
                if (!buttonStatusVolume[(int)EVolume.Volume00].Init(SLIDE_VOLUME00_POSX, SLIDE_VOLUME_FX_POSY, "Volume01Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume01].Init(SLIDE_VOLUME01_POSX, SLIDE_VOLUME_FX_POSY, "Volume02Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume02].Init(SLIDE_VOLUME02_POSX, SLIDE_VOLUME_FX_POSY, "Volume03Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume03].Init(SLIDE_VOLUME03_POSX, SLIDE_VOLUME_FX_POSY, "Volume04Empty"))
                    return false;
                if (!buttonStatusVolume[(int)EVolume.Volume04].Init(SLIDE_VOLUME04_POSX, SLIDE_VOLUME_FX_POSY, "Volume05Empty"))
                    return false;
            }

            #endregion
            #region  LOAD STATUS TEXTURES
            // One texture per step, indexed by step, so Render draws step i with texSlide[i].
            texSlide[0] = cStaticVars.content.Load<Texture2D>("Texture/Volume01");
            texSlide[1] = cStaticVars.content.Load<Texture2D>("Texture/Volume02");
            texSlide[2] = cStaticVars.content.Load<Texture2D>("Texture/Volume03");
            texSlide[3] = cStaticVars.content.Load<Texture2D>("Texture/Volume04");
            texSlide[4] = cStaticVars.content.Load<Texture2D>("Texture/Volume05");


            #endregion
            return true;
        }

        /// <summary>
        /// Maps a step index and the type to statusPosx and statusPosy. An index outside 0–4 leaves
        /// statusPosx at its last value.
        /// </summary>
        private void SetStatusPosition(int incr ) {
            switch (incr) {
                case (int)EVolume.Volume00:
                    if (type == (int)cSaveGameManager.ESlide.eMusic)
                        statusPosx = SLIDE01_MUSIC_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eFX)
                        statusPosx = SLIDE01_FX_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eMusicEsc || type == (int)cSaveGameManager.ESlide.eFXEsc)
                        statusPosx = SLIDE_VOLUME00_POSX;
                    break;
                case (int)EVolume.Volume01:
                    if (type == (int)cSaveGameManager.ESlide.eMusic)
                        statusPosx = SLIDE02_MUSIC_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eFX)
                        statusPosx = SLIDE02_FX_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eMusicEsc || type == (int)cSaveGameManager.ESlide.eFXEsc)
                        statusPosx = SLIDE_VOLUME01_POSX;
                    break;
                case (int)EVolume.Volume02:
                    if (type == (int)cSaveGameManager.ESlide.eMusic)
                        statusPosx = SLIDE03_MUSIC_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eFX)
                        statusPosx = SLIDE03_FX_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eMusicEsc || type == (int)cSaveGameManager.ESlide.eFXEsc)
                        statusPosx = SLIDE_VOLUME02_POSX;
                    break;
                case (int)EVolume.Volume03:
                    if (type == (int)cSaveGameManager.ESlide.eMusic)
                        statusPosx = SLIDE04_MUSIC_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eFX)
                        statusPosx = SLIDE04_FX_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eMusicEsc || type == (int)cSaveGameManager.ESlide.eFXEsc)
                        statusPosx = SLIDE_VOLUME03_POSX;
                    break;
                case (int)EVolume.Volume04:
                    if (type == (int)cSaveGameManager.ESlide.eMusic)
                        statusPosx = SLIDE05_MUSIC_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eFX)
                        statusPosx = SLIDE05_FX_POSX;
                    if (type == (int)cSaveGameManager.ESlide.eMusicEsc || type == (int)cSaveGameManager.ESlide.eFXEsc)
                        statusPosx = SLIDE_VOLUME04_POSX;
                    break;
            }

            // Y depends only on type; each of the four types has its own row.
            if (type == (int)cSaveGameManager.ESlide.eMusic)
                statusPosy = SLIDE_MUSIC_POSY;
            if (type == (int)cSaveGameManager.ESlide.eFX)
                statusPosy = SLIDE_FX_POSY;
            if (type == (int)cSaveGameManager.ESlide.eMusicEsc)
                statusPosy = SLIDE_VOLUME_MUSIC_POSY;
            if (type == (int)cSaveGameManager.ESlide.eFXEsc)
                statusPosy = SLIDE_VOLUME_FX_POSY;
        }

        public int Update(cControlPad controls) {
            return -1;
        }
        // Render slide
        public void Render() {
            // The clamp writes back to status, so the field itself is capped at 4 after the first
            // Render.
            if(status > (int)EVolume.Volume04 ) {
                status = (int)EVolume.Volume04 ;
            }
            if (slideControl) {
                // Every step up to status is drawn, not just the last one, so the bar fills from
                // the left.
                for (int i = 0; i <= status; i++) {
                    SetStatusPosition(i);
                    
                    vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CS_SCREEN_WIDTH;
                    vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CS_SCREEN_HEIGHT;

                    vTranslate.X = statusPosx * (cStaticVars.graphics.PreferredBackBufferWidth / CS_SCREEN_WIDTH);
                    // Worked example for the menu music bar on a 1280×720 buffer: step 0 is drawn
                    // at X 1048 × 1.0 = 1048 and Y (1024 − 685 − 32) × 0.703 ≈ 216.
                    vTranslate.Y = (CS_SCREEN_HEIGHT - statusPosy - 32)* (cStaticVars.graphics.PreferredBackBufferHeight / CS_SCREEN_HEIGHT);
                    cStaticVars.spriteBatch.Draw(texSlide[i], vTranslate, null, Color.White,
                    0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);
                }
            }
        }
        #endregion
    }//end clase
}//end namespace
