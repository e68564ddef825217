/*
 * Draws a layered pit scene from three images and animates the height of the ground layer. Init
 * must run first: it loads the textures, scales them to the back buffer and sets both the current
 * and target height to -0.8195. Up and Down change only the target height, and each Update call
 * steps the current height toward it. RenderBack draws the back image and then the ground at that
 * height and PosX, while RenderFront draws the front image separately so other content can be
 * drawn between them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace PlanetDelta
{
    class cFoso
    {
        /// <summary>
        /// all three are created in the constructor and released by Dispose, which leaves them
        /// null.
        /// </summary>
        ADImage Front, Back, Ground;
        /// <summary>
        /// AlturaFoso is the ground's current vertical relative position; PosFinal is the height it
        /// moves toward.
        /// </summary>
        float AlturaFoso;
        float PosFinal;
        public float PosX;
        public cFoso()
        {
            Front = new ADImage();
            Back = new ADImage();
            Ground = new ADImage();
        }
        public void Dispose()
        {
            Front.Destroy();
            Front = null;
            Back.Destroy();
            Back = null;

            Ground.Destroy();
            Ground = null;
        }
        /// <summary>
        /// picks the ground texture by scn 0 to 3; any other value loads no ground image, yet it
        /// still returns true.
        /// </summary>
        bool InitImpulsor(int scn)
        {
            switch (scn)
            {
                case 0://espacio
                    Ground.AddImage("Texture/Limite_Foso_Meteorito", false, false);
                    break;
                case 1://corteza
                    Ground.AddImage("Texture/Limite_Foso_Corteza", false, false);
                    break;
                case 2://manto
                    Ground.AddImage("Texture/Limite_Foso_Manto", false, false);
                    break;
                case 3://nucleo
                    Ground.AddImage("Texture/Limite_Foso_Nucleo", false, false);
                    break;

            }
            return true;
        }
        public bool Init(int scn)
        {
            Back.AddImage("Texture/Impulsor_SegundoPlano", false, false);
            InitImpulsor(scn);
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                Front.AddImage("Texture/Impulsor_PrimerPlano_EN", false, false);
            }
            else
            {
                Front.AddImage("Texture/Impulsor_PrimerPlano_ES", false, false);
            }
            // scale is 1 at a 1280x1024 back buffer; at 640x512 it becomes 0.5 on both axes.
            Front.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            Back.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            Ground.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            Front.SetRelativePos(0.114f, 0.001f);
            Back.SetRelativePos(0.3f, 0.0f);
            AlturaFoso = -0.8195f;
            PosFinal = -0.8195f;
            PosX = 0;
            return true;
        }
        public bool Update()
        {
            // e.g. with a step of 0.05 and target -0.7895, height -0.8195 becomes -0.7695, then is
            // clamped to -0.7895; returns true while moving, false once there.
            if (AlturaFoso < PosFinal)
            {
                AlturaFoso += cHelp.FOSO_VELOCITY_Y;
                if (AlturaFoso > PosFinal)
                {
                    AlturaFoso = PosFinal;
                }
                return true;
            }
            else if (AlturaFoso > PosFinal)
            {
                AlturaFoso -= cHelp.FOSO_VELOCITY_Y;
                if (AlturaFoso < PosFinal)
                {
                    AlturaFoso = PosFinal;
                }
                return true;
            }
            return false;
        }
        public void RenderFront()
        {
            Front.Render();
        }
        public void RenderBack()
        {
            Back.Render();
            RenderFoso();
        }
        void RenderFoso()
        {
            // the 0.3 offset matches Back's x position, so with PosX 0 the ground lines up with
            // the back image.
            Ground.SetRelativePos(PosX+0.3f, AlturaFoso);
            Ground.Render();
        }
        public void Up()
        {
            PosFinal += cHelp.INCR_FOSO;
        }
        /// <summary>
        /// never lowers the target below -0.8195; returns false when already there or when this
        /// step had to be clamped to it.
        /// </summary>
        public bool Down()
        {
            if(PosFinal > -0.8195f)
            {
                PosFinal -= cHelp.INCR_FOSO;
                if(PosFinal < -0.8195f)
                {
                    PosFinal = -0.8195f;
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
