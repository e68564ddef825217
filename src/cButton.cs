/*
 * Draws a menu button from one or two textures and moves pad focus between linked buttons. Focus
 * is the Selected flag: each frame, Update on the focused button reads first presses, sets state
 * to OVER or SELECTED, and on a direction hands Selected to a neighbour, while unfocused buttons
 * fall back to OFF. When slide is set, left and right step through the slider's volume segments
 * and the mute button instead of the neighbours. Render then maps the button's position on a
 * 1280x1024 screen, with Y counted from the bottom, onto the back buffer and draws the texture for
 * the current state. Init must run before Update or Render, once cStaticVars.content is available.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlanetDelta {
    class cButton {
        /// <summary>
        /// Virtual screen size that all positions are written in; Render scales positions and
        /// images by the back buffer size over these values.
        /// </summary>
        public const float CB_SCREEN_WIDTH = 1280;
        public const float CB_SCREEN_HEIGHT = 1024;
        public const int STATE_BUTTON_OFF = 0;
        public const int STATE_BUTTON_OVER = 1;
        public const int STATE_BUTTON_SELECTED = 2;
        /// <summary>
        /// The image count passed as numDisplay with a selected texture.
        /// </summary>
        public const int CB_INC = 2;
        /// <summary>
        /// Update returns this value on a frame where A was first pressed on the focused button.
        /// </summary>
        public const int CB_ACTIVATED = STATE_BUTTON_SELECTED;
        /// <summary>
        /// Each position is the button's bottom-left corner on the virtual screen, with Y counted
        /// up from the bottom edge, because Render flips it.
        /// </summary>
        public const float BUTTON_PLAY_POSX = 548;
        public const float BUTTON_PLAY_POSY = 644;
        public const float BUTTON_OPTIONS_POSX = 973;
        public const float BUTTON_OPTIONS_POSY = 749;
        public const float BUTTON_EXIT_POSX = 969;
        public const float BUTTON_EXIT_POSY = 0;
        public const float BUTTON_NEWPROFILE_POSX = 438;
        public const float BUTTON_NEWPROFILE_POSY = 624;
        public const float BUTTON_LOADPROFILE_POSX = 438;
        public const float BUTTON_LOADPROFILE_POSY = 544;
        public const float BUTTON_DELETEPROFILE_POSX = 438;
        public const float BUTTON_DELETEPROFILE_POSY = 444;
        public const float BUTTON_PROFILE_POSX = 438;
        public const float BUTTON_PROFILE_POSY = 524;
        public const float BUTTON_SCORE_POSX = 438;
        public const float BUTTON_SCORE_POSY = 454;
        public const float BUTTON_STADISTICS_POSX = 438;
        public const float BUTTON_STADISTICS_POSY = 384;
        public const float BUTTON_CREDITS_POSX = 0;
        public const float BUTTON_CREDITS_POSY = 0;
        public const float BUTTON_PROFILEMAIN_POSX = 63;
        public const float BUTTON_PROFILEMAIN_POSY = 720;
        public const float BUTTON_ARCADE_POSX = 498;
        public const float BUTTON_ARCADE_POSY = 719;
        public const float BUTTON_SURVIVAL_POSX = 498;
        public const float BUTTON_SURVIVAL_POSY = 499;
        public const float BUTTON_CONTINUOUS_POSX = 513;
        public const float BUTTON_CONTINUOUS_POSY = 599;
        public const float BUTTON_NORMAL_POSX = 498;
        public const float BUTTON_NORMAL_POSY = 699;
        public const float BUTTON_PRACTICE_POSX = 498;
        public const float BUTTON_PRACTICE_POSY = 319;
        public const float BUTTON_MAP01_POSX = 438;
        public const float BUTTON_MAP01_POSY = 704;
        public const float BUTTON_MAP02_POSX = 438;
        public const float BUTTON_MAP02_POSY = 604;
        public const float BUTTON_MAP03_POSX = 438;
        public const float BUTTON_MAP03_POSY = 504;
        public const float BUTTON_MAP04_POSX = 438;
        public const float BUTTON_MAP04_POSY = 404;
        public const float BUTTON_NEW_POSX = 498;
        public const float BUTTON_NEW_POSY = 699;
        public const float BUTTON_CONTINUE_POSX = 513;
        public const float BUTTON_CONTINUE_POSY = 599;
        public const float BUTTON_ARROW_BACK_POSX = 498;
        public const float BUTTON_ARROW_BACK_POSY = 499;
        public const float BUTTON_YES_POSX = 495;
        public const float BUTTON_YES_POSY = 342;
        public const float BUTTON_NO_POSX = 625;
        public const float BUTTON_NO_POSY = 350;
        public const float BUTTON_BACK_POSX = 67;
        public const float BUTTON_BACK_POSY = 52;
        public const float BUTTON_EXIT_DOWN_POSX = 940;
        public const float BUTTON_EXIT_DOWN_POSY = 56;
        public const float BUTTON_CONFIRM_POSX = 540;
        public const float BUTTON_CONFIRM_POSY = 60;
        public const float BUTTON_LVL01_POSX = 308;
        public const float BUTTON_LVL01_POSY = 600;
        public const float BUTTON_LVL02_POSX = 308;
        public const float BUTTON_LVL02_POSY = 550;
        public const float BUTTON_LVL03_POSX = 308;
        public const float BUTTON_LVL03_POSY = 500;
        public const float BUTTON_LVL04_POSX = 308;
        public const float BUTTON_LVL04_POSY = 450;
        public const float BUTTON_LVL_INCX = 130;
        public const int MUTE_X0 = 5;
        public const int MUTE_Y0 = 4;
        public const int MUTE_XF = 27;
        public const int MUTE_YF = 27;

        public float posX, posY;
        public int state;
        /// <summary>
        /// Number of textures loaded: texButton[0] is drawn in the OFF state and texButton[nDisplay
        /// - 1] in the others, so with one texture every state looks the same.
        /// </summary>
        public int nDisplay;
        public bool useSelected = false;//Si se utiliza el estado selected para renderizar por ejemplo profile_big_BlueLight
        /// <summary>
        /// Focus flag that Update reads and hands on to a neighbour; only a button with it set
        /// reacts to input.
        /// </summary>
        public bool Selected = false;
        public bool list = false;

        public float offsetX = 0, offsetY = 0;

        /// <summary>
        /// Neighbours reached by a first press of the matching direction; null means no move that
        /// way.
        /// </summary>
        public cButton left = null, right = null, up = null, down = null;
        /// <summary>
        /// When set, left and right drive this slider's volume segments instead of the left and
        /// right neighbours, and mute must be set too, since Update reads mute.Selected without a
        /// null check.
        /// </summary>
        public cSlide slide = null;
        public cButton mute = null;

        Texture2D[] texButton;

        Vector2 vScale, vTranslate;

        int[] sizeX,sizeY;
        float scale;

        /// <summary>
        /// Loads one texture from the Texture folder through the shared content manager, so all
        /// states draw the same image; always returns true.
        /// </summary>
        public Boolean Init(float posXInit, float posYInit, String fileName){
            posX=posXInit;
            posY=posYInit;
            state=STATE_BUTTON_OFF;
            nDisplay=1;

            string file="";
            file="Texture/"+fileName;

            sizeX=new int[nDisplay];
            sizeY=new int[nDisplay];
            texButton=new Texture2D[nDisplay];
            texButton[0]=cStaticVars.content.Load<Texture2D>(file);

            ActSize(nDisplay);

            scale=1;

            return true;
        }

        /// <summary>
        /// Loads the normal texture and, only when numDisplay is 2, the selected texture into the
        /// second slot; with numDisplay 1 the selected file name is not used.
        /// </summary>
        public Boolean Init(float posXInit, float posYInit, String fileName, String fileNameSelected,int numDisplay){
            posX=posXInit;
            posY=posYInit;
            state=STATE_BUTTON_OFF;
            nDisplay=numDisplay;

            string file="", file_selected="";
            file="Texture/"+fileName;
            file_selected="Texture/"+fileNameSelected;

            sizeX=new int[nDisplay];
            sizeY=new int[nDisplay];
            texButton=new Texture2D[nDisplay];
            texButton[0]=cStaticVars.content.Load<Texture2D>(file);
            if (nDisplay==2){
                texButton[1]=cStaticVars.content.Load<Texture2D>(file_selected);
            }

            ActSize(nDisplay);

            scale=1;

            return true;
        }

        /// <summary>
        /// Caches each texture's pixel size; Render needs the height to turn the bottom-up posY
        /// into a top-left draw position.
        /// </summary>
        private void ActSize(int numDisplay) {
            for (int i = 0; i < numDisplay; i++) {
                sizeX[i] = texButton[i].Width;
                sizeY[i] = texButton[i].Height;
            }
        }

        /// <summary>
        /// Runs the full Update and discards the change flag.
        /// </summary>
        public int Update(cControlPad controls) {
            bool x = false;
            return Update(controls, ref x);
        }

        /// <summary>
        /// Returns the button's state for this frame. changeOption is only ever set to true here
        /// and never cleared, so the caller must reset it to notice later changes.
        /// </summary>
        public int Update(cControlPad controls, ref Boolean changeOption) {
            if (Selected) {
                if (controls.A_firstPressed()) {
                    state = STATE_BUTTON_SELECTED;
                    changeOption = true;
                    cMusicManager.playSound("acceptWindows");
                } else {
                    state = STATE_BUTTON_OVER;
                }
                // Down is tested before up, and both before left and right. A move resets state to
                // OFF, so pressing A and a direction in the same frame returns OFF rather than
                // SELECTED.
                if (down != null && controls.Down_firstPressed()) {
                    Selected = false;
                    down.Selected = true;
                    state = STATE_BUTTON_OFF;
                    changeOption = true;
                    cMusicManager.playSound("flechas");
                } else if (up != null && controls.Up_firstPressed()) {
                    Selected = false;
                    up.Selected = true;
                    state = STATE_BUTTON_OFF;
                    changeOption = true;
                    cMusicManager.playSound("flechas");
                } else {
                    if (slide == null) {
                        if (left != null && controls.Left_firstPressed()) {
                            Selected = false;
                            left.Selected = true;
                            state = STATE_BUTTON_OFF;
                            changeOption = true;
                            cMusicManager.playSound("flechas");
                        }
                        if (right != null && controls.Right_firstPressed()) {
                            Selected = false;
                            right.Selected = true;
                            state = STATE_BUTTON_OFF;
                            changeOption = true;
                            cMusicManager.playSound("flechas");
                        }
                    } else {
                        // Slider mode: slide.status is used as the index of the lit segment, and
                        // the mute button sits to the left of segment 0.
                        if (controls.Left_firstPressed()) {
                            if (mute.Selected) {
                                return state;
                            }
                            // Finds the lit segment among indices below 5 and lights the one to
                            // its left, or the mute button when leaving segment 0, then returns at
                            // once so each press takes one step.
                            for (int i = 0; i < slide.buttonStatusVolume.Length; ++i) {
                                if (i < 5 && slide.buttonStatusVolume[i].Selected) {
                                    slide.buttonStatusVolume[i].Selected = false;
                                    if (i == 0) {
                                        mute.Selected = true;
                                    } else {
                                        slide.buttonStatusVolume[i - 1].Selected = true;
                                    }
                                    slide.status--;
                                    changeOption = true;
                                    cMusicManager.playSound("flechas");
                                    return state;
                                }
                            }
                        } else if (controls.Right_firstPressed()) {
                            // From mute, a right press lights segment 0 and raises status.
                            if (mute.Selected) {
                                slide.buttonStatusVolume[0].Selected = true;
                                mute.Selected = false;
                                slide.status++;
                                changeOption = true;
                                cMusicManager.playSound("flechas");
                                return state;
                            }
                            // Steps right by one unless on the last segment; with six segments and
                            // status 2, segment 3 is lit and status becomes 3, while at status 5
                            // nothing changes.
                            if (slide.status < slide.buttonStatusVolume.Length - 1) {
                                slide.buttonStatusVolume[slide.status + 1].Selected = true;
                                slide.buttonStatusVolume[slide.status].Selected = false;
                                slide.status++;
                                changeOption = true;
                                cMusicManager.playSound("flechas");
                            }
                        }
                    }
                }
            } else {
                // A button without focus always reports OFF.
                state = STATE_BUTTON_OFF;
            }

            return state;
        }

        public void Render() {
            // With useSelected, the Selected flag alone picks the texture and overrides the state
            // Update set, so a focused button keeps its highlight.
            if (useSelected) {
                if (Selected) {
                    state = STATE_BUTTON_SELECTED; //en caso d estar seleccionado utilizar profile_big_blueLight
                } else {
                    state = STATE_BUTTON_OFF;
                }
            }
            // The scale is the back buffer size over the 1280x1024 virtual screen, times the
            // button's own scale; the position uses only the ratio, so SetScale grows the image
            // without moving its corner.
            vScale.X = scale*cStaticVars.graphics.PreferredBackBufferWidth / CB_SCREEN_WIDTH;
            vScale.Y = (scale*cStaticVars.graphics.PreferredBackBufferHeight / CB_SCREEN_HEIGHT);
            vTranslate.X = (posX + offsetX) * (cStaticVars.graphics.PreferredBackBufferWidth / CB_SCREEN_WIDTH);
            if (state == STATE_BUTTON_OFF) {
                // Flips Y to top-down: for posY 644, a 100-pixel-high texture and offsetY 0, the
                // top edge is 1024 - 644 - 100 = 280 virtual pixels, or 210 on a 768-high back
                // buffer. Draw must be called between Begin and End on the sprite batch.
                vTranslate.Y = (CB_SCREEN_HEIGHT - posY - sizeY[0] - offsetY) * (cStaticVars.graphics.PreferredBackBufferHeight / CB_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(texButton[0], vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
            } else {    // STATE_BUTTON_OVER || STATE_BUTTON_SELECTED
                vTranslate.Y = (CB_SCREEN_HEIGHT - posY - sizeY[nDisplay - 1] - offsetY) * (cStaticVars.graphics.PreferredBackBufferHeight / CB_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(texButton[nDisplay - 1], vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Only changes the drawn size; the height used to place the button is still the unscaled
        /// texture height.
        /// </summary>
        public void SetScale(float newScale) {
            scale = newScale;
        }

        /// <summary>
        /// Switches the button to focus-driven drawing and starts it without focus.
        /// </summary>
        public void UseSelected() {
            useSelected = true;
            Selected = false;
        }
    }
}
