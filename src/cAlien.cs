/*
 * Drives the player's alien figure on screen along with its score and lives display. The
 * constructor loads one ADImage per animation into mAnims. Each Update advances the current
 * animation and, when it ends, picks the next one from two states: mState, the combo level raised
 * by Combo, and mState2, the pace set by Normal, Prisa or Espera. Press and Release route the
 * figure through the button animations, and endLevel switches to the win or death animation.
 * Points first gather as a pending amount shown beside the score, then are folded into the
 * seven-digit score, which also grants a life at each multiple of EXTRALIFE.
 */
namespace PlanetDelta
{
	class cAlien
	{
		/// <summary>
		/// Animation indices 0 to 38, each used as a slot in mAnims; they are not in playback
		/// order, so MAXANIMS (39) must stay one above the highest index.
		/// </summary>
		public const int BOTON = 0;
		public const int BOTONaESPERA = 1;
		public const int BOTONaNORMAL = 2;
		public const int BOTONaPRISA = 3;
		public const int COMBO1 = 4;
		public const int ANIM_NORMAL2 = 5;
		public const int COMBO1aCOMBO2 = 6;
		public const int COMBO1aESPERA = 7;
		public const int COMBO1aNORMAL = 8;
		public const int COMBO1aPRISA = 9;
		public const int COMBO2aESPERA = 10;
		public const int COMBO2aNORMAL = 11;
		public const int COMBO2 = 12;
		public const int NORMALaBOTON = 13;
		public const int NORMALaCOMBO1 = 14;
		public const int NORMALaESPERA = 15;
		public const int PRISA = 16;
		public const int PRISAaBOTON = 17;
		public const int ESPERAaNORMAL = 18;
		public const int ESPERA = 19;
		public const int COMBO3aESPERA = 20;
		public const int COMBO3aNORMAL = 21;
		public const int COMBO3aPRISA = 22;
		public const int ANIM_NORMAL = 23;
		public const int COMBO2aPRISA = 24;
		public const int ESPERAaBOTON = 25;
		public const int ESPERAaCOMBO1 = 26;
		public const int ESPERAaPRISA = 27;
		public const int MUERTE = 28;
		public const int COMBO2aCOMBO3 = 29;
		public const int COMBO3 = 30;
		public const int PRISAaCOMBO1 = 31;
		public const int PRISAaESPERA = 32;
		public const int PRISAaNORMAL = 33;
		public const int NORMALaPRISA = 34;
		public const int COMBO1_1 = 35;
		public const int COMBO1_2 = 36;
		public const int ESPERA_1 = 37;
		public const int WIN = 38;
		/// <summary>
		/// Combo level kept in mState; Combo raises it one step at a time, and the chain in Update
		/// reads it to decide whether to go on to COMBO2 and COMBO3.
		/// </summary>
		public const int S_NORMAL = 0;
		public const int S_COMBO1 = 1;
		public const int S_COMBO2 = 2;
		public const int S_COMBO3 = 3;
		/// <summary>
		/// Pace kept in mState2; every branch that leaves a combo or button animation reads it to
		/// choose where to land.
		/// </summary>
		public const int S2_NORMAL = 0;
		public const int S2_ESPERA = 1;
		public const int S2_PRISA = 2;
		public const int MAXANIMS = 39;
		/// <summary>
		/// Width of the score text; updatePuntuacion pads the score with leading zeros to this many
		/// characters.
		/// </summary>
		public const int MAXCHARPOINTS = 7;
		public const float POSX = 0.109375f; //140.0f/1280.0f
		/// <summary>
		/// The drift in Update moves X between these bounds, 0.0002 either side of POSX.
		/// </summary>
		public const float POSXMIN = 0.109175f;
		public const float POSXMAX = 0.109575f;
		public const float POSY = 0.078125f; //80.0f/1024.0f
		/// <summary>
		/// Y drifts between these bounds, 0.001 either side of POSY.
		/// </summary>
		public const float POSYMIN = 0.077125f;
		public const float POSYMAX = 0.079125f;
		/// <summary>
		/// Update reaches the next direction by incrementing mDirection, so these values must stay
		/// 0 to 3 in the order left, up, right, down.
		/// </summary>
		public const int DIRLEFT = 0;
		public const int DIRUP = 1;
		public const int DIRRIGHT = 2;
		public const int DIRDOWN = 3;
		/// <summary>
		/// Points per extra life; mNextLife always sits on a multiple of this.
		/// </summary>
		public const int EXTRALIFE = 100000;
		/// <summary>
		/// One ADImage per animation index; the literal size must match MAXANIMS, which the
		/// constructor and Dispose loop over.
		/// </summary>
		private ADImage[] mAnims = new ADImage[39];
		ADImage mTextLife;
		ADImage mFeliz;
		/// <summary>
		/// Fixed seven-character, zero-padded score text drawn by RenderProps.
		/// </summary>
		private char[] mTextPuntuacion;
		/// <summary>
		/// Text of the pending points, rebuilt by updatePuntuacion2 and drawn only while
		/// mPuntuacionTemp is above zero.
		/// </summary>
		private char[] mTextPuntuacionTemp;
		private cText mText = new cText();
		/// <summary>
		/// Index into mAnims of the animation being played and rendered.
		/// </summary>
		private int mAnimAct;
		private int mState;
		private int mState2;
		private int mPuntuacion;
		/// <summary>
		/// Points gathered but not yet added to mPuntuacion; updatePuntuacion adds them and clears
		/// this.
		/// </summary>
		private int mPuntuacionTemp;
		private int mMaxCombo;
		/// <summary>
		/// Update ticks this while points are pending, and incrPuntuacion restarts it at zero.
		/// </summary>
		private int mCountPunt;
		private int mLifes;
		private float mPosX;
		private float mPosY;
		/// <summary>
		/// One of the DIR constants, giving the current leg of the drift; Init does not reset it.
		/// </summary>
		private int mDirection;
		/// <summary>
		/// Score at which the next extra life is granted.
		/// </summary>
		private int mNextLife;
		/// <summary>
		/// Set when a life is granted; read and cleared by playExtraLife.
		/// </summary>
		private bool mPlayExtraLife;

		public int getPuntuacion()
		{
			return mPuntuacion;
		}
		/// <summary>
		/// Recomputes the next life threshold from the new score, for example 250000 gives
		/// (1+2)*100000 = 300000. It then redraws the score, which also adds any pending points.
		/// </summary>
		public void setPuntuacion(int puntuacion)
		{
			mPuntuacion = puntuacion;
			mNextLife=((1+mPuntuacion/EXTRALIFE)*EXTRALIFE);
			updatePuntuacion();
		}
		public int getMaxCombo()
		{
			return mMaxCombo;
		}

		public void setLifes(int lifes)
		{
			mLifes = lifes;
		}

		public int getLifes()
		{
			return mLifes;
		}

		/// <summary>
		/// Lives are not clamped here or in decrLifes, so they can go below zero; RenderProps then
		/// draws no icons.
		/// </summary>
		public void incrLifes(int incrLifes)
		{
			mLifes += incrLifes;
		}

		public void decrLifes(int decrLifes)
		{
			mLifes -= decrLifes;
		}
		/// <summary>
		/// True only while MUERTE is current and has reached its end; Update has no case for
		/// MUERTE, so once ended it stays ended.
		/// </summary>
		public bool getMuerteEnd()
		{
			return ((mAnimAct == MUERTE)?(mAnims[MUERTE].GetEnd()):false);
		}

		/// <summary>
		/// Reads and clears the flag, so each life granted by updatePuntuacion is reported once.
		/// </summary>
		public bool playExtraLife()
		{
			bool temp = mPlayExtraLife;
			mPlayExtraLife = false;
			return temp;
		}

		/// <summary>
		/// Every ADImage must exist before InitAnimaciones configures it, and mPuntuacion must be
		/// zero before Init so the first life threshold comes out as 100000.
		/// </summary>
		public cAlien()
		{
			for (int i = 0; i < MAXANIMS; ++i)
			{
				mAnims[i] = new ADImage();
			}
			mFeliz = new ADImage();
			mTextPuntuacion = new char[MAXCHARPOINTS];
			for (int i = 0; i < MAXCHARPOINTS; ++i)
			{
				// Starts the score text as seven zeros, the same text updatePuntuacion writes for
				// a score of 0.
				mTextPuntuacion[i] = '0';
			}
			mCountPunt = 0;
			mPuntuacion = 0;
			mPuntuacionTemp = 0;
			mTextPuntuacionTemp = null;
			mTextLife = new ADImage();
			// The life icon is a single 32x32 cell of its texture.
			mTextLife.AddImage("Texture/Numeros_Vidas_Bolas", false, false);
			mTextLife.CreateAnim(32.0f, 32.0f);
			mTextLife.SetDelay(1.0f);
			mTextLife.SetFirstFrame(1, 1);
			mTextLife.SetLastFrame(1, 1);
			mDirection = DIRLEFT; //IZQ

			// Scales from a 1280x1024 layout to the preferred back buffer size; for example,
			// 1024x768 gives 0.8 and 0.75.
			mTextLife.SetScale( cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f );

			InitAnimaciones();
			Init();
			mText.Init("Texture/chars");

		}

		/// <summary>
		/// Every ADImage is destroyed and nulled, so any later call to Update, Render or the state
		/// methods will throw a NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			for (int i = 0; i < MAXANIMS; ++i)
			{
				mAnims[i].Destroy();
				mAnims[i] = null;
			}
			mFeliz.Destroy();
			mFeliz = null;
			mTextPuntuacion = null;
			if (mTextPuntuacionTemp != null){ mTextPuntuacionTemp = null; }
			mTextLife.Destroy();
			mTextLife = null;
		}

		/// <summary>
		/// Configures every animation in the same way: a texture, the shared drift position, a
		/// 256x256 cell, a delay and first and last frames. Looping is off except for WIN, so
		/// Update's successor switch decides what follows each one.
		/// </summary>
		private void InitAnimaciones()
		{
			// 140 80
			mPosX = POSX;
			mPosY = POSY;
			//ESPERA
			mAnims[ESPERA].AddImage("Texture/Anims_5", false, false);
			mAnims[ESPERA].SetRelativePos(mPosX, mPosY);
			// This 1.0 scale, and the one on each animation below, is replaced by the back buffer
			// ratio in the loop at the end of this method.
			mAnims[ESPERA].SetScale(1.0f, 1.0f);
			mAnims[ESPERA].CreateAnim(256.0f, 256.0f);
			mAnims[ESPERA].SetDelay(2.0f);
			mAnims[ESPERA].SetFirstFrame(3, 1);
			mAnims[ESPERA].SetLastFrame(2, 3);
			mAnims[ESPERA].SetLoop(false);
			//ESPERA_1
			mAnims[ESPERA_1].AddImage("Texture/Anims_5", false, false);
			mAnims[ESPERA_1].SetRelativePos(mPosX, mPosY);
			mAnims[ESPERA_1].SetScale(1.0f, 1.0f);
			mAnims[ESPERA_1].CreateAnim(256.0f, 256.0f);
			mAnims[ESPERA_1].SetDelay(2.0f);
			mAnims[ESPERA_1].SetFirstFrame(2, 1);
			mAnims[ESPERA_1].SetLastFrame(2, 1);
			mAnims[ESPERA_1].SetLoop(false);
			//ESPERAaPRISA
			mAnims[ESPERAaPRISA].AddImage("Texture/Anims_9", false, false);
			mAnims[ESPERAaPRISA].SetRelativePos(mPosX, mPosY);
			mAnims[ESPERAaPRISA].SetScale(1.0f, 1.0f);
			mAnims[ESPERAaPRISA].CreateAnim(256.0f, 256.0f);
			mAnims[ESPERAaPRISA].SetDelay(1.0f);
			mAnims[ESPERAaPRISA].SetFirstFrame(1, 1);
			mAnims[ESPERAaPRISA].SetLastFrame(4, 1);
			mAnims[ESPERAaPRISA].SetLoop(false);

			//NORMAL 1
			mAnims[ANIM_NORMAL].AddImage("Texture/Anims_6", false, false);
			mAnims[ANIM_NORMAL].SetRelativePos(mPosX, mPosY);
			mAnims[ANIM_NORMAL].SetScale(1.0f, 1.0f);
			mAnims[ANIM_NORMAL].CreateAnim(256.0f, 256.0f);
			mAnims[ANIM_NORMAL].SetDelay(30.0f);
			mAnims[ANIM_NORMAL].SetFirstFrame(3, 4);
			mAnims[ANIM_NORMAL].SetLastFrame(3, 4);
			mAnims[ANIM_NORMAL].SetLoop(false);
			//NORMAL 2
			mAnims[ANIM_NORMAL2].AddImage("Texture/Anims_6", false, false);
			mAnims[ANIM_NORMAL2].SetRelativePos(mPosX, mPosY);
			mAnims[ANIM_NORMAL2].SetScale(1.0f, 1.0f);
			mAnims[ANIM_NORMAL2].CreateAnim(256.0f, 256.0f);
			mAnims[ANIM_NORMAL2].SetDelay(1.0f);
			mAnims[ANIM_NORMAL2].SetFirstFrame(4, 4);
			mAnims[ANIM_NORMAL2].SetLastFrame(4, 4);
			mAnims[ANIM_NORMAL2].SetLoop(false);
			//NORMALaBOTON
			mAnims[NORMALaBOTON].AddImage("Texture/Anims_9", false, false);
			mAnims[NORMALaBOTON].SetRelativePos(mPosX, mPosY);
			mAnims[NORMALaBOTON].SetScale(1.0f, 1.0f);
			mAnims[NORMALaBOTON].CreateAnim(256.0f, 256.0f);
			mAnims[NORMALaBOTON].SetDelay(0.0f);
			mAnims[NORMALaBOTON].SetFirstFrame(4, 2);
			mAnims[NORMALaBOTON].SetLastFrame(3, 3);
			mAnims[NORMALaBOTON].SetLoop(false);
			//NORMALaESPERA
			mAnims[NORMALaESPERA].AddImage("Texture/Anims_9", false, false);
			mAnims[NORMALaESPERA].SetRelativePos(mPosX, mPosY);
			mAnims[NORMALaESPERA].SetScale(1.0f, 1.0f);
			mAnims[NORMALaESPERA].CreateAnim(256.0f, 256.0f);
			mAnims[NORMALaESPERA].SetDelay(1.0f);
			mAnims[NORMALaESPERA].SetFirstFrame(1, 2);
			mAnims[NORMALaESPERA].SetLastFrame(3, 2);
			mAnims[NORMALaESPERA].SetLoop(false);
			// NORMALaESPERA and PRISAaESPERA are the only transitions created with the direction
			// flag set to false; Update toggles the same flag to play PRISA and ESPERA back and
			// forth.
			mAnims[NORMALaESPERA].SetDirection(false);
			//NORMALaPRISA
			mAnims[NORMALaPRISA].AddImage("Texture/Anims_9", false, false);
			mAnims[NORMALaPRISA].SetRelativePos(mPosX, mPosY);
			mAnims[NORMALaPRISA].SetScale(1.0f, 1.0f);
			mAnims[NORMALaPRISA].CreateAnim(256.0f, 256.0f);
			mAnims[NORMALaPRISA].SetDelay(1.0f);
			mAnims[NORMALaPRISA].SetFirstFrame(1, 4);
			mAnims[NORMALaPRISA].SetLastFrame(4, 4);
			mAnims[NORMALaPRISA].SetLoop(false);
			//NORMALaCOMBO1
			mAnims[NORMALaCOMBO1].AddImage("Texture/Anims_8", false, false);
			mAnims[NORMALaCOMBO1].SetRelativePos(mPosX, mPosY);
			mAnims[NORMALaCOMBO1].SetScale(1.0f, 1.0f);
			mAnims[NORMALaCOMBO1].CreateAnim(256.0f, 256.0f);
			mAnims[NORMALaCOMBO1].SetDelay(1.0f);
			mAnims[NORMALaCOMBO1].SetFirstFrame(1, 4);
			mAnims[NORMALaCOMBO1].SetLastFrame(4, 4);
			mAnims[NORMALaCOMBO1].SetLoop(false);
			//COMBO1
			mAnims[COMBO1].AddImage("Texture/Anims_7", false, false);
			mAnims[COMBO1].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO1].SetScale(1.0f, 1.0f);
			mAnims[COMBO1].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO1].SetDelay(2.0f);
			mAnims[COMBO1].SetFirstFrame(1, 1);
			mAnims[COMBO1].SetLastFrame(2, 1);
			mAnims[COMBO1].SetLoop(false);
			//COMBO1_1
			mAnims[COMBO1_1].AddImage("Texture/Anims_7", false, false);
			mAnims[COMBO1_1].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO1_1].SetScale(1.0f, 1.0f);
			mAnims[COMBO1_1].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO1_1].SetDelay(2.0f);
			mAnims[COMBO1_1].SetFirstFrame(1, 1);
			mAnims[COMBO1_1].SetLastFrame(2, 1);
			mAnims[COMBO1_1].SetLoop(false);
			//COMBO1_2
			mAnims[COMBO1_2].AddImage("Texture/Anims_7", false, false);
			mAnims[COMBO1_2].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO1_2].SetScale(1.0f, 1.0f);
			mAnims[COMBO1_2].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO1_2].SetDelay(2.0f);
			mAnims[COMBO1_2].SetFirstFrame(1, 1);
			mAnims[COMBO1_2].SetLastFrame(2, 1);
			mAnims[COMBO1_2].SetLoop(false);
			//COMBO2aCOMBO3
			mAnims[COMBO2aCOMBO3].AddImage("Texture/Anims_4", false, false);
			mAnims[COMBO2aCOMBO3].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO2aCOMBO3].SetScale(1.0f, 1.0f);
			mAnims[COMBO2aCOMBO3].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO2aCOMBO3].SetDelay(1.0f);
			mAnims[COMBO2aCOMBO3].SetFirstFrame(3, 2);
			mAnims[COMBO2aCOMBO3].SetLastFrame(4, 3);
			mAnims[COMBO2aCOMBO3].SetLoop(false);
			//COMBO2aESPERA
			mAnims[COMBO2aESPERA].AddImage("Texture/Anims_2", false, false);
			mAnims[COMBO2aESPERA].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO2aESPERA].SetScale(1.0f, 1.0f);
			mAnims[COMBO2aESPERA].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO2aESPERA].SetDelay(1.0f);
			mAnims[COMBO2aESPERA].SetFirstFrame(1, 1);
			mAnims[COMBO2aESPERA].SetLastFrame(3, 1);
			mAnims[COMBO2aESPERA].SetLoop(false);
			//COMBO2aNORMAL
			mAnims[COMBO2aNORMAL].AddImage("Texture/Anims_7", false, false);
			mAnims[COMBO2aNORMAL].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO2aNORMAL].SetScale(1.0f, 1.0f);
			mAnims[COMBO2aNORMAL].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO2aNORMAL].SetDelay(1.0f);
			mAnims[COMBO2aNORMAL].SetFirstFrame(2, 2);
			mAnims[COMBO2aNORMAL].SetLastFrame(4, 2);
			mAnims[COMBO2aNORMAL].SetLoop(false);
			//COMBO2
			mAnims[COMBO2].AddImage("Texture/Anims_4", false, false);
			mAnims[COMBO2].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO2].SetScale(1.0f, 1.0f);
			mAnims[COMBO2].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO2].SetDelay(1.0f);
			mAnims[COMBO2].SetFirstFrame(1, 1);
			mAnims[COMBO2].SetLastFrame(2, 2);
			mAnims[COMBO2].SetLoop(false);
			//COMBO2aPRISA
			mAnims[COMBO2aPRISA].AddImage("Texture/Anims_7", false, false);
			mAnims[COMBO2aPRISA].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO2aPRISA].SetScale(1.0f, 1.0f);
			mAnims[COMBO2aPRISA].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO2aPRISA].SetDelay(1.0f);
			mAnims[COMBO2aPRISA].SetFirstFrame(1, 3);
			mAnims[COMBO2aPRISA].SetLastFrame(3, 3);
			mAnims[COMBO2aPRISA].SetLoop(false);
			//COMBO3
			mAnims[COMBO3].AddImage("Texture/Anims_3", false, false);
			mAnims[COMBO3].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO3].SetScale(1.0f, 1.0f);
			mAnims[COMBO3].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO3].SetDelay(0.0f);
			mAnims[COMBO3].SetFirstFrame(1, 1);
			mAnims[COMBO3].SetLastFrame(4, 2);
			mAnims[COMBO3].SetLoop(false);
			//COMBO3aESPERA
			mAnims[COMBO3aESPERA].AddImage("Texture/Anims_8", false, false);
			mAnims[COMBO3aESPERA].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO3aESPERA].SetScale(1.0f, 1.0f);
			mAnims[COMBO3aESPERA].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO3aESPERA].SetDelay(1.0f);
			mAnims[COMBO3aESPERA].SetFirstFrame(1, 1);
			mAnims[COMBO3aESPERA].SetLastFrame(4, 1);
			mAnims[COMBO3aESPERA].SetLoop(false);
			//COMBO3aNORMAL
			mAnims[COMBO3aNORMAL].AddImage("Texture/Anims_8", false, false);
			mAnims[COMBO3aNORMAL].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO3aNORMAL].SetScale(1.0f, 1.0f);
			mAnims[COMBO3aNORMAL].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO3aNORMAL].SetDelay(1.0f);
			mAnims[COMBO3aNORMAL].SetFirstFrame(1, 2);
			mAnims[COMBO3aNORMAL].SetLastFrame(4, 2);
			mAnims[COMBO3aNORMAL].SetLoop(false);
			//COMBO3aPRISA
			mAnims[COMBO3aPRISA].AddImage("Texture/Anims_8", false, false);
			mAnims[COMBO3aPRISA].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO3aPRISA].SetScale(1.0f, 1.0f);
			mAnims[COMBO3aPRISA].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO3aPRISA].SetDelay(1.0f);
			mAnims[COMBO3aPRISA].SetFirstFrame(1, 3);
			mAnims[COMBO3aPRISA].SetLastFrame(4, 3);
			mAnims[COMBO3aPRISA].SetLoop(false);
			//BOTON
			mAnims[BOTON].AddImage("Texture/Anims_1", false, false);
			mAnims[BOTON].SetRelativePos(mPosX, mPosY);
			mAnims[BOTON].SetScale(1.0f, 1.0f);
			mAnims[BOTON].CreateAnim(256.0f, 256.0f);
			mAnims[BOTON].SetDelay(1.0f);
			mAnims[BOTON].SetFirstFrame(1, 1);
			mAnims[BOTON].SetLastFrame(4, 2);
			mAnims[BOTON].SetLoop(false);
			//BOTONaESPERA
			mAnims[BOTONaESPERA].AddImage("Texture/Anims_1", false, false);
			mAnims[BOTONaESPERA].SetRelativePos(mPosX, mPosY);
			mAnims[BOTONaESPERA].SetScale(1.0f, 1.0f);
			mAnims[BOTONaESPERA].CreateAnim(256.0f, 256.0f);
			mAnims[BOTONaESPERA].SetDelay(1.0f);
			mAnims[BOTONaESPERA].SetFirstFrame(1, 3);
			mAnims[BOTONaESPERA].SetLastFrame(4, 3);
			mAnims[BOTONaESPERA].SetLoop(false);
			//BOTONaNORMAL
			mAnims[BOTONaNORMAL].AddImage("Texture/Anims_1", false, false);
			mAnims[BOTONaNORMAL].SetRelativePos(mPosX, mPosY);
			mAnims[BOTONaNORMAL].SetScale(1.0f, 1.0f);
			mAnims[BOTONaNORMAL].CreateAnim(256.0f, 256.0f);
			mAnims[BOTONaNORMAL].SetDelay(0.0f);
			mAnims[BOTONaNORMAL].SetFirstFrame(1, 4);
			mAnims[BOTONaNORMAL].SetLastFrame(4, 4);
			mAnims[BOTONaNORMAL].SetLoop(false);
			//BOTONaPRISA
			mAnims[BOTONaPRISA].AddImage("Texture/Anims_6", false, false);
			mAnims[BOTONaPRISA].SetRelativePos(mPosX, mPosY);
			mAnims[BOTONaPRISA].SetScale(1.0f, 1.0f);
			mAnims[BOTONaPRISA].CreateAnim(256.0f, 256.0f);
			mAnims[BOTONaPRISA].SetDelay(1.0f);
			mAnims[BOTONaPRISA].SetFirstFrame(1, 1);
			mAnims[BOTONaPRISA].SetLastFrame(4, 1);
			mAnims[BOTONaPRISA].SetLoop(false);
			//PRISA
			mAnims[PRISA].AddImage("Texture/Anims_2", false, false);
			mAnims[PRISA].SetRelativePos(mPosX, mPosY);
			mAnims[PRISA].SetScale(1.0f, 1.0f);
			mAnims[PRISA].CreateAnim(256.0f, 256.0f);
			mAnims[PRISA].SetDelay(1.0f);
			mAnims[PRISA].SetFirstFrame(4, 1);
			mAnims[PRISA].SetLastFrame(4, 2);
			mAnims[PRISA].SetLoop(false);
			//PRISAaBOTON
			mAnims[PRISAaBOTON].AddImage("Texture/Anims_2", false, false);
			mAnims[PRISAaBOTON].SetRelativePos(mPosX, mPosY);
			mAnims[PRISAaBOTON].SetScale(1.0f, 1.0f);
			mAnims[PRISAaBOTON].CreateAnim(256.0f, 256.0f);
			mAnims[PRISAaBOTON].SetDelay(0.0f);
			mAnims[PRISAaBOTON].SetFirstFrame(1, 3);
			mAnims[PRISAaBOTON].SetLastFrame(1, 4);
			mAnims[PRISAaBOTON].SetLoop(false);
			//PRISAaESPERA
			mAnims[PRISAaESPERA].AddImage("Texture/Anims_9", false, false);
			mAnims[PRISAaESPERA].SetRelativePos(mPosX, mPosY);
			mAnims[PRISAaESPERA].SetScale(1.0f, 1.0f);
			mAnims[PRISAaESPERA].CreateAnim(256.0f, 256.0f);
			mAnims[PRISAaESPERA].SetDelay(1.0f);
			mAnims[PRISAaESPERA].SetFirstFrame(1, 1);
			mAnims[PRISAaESPERA].SetLastFrame(4, 1);
			mAnims[PRISAaESPERA].SetLoop(false);
			mAnims[PRISAaESPERA].SetDirection(false);
			//PRISAaNORMAL
			mAnims[PRISAaNORMAL].AddImage("Texture/Anims_9", false, false);
			mAnims[PRISAaNORMAL].SetRelativePos(mPosX, mPosY);
			mAnims[PRISAaNORMAL].SetScale(1.0f, 1.0f);
			mAnims[PRISAaNORMAL].CreateAnim(256.0f, 256.0f);
			mAnims[PRISAaNORMAL].SetDelay(1.0f);
			mAnims[PRISAaNORMAL].SetFirstFrame(1, 4);
			mAnims[PRISAaNORMAL].SetLastFrame(4, 4);
			mAnims[PRISAaNORMAL].SetLoop(false);
			//PRISAaCOMBO1
			mAnims[PRISAaCOMBO1].AddImage("Texture/Anims_2", false, false);
			mAnims[PRISAaCOMBO1].SetRelativePos(mPosX, mPosY);
			mAnims[PRISAaCOMBO1].SetScale(1.0f, 1.0f);
			mAnims[PRISAaCOMBO1].CreateAnim(256.0f, 256.0f);
			mAnims[PRISAaCOMBO1].SetDelay(1.0f);
			mAnims[PRISAaCOMBO1].SetFirstFrame(2, 4);
			mAnims[PRISAaCOMBO1].SetLastFrame(4, 4);
			mAnims[PRISAaCOMBO1].SetLoop(false);
			//COMBO1aCOMBO2
			mAnims[COMBO1aCOMBO2].AddImage("Texture/Anims_6", false, false);
			mAnims[COMBO1aCOMBO2].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO1aCOMBO2].SetScale(1.0f, 1.0f);
			mAnims[COMBO1aCOMBO2].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO1aCOMBO2].SetDelay(1.0f);
			mAnims[COMBO1aCOMBO2].SetFirstFrame(1, 2);
			mAnims[COMBO1aCOMBO2].SetLastFrame(4, 2);
			mAnims[COMBO1aCOMBO2].SetLoop(false);
			//COMBO1aESPERA
			mAnims[COMBO1aESPERA].AddImage("Texture/Anims_6", false, false);
			mAnims[COMBO1aESPERA].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO1aESPERA].SetScale(1.0f, 1.0f);
			mAnims[COMBO1aESPERA].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO1aESPERA].SetDelay(1.0f);
			mAnims[COMBO1aESPERA].SetFirstFrame(1, 3);
			mAnims[COMBO1aESPERA].SetLastFrame(3, 3);
			mAnims[COMBO1aESPERA].SetLoop(false);
			//COMBO1aNORMAL
			mAnims[COMBO1aNORMAL].AddImage("Texture/Anims_6", false, false);
			mAnims[COMBO1aNORMAL].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO1aNORMAL].SetScale(1.0f, 1.0f);
			mAnims[COMBO1aNORMAL].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO1aNORMAL].SetDelay(1.0f);
			mAnims[COMBO1aNORMAL].SetFirstFrame(4, 3);
			mAnims[COMBO1aNORMAL].SetLastFrame(2, 4);
			mAnims[COMBO1aNORMAL].SetLoop(false);
			//COMBO1aPRISA
			mAnims[COMBO1aPRISA].AddImage("Texture/Anims_7", false, false);
			mAnims[COMBO1aPRISA].SetRelativePos(mPosX, mPosY);
			mAnims[COMBO1aPRISA].SetScale(1.0f, 1.0f);
			mAnims[COMBO1aPRISA].CreateAnim(256.0f, 256.0f);
			mAnims[COMBO1aPRISA].SetDelay(1.0f);
			mAnims[COMBO1aPRISA].SetFirstFrame(3, 1);
			mAnims[COMBO1aPRISA].SetLastFrame(1, 2);
			mAnims[COMBO1aPRISA].SetLoop(false);

			//ESPERAaNORMAL
			mAnims[ESPERAaNORMAL].AddImage("Texture/Anims_9", false, false);
			mAnims[ESPERAaNORMAL].SetRelativePos(mPosX, mPosY);
			mAnims[ESPERAaNORMAL].SetScale(1.0f, 1.0f);
			mAnims[ESPERAaNORMAL].CreateAnim(256.0f, 256.0f);
			mAnims[ESPERAaNORMAL].SetDelay(1.0f);
			mAnims[ESPERAaNORMAL].SetFirstFrame(1, 2);
			mAnims[ESPERAaNORMAL].SetLastFrame(3, 2);
			mAnims[ESPERAaNORMAL].SetLoop(false);

			//ESPERAaBOTON
			mAnims[ESPERAaBOTON].AddImage("Texture/Anims_7", false, false);
			mAnims[ESPERAaBOTON].SetRelativePos(mPosX, mPosY);
			mAnims[ESPERAaBOTON].SetScale(1.0f, 1.0f);
			mAnims[ESPERAaBOTON].CreateAnim(256.0f, 256.0f);
			mAnims[ESPERAaBOTON].SetDelay(0.0f);
			mAnims[ESPERAaBOTON].SetFirstFrame(4, 3);
			mAnims[ESPERAaBOTON].SetLastFrame(4, 4);
			mAnims[ESPERAaBOTON].SetLoop(false);

			//ESPERAaCOMBO1
			mAnims[ESPERAaCOMBO1].AddImage("Texture/Anims_4", false, false);
			mAnims[ESPERAaCOMBO1].SetRelativePos(mPosX, mPosY);
			mAnims[ESPERAaCOMBO1].SetScale(1.0f, 1.0f);
			mAnims[ESPERAaCOMBO1].CreateAnim(256.0f, 256.0f);
			mAnims[ESPERAaCOMBO1].SetDelay(1.0f);
			mAnims[ESPERAaCOMBO1].SetFirstFrame(1, 4);
			mAnims[ESPERAaCOMBO1].SetLastFrame(4, 4);
			mAnims[ESPERAaCOMBO1].SetLoop(false);

			//MUERTE
			mAnims[MUERTE].AddImage("Texture/Anims_5", false, false);
			mAnims[MUERTE].SetRelativePos(mPosX, mPosY);
			mAnims[MUERTE].SetScale(1.0f, 1.0f);
			mAnims[MUERTE].CreateAnim(256.0f, 256.0f);
			mAnims[MUERTE].SetDelay(1.0f);
			mAnims[MUERTE].SetFirstFrame(3, 3);
			mAnims[MUERTE].SetLastFrame(4, 4);
			mAnims[MUERTE].SetLoop(false);

			// the animation for win
			mAnims[WIN].AddImage("Texture/Anims_7", false, false);
			mAnims[WIN].SetRelativePos(mPosX, mPosY);
			mAnims[WIN].SetScale(1.0f, 1.0f);
			mAnims[WIN].CreateAnim(256.0f, 256.0f);
			mAnims[WIN].SetDelay(4.0f);
			mAnims[WIN].SetFirstFrame(1, 1);
			mAnims[WIN].SetLastFrame(2, 1);
			mAnims[WIN].SetLoop(true);


			// Replaces the 1.0 scales set above with the screen ratio, so every animation is sized
			// for the current back buffer.
			for (int i=0;i<MAXANIMS;++i){
				mAnims[i].SetScale( cStaticVars.graphics.PreferredBackBufferWidth/1280.0f, cStaticVars.graphics.PreferredBackBufferHeight/1024.0f );
			}


			//mFeliz
			mFeliz.AddImage("Texture/Bolas", false, false);
			mFeliz.SetRelativePos(mPosX, mPosY);
			mFeliz.SetScale(1.0f, 1.0f);
			mFeliz.CreateAnim(64.0f, 64.0f);
			mFeliz.SetDelay(1.0f);
			mFeliz.SetFirstFrame(4, 6);
			mFeliz.SetLastFrame(4, 6);
			mFeliz.SetLoop(false);

			mFeliz.SetScale(cStaticVars.graphics.PreferredBackBufferWidth/1280.0f, cStaticVars.graphics.PreferredBackBufferHeight/1024.0f);
		}

		/// <summary>
		/// Resets position, animation and both states, and recomputes the life threshold from the
		/// current score. Lives, score and drift direction are left as they are, so it can be
		/// called to restart a level without losing progress.
		/// </summary>
		public bool Init()
		{
			mPosX = POSX;
			mPosY = POSY;
			mAnimAct = ESPERA;
			mState = S_NORMAL;
			mState2 = S2_ESPERA;
			mNextLife=((1+mPuntuacion/EXTRALIFE)*EXTRALIFE);
			mPlayExtraLife = false;
			return true;
		}

		public void Update()
		{
			// While a save or load is in progress, everything below is skipped, so animation,
			// drift and the score countdown all freeze.
			if (!cSaveGameManager.savingOrLoading)
			{
                // An animation that has ended is not updated again. The branch picks a successor
                // and resets it, and that successor starts advancing on the next call. BOTON,
                // MUERTE and WIN have no case, so they hold their ended state until Press,
                // Release, endLevel or a state method changes mAnimAct.
                if (mAnims[mAnimAct].GetEnd())
                {
                    int checkAnim=mAnimAct;

                    switch(checkAnim)
                    {
                        // Idle at normal pace alternates the two single-frame animations forever.
                        case ANIM_NORMAL2:
                            mAnimAct = ANIM_NORMAL;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        case ANIM_NORMAL:
                            mAnimAct = ANIM_NORMAL2;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        // Waiting alternates ESPERA with the ESPERA_1 pause. The return to ESPERA
                        // flips its direction, so it plays forward, pauses, plays backward, and so
                        // on.
                        case ESPERA:
                            mAnimAct = ESPERA_1;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        // PRISA flips its own direction each time it ends, so it plays back and
                        // forth with no pause between runs.
                        case PRISA:
                            {
                            mAnimAct = PRISA;
                            if (mAnims[mAnimAct].GetDirection())
                            {
                                mAnims[mAnimAct].SetDirection(false);
                            }else
                            {
                                mAnims[mAnimAct].SetDirection(true);
                            }
                            mAnims[mAnimAct].AnimReset();
                            }
                            break;
                        case ESPERA_1:
                            mAnimAct = ESPERA;
                            if (mAnims[mAnimAct].GetDirection())
                            {
                                mAnims[mAnimAct].SetDirection(false);
                            }else
                            {
                                mAnims[mAnimAct].SetDirection(true);
                            }
                            mAnims[mAnimAct].AnimReset();
                            break;
                        // Leaving the button lands on the steady loop of the pace that Release
                        // chose.
                        case BOTONaNORMAL:
                            mAnimAct = ANIM_NORMAL;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        case BOTONaPRISA:
                            mAnimAct = PRISA;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        case BOTONaESPERA:
                            mAnimAct = ESPERA;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        case NORMALaCOMBO1:
                            mAnimAct = COMBO1;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        case PRISAaCOMBO1:
                        case ESPERAaCOMBO1:
                            mAnimAct = COMBO1;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        // Each transition into the button ends on BOTON, where Press starts
                        // returning true.
                        case NORMALaBOTON:
                        case PRISAaBOTON:
                        case ESPERAaBOTON:
                            mAnimAct = BOTON;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        // A combo always plays COMBO1, COMBO1_1 and COMBO1_2 in sequence. This
                        // gives Combo calls made during those three runs time to raise mState
                        // before the check at COMBO1_2.
                        case COMBO1:
                            mAnimAct = COMBO1_1;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        case COMBO1_1:
                            mAnimAct = COMBO1_2;
                            mAnims[mAnimAct].AnimReset();
                            break;
                        case COMBO1_2:
							{
								// Checks the combo level only here. For example, two Combo calls
								// give S_COMBO2, so the chain goes on to COMBO2; with one call it
								// leaves through the transition that matches the pace.
								if (mState == S_COMBO2 || mState == S_COMBO3)
								{
									mAnimAct = COMBO1aCOMBO2;
								}else
								{
									switch( mState2 )
									{
										case S2_NORMAL:
											mAnimAct = COMBO1aNORMAL;
											break;
										case S2_PRISA:
											mAnimAct = COMBO1aPRISA;
											break;
										case S2_ESPERA:
											mAnimAct = COMBO1aESPERA;
											break;
									}
								}
								mAnims[mAnimAct].AnimReset();
							}
							break;
							// Each exit transition reads mState2 when it ends, so a pace change
							// made during the combo is still honoured. Setting mState back to
							// S_NORMAL here also drops any level raised after the check.
							case COMBO1aNORMAL:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = ANIM_NORMAL;
									break;
									case S2_PRISA:
									mAnimAct = NORMALaPRISA;
									break;
									case S2_ESPERA:
									mAnimAct = NORMALaESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO1aPRISA:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = PRISAaNORMAL;
									break;
									case S2_PRISA:
									mAnimAct = PRISA;
									break;
									case S2_ESPERA:
									mAnimAct = PRISAaESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO1aESPERA:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = ESPERAaNORMAL;
									break;
									case S2_PRISA:
									mAnimAct = ESPERAaPRISA;
									break;
									case S2_ESPERA:
									mAnimAct = ESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO1aCOMBO2:
							mAnimAct = COMBO2;
							mAnims[mAnimAct].AnimReset();
							break;
							case COMBO2:
							{
									// The second check point: only S_COMBO3 goes on to COMBO3;
									// anything else leaves towards the current pace.
									if (mState == S_COMBO3)
									{
										mAnimAct = COMBO2aCOMBO3;
									}else
									{
										switch( mState2 )
										{
											case S2_NORMAL:
											mAnimAct = COMBO2aNORMAL;
											break;
											case S2_PRISA:
											mAnimAct = COMBO2aPRISA;
											break;
											case S2_ESPERA:
											mAnimAct = COMBO2aESPERA;
											break;
										}
									}
								mAnims[mAnimAct].AnimReset();

							}
							break;
							case COMBO2aNORMAL:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = ANIM_NORMAL;
									break;
									case S2_PRISA:
									mAnimAct = NORMALaPRISA;
									break;
									case S2_ESPERA:
									mAnimAct = NORMALaESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO2aCOMBO3:
							{
								mAnimAct = COMBO3;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO2aPRISA:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = PRISAaNORMAL;
									break;
									case S2_PRISA:
									mAnimAct = PRISA;
									break;
									case S2_ESPERA:
									mAnimAct = PRISAaESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO2aESPERA:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = ESPERAaNORMAL;
									break;
									case S2_PRISA:
									mAnimAct = ESPERAaPRISA;
									break;
									case S2_ESPERA:
									mAnimAct = ESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							// mState stays S_COMBO3 until the COMBO3 exit ends, and Combo ignores
							// that level, so further Combo calls do nothing meanwhile.
							case COMBO3:
							{
									switch( mState2 )
									{
										case S2_NORMAL:
										mAnimAct = COMBO3aNORMAL;
										break;
										case S2_PRISA:
										mAnimAct = COMBO3aPRISA;
										break;
										case S2_ESPERA:
										mAnimAct = COMBO3aESPERA;
										break;
									}
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO3aNORMAL:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = ANIM_NORMAL;
									break;
									case S2_PRISA:
									mAnimAct = NORMALaPRISA;
									break;
									case S2_ESPERA:
									mAnimAct = NORMALaESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO3aPRISA:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = PRISAaNORMAL;
									break;
									case S2_PRISA:
									mAnimAct = PRISA;
									break;
									case S2_ESPERA:
									mAnimAct = PRISAaESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							case COMBO3aESPERA:
							{
								switch( mState2 )
								{
									case S2_NORMAL:
									mAnimAct = ESPERAaNORMAL;
									break;
									case S2_PRISA:
									mAnimAct = ESPERAaPRISA;
									break;
									case S2_ESPERA:
									mAnimAct = ESPERA;
									break;
								}
								mState = S_NORMAL;
								mAnims[mAnimAct].AnimReset();
							}
							break;
							// The plain pace transitions land on the steady loop of their target
							// pace.
							case NORMALaESPERA:
							mAnimAct = ESPERA;
							mAnims[mAnimAct].AnimReset();
							break;
							case ESPERAaPRISA:
							case NORMALaPRISA:
							mAnimAct = PRISA;
							mAnims[mAnimAct].AnimReset();
							break;
							case ESPERAaNORMAL:
							mAnimAct = ANIM_NORMAL;
							mAnims[mAnimAct].AnimReset();
							break;
							case PRISAaESPERA:
							mAnimAct = ESPERA;
							mAnims[mAnimAct].AnimReset();
							break;
							case PRISAaNORMAL:
							mAnimAct= ANIM_NORMAL;
							mAnims[mAnimAct].AnimReset();
							break;


                    }
                }else
                {
			        mAnims[mAnimAct].Update();
                }

                // While not on the button or dying, the alien drifts 0.0001 per update around a
                // small rectangle: left to POSXMIN, up to POSYMAX, right to POSXMAX, down to
                // POSYMIN, then left again. From the start position the first left leg takes about
                // two steps and the first up leg about ten.
                if (mAnimAct != BOTON & mAnimAct != MUERTE)
                {
                    switch (mDirection)
                    {
					    case DIRLEFT:
						    mPosX-=0.0001f;
						    if (mPosX <= POSXMIN)
						    {
							    mDirection++;
						    }
						    break;
					    case DIRUP:
						    mPosY+=0.0001f;
						    if (mPosY>=POSYMAX)
						    {
							    mDirection++;
						    }
						    break;
					    case DIRRIGHT:
						    mPosX+=0.0001f;
						    if (mPosX >= POSXMAX)
						    {
							    mDirection++;
						    }
						    break;
					    case DIRDOWN:
						    mPosY-=0.0001f;
						    if (mPosY <= POSYMIN)
						    {
							    mDirection = DIRLEFT;
						    }
						    break;
					    default:
						    break;
				    }
                }
			    // Runs after the successor switch, so a newly chosen animation gets the current
			    // position before it is rendered.
			    mAnims[mAnimAct].SetRelativePos(mPosX, mPosY);


			    // Pending points are folded into the score once mCountPunt reaches the value of
			    // COMBO2aCOMBO3 (29), that is, 29 updates after the last incrPuntuacion call,
			    // since each increment restarts the count.
			    if (mPuntuacionTemp>0)
			    {
				    mCountPunt++;
				    if (mCountPunt == COMBO2aCOMBO3)
				    {
					    updatePuntuacion();
					    mCountPunt = 0;
				    }
			    }
			}
		}

		public void Render()
		{
			mAnims[mAnimAct].Render();
			if (mAnimAct == cAlien.WIN)
			{
				// The offset is in the same relative units as mPosX and mPosY, so the extra frame
				// follows the drift.
				mFeliz.SetRelativePos(mPosX+0.071f, mPosY+0.163f);
				mFeliz.Render();
			}
		}

		/// <summary>
		/// Returns the pace, mState2, not the combo level.
		/// </summary>
		public int State()
		{
			return mState2;
		}

		/// <summary>
		/// Returns true only once BOTON itself is current. During a transition into the button it
		/// returns false without restarting anything. Otherwise it cancels any combo level, starts
		/// the transition that matches the pace and returns false, so callers keep calling until it
		/// returns true.
		/// </summary>
		public bool Press()
		{
			if (mAnimAct == NORMALaBOTON || mAnimAct == PRISAaBOTON || mAnimAct == ESPERAaBOTON || mAnimAct == BOTON)
			{
				if (mAnimAct == BOTON)
				{
					return true;
				}
				return false;
			}
			mState = S_NORMAL;
			switch( mState2 )
			{
				case S2_NORMAL:
				mAnimAct = NORMALaBOTON;
				break;
				case S2_PRISA:
				mAnimAct = PRISAaBOTON;
				break;
				case S2_ESPERA:
				mAnimAct = ESPERAaBOTON;
				break;
			}
			mAnims[mAnimAct].AnimReset();
			return false;
		}

		/// <summary>
		/// Has an effect only once BOTON is reached; a release during the transition into the
		/// button leaves that transition running to BOTON.
		/// </summary>
		public void Release()
		{
			if (mAnimAct == BOTON)
			{
				switch( mState2 )
				{
					case S2_NORMAL:
					mAnimAct = BOTONaNORMAL;
					break;
					case S2_PRISA:
					mAnimAct = BOTONaPRISA;
					break;
					case S2_ESPERA:
					mAnimAct = BOTONaESPERA;
					break;
				}
				mAnims[mAnimAct].AnimReset();
			}
		}

		/// <summary>
		/// Only the first call starts an animation; later calls just raise mState, which the chain
		/// in Update checks at COMBO1_2 and COMBO2. At S_COMBO3 the call does nothing.
		/// </summary>
		public void Combo()
		{
			switch( mState )
			{
				case S_NORMAL:
				{
					switch( mState2 )
					{
						case S2_NORMAL:
						mAnimAct = NORMALaCOMBO1;
						break;
						case S2_PRISA:
						mAnimAct = PRISAaCOMBO1;
						break;
						case S2_ESPERA:
						mAnimAct = ESPERAaCOMBO1;
						break;
					}
					mAnims[mAnimAct].AnimReset();
					mState = S_COMBO1;
				}
				break;
				case S_COMBO1:
				{
					mState = S_COMBO2;
				}
				break;
				case S_COMBO2:
				{
					mState = S_COMBO3;
				}
				break;
			}
		}

		/// <summary>
		/// A transition is started only outside a combo and only when the pace actually changes.
		/// During a combo the new pace is just recorded, and the combo's exit reads it. The same
		/// rule holds for Prisa and Espera.
		/// </summary>
		public void Normal()
		{
			if (mState2 != S2_NORMAL && mState == S_NORMAL)
			{
				switch(mState2)
				{
					case S2_PRISA:
					mAnimAct = PRISAaNORMAL;
					break;
					case S2_ESPERA:
					mAnimAct = ESPERAaNORMAL;
					break;
				}
				mAnims[mAnimAct].AnimReset();
			}
			mState2 = S2_NORMAL;
		}
		public void Prisa()
		{
			// For example, called at S2_ESPERA with no combo, it plays ESPERAaPRISA, which Update
			// follows with PRISA.
			if (mState2 != S2_PRISA && mState == S_NORMAL)
			{
				switch(mState2)
				{
					case S2_NORMAL:
					mAnimAct = NORMALaPRISA;
					break;
					case S2_ESPERA:
					mAnimAct = ESPERAaPRISA;
					break;
				}
				mAnims[mAnimAct].AnimReset();
			}
			mState2 = S2_PRISA;
		}
		public void Espera()
		{
			// Called at S2_NORMAL with no combo, it plays NORMALaESPERA, which Update follows with
			// ESPERA.
			if (mState2 != S2_ESPERA && mState == S_NORMAL)
			{
				switch(mState2)
				{
					case S2_PRISA:
					mAnimAct = PRISAaESPERA;
					break;
					case S2_NORMAL:
					mAnimAct = NORMALaESPERA;
					break;
				}
				mAnims[mAnimAct].AnimReset();
			}
			mState2 = S2_ESPERA;
		}

		public void RenderProps()
		{
            int x, y;
            char[] points;

            mText.Draw(new string(mTextPuntuacion), 980, 753);

			if (mPuntuacionTemp>0)
			{
                // The text scale is shared state of mText, so it is restored to 1 right away to
                // keep the main score and the life count at full size.
                mText.scale = 0.7f;
		        mText.Draw(new string(mTextPuntuacionTemp), 1160, 738);
                mText.scale = 1;
			}

			// vidas
			if (mLifes>5)
			{
				mTextLife.SetRelativePos(0.795f, 0.69f);
				mTextLife.Render();
				points = (mLifes).ToString().ToCharArray();
				x = points.Length;
				y = x + 1 ;
				char [] lifes = new char[y+1];
				lifes[0]='X';

				for (int i=0; i<x; ++i)
					lifes[i+1]=points[i];				

				// The last slot is always set to character 0, and it is passed to Draw as part of
				// the string.
				lifes[y] = (char)0;

                mText.Draw(new string(lifes), 1045, 699);
			}
			else
			{
				// Up to five icons are drawn, each 0.025 to the right of the last: five lives
				// place them at 0.767, 0.792, 0.817, 0.842 and 0.867.
				for (int i=0;i<mLifes;++i)
				{
					mTextLife.SetRelativePos(0.767f+0.025f*i, 0.69f);
					mTextLife.Render();
				}
			}

		}
		/// <summary>
		/// Each call adds to the pending points and restarts the fold-in countdown in Update. With
		/// resetPuntuacion, the score is cleared and the pending amount folded in at once. For
		/// example, a score of 5000 with incrPuntuacion(300, true) becomes 300, while mNextLife
		/// keeps its old value.
		/// </summary>
		public void incrPuntuacion(int incremento, bool resetPuntuacion)
		{
			mCountPunt = 0;
			mPuntuacionTemp += incremento;
			if (resetPuntuacion)
			{
				mPuntuacion = 0;
				updatePuntuacion();
			}else
			{
				updatePuntuacion2();
			}
		}

		/// <summary>
		/// Any pending points are folded in by the same call, so the result is score minus
		/// decremento plus pending.
		/// </summary>
		public void decrPuntuacion( int decremento )
		{
			mPuntuacion -= decremento;
			updatePuntuacion();
		}

		/// <summary>
		/// Adds the pending points and rewrites the score text right-aligned in seven characters.
		/// For example, 1234 has four digits, so positions 6 to 3 get 4, 3, 2, 1 and positions 2 to
		/// 0 get '0', giving "0001234". A score of 0 counts zero digits and gives seven zeros.
		/// </summary>
		private void updatePuntuacion()
		{
			mPuntuacion += mPuntuacionTemp;
			int _del = mPuntuacion;
			int _num = _del;
			int _ndig =0;
			while (_del != 0)
			{
				_del /= 10;
				_ndig++;
			}
			// Digits are taken from the low end, so a score longer than seven digits keeps only
			// its lowest seven. A negative score gives negative remainders, which fall to the 'n'
			// case.
			for (int i=MAXCHARPOINTS-1;i>=0;--i)
			{
				if (i>MAXCHARPOINTS-_ndig-1)
				{
					_del = _num % 10;
					int _mod = _del;
					switch (_mod)
					{
						case 0:
							mTextPuntuacion[i] = '0';
							break;
						case 1:
							mTextPuntuacion[i] = '1';
							break;
						case 2:
							mTextPuntuacion[i] = '2';
							break;
						case 3:
							mTextPuntuacion[i] = '3';
							break;
						case 4:
							mTextPuntuacion[i] = '4';
							break;
						case 5:
							mTextPuntuacion[i] = '5';
							break;
						case 6:
							mTextPuntuacion[i] = '6';
							break;
						case 7:
							mTextPuntuacion[i] = '7';
							break;
						case 8:
							mTextPuntuacion[i] = '8';
							break;
						case 9:
							mTextPuntuacion[i] = '9';
							break;
						default:
							mTextPuntuacion[i] = 'n';
							break;
					}
					_num = _num / 10;
				}else
				{
					mTextPuntuacion[i] = '0';
				}
			}
			// At most one life is granted per call. For example, jumping from 50000 to 250000
			// grants one life and moves the threshold to 200000; the next call grants another,
			// since 250000 is still above it.
			if(mPuntuacion >= mNextLife){
				mLifes+=1;
				mNextLife+=EXTRALIFE;
				mPlayExtraLife=true;
			}
			mPuntuacionTemp = 0;
			if (mPuntuacion == 0)
			{
				mPuntuacion = 0;
			}
		}

		/// <summary>
		/// Builds the pending text as '+' followed by the digits and a trailing '\0'. For example,
		/// 250 has three digits, so the array has five slots: '+', '2', '5', '0', '\0'. The space
		/// set at index 1 survives only when the amount is zero, giving "+ ".
		/// </summary>
		private void updatePuntuacion2()
		{
			if (mTextPuntuacionTemp != null)
			{
				mTextPuntuacionTemp = null;
			}
			int _del = mPuntuacionTemp;
			int _num = _del;
			int _ndig =0;
			while (_del != 0)
			{
				_del /= 10;
				_ndig++;
			}
			mTextPuntuacionTemp = new char[_ndig+2];
			mTextPuntuacionTemp[0] = '+';
			mTextPuntuacionTemp[_ndig+1] = '\0';
			mTextPuntuacionTemp[1] = ' ';
			// Fills positions _ndig down to 1 from the lowest digit up, so the most significant
			// digit overwrites the space at index 1.
			for (int i=_ndig;i>0;--i)
			{
					_del = _num % 10;
					int _mod = _del;
					switch (_mod)
					{
						case 0:
							mTextPuntuacionTemp[i] = '0';
							break;
						case 1:
							mTextPuntuacionTemp[i] = '1';
							break;
						case 2:
							mTextPuntuacionTemp[i] = '2';
							break;
						case 3:
							mTextPuntuacionTemp[i] = '3';
							break;
						case 4:
							mTextPuntuacionTemp[i] = '4';
							break;
						case 5:
							mTextPuntuacionTemp[i] = '5';
							break;
						case 6:
							mTextPuntuacionTemp[i] = '6';
							break;
						case 7:
							mTextPuntuacionTemp[i] = '7';
							break;
						case 8:
							mTextPuntuacionTemp[i] = '8';
							break;
						case 9:
							mTextPuntuacionTemp[i] = '9';
							break;
						default:
							mTextPuntuacionTemp[i] = 'n';
							break;
					}
					_num = _num / 10;
			}
		}

		public void setMaxCombo(int maxCombo)
		{
			mMaxCombo = maxCombo;
		}

		/// <summary>
		/// Switches to WIN or MUERTE immediately, whatever is playing, and folds in any pending
		/// points so the final score is shown. The combo and pace states are left unchanged.
		/// </summary>
		public void endLevel(bool win)
		{
			// playAnim for end the level
			// only the current animation
			{
				if (win)
				{
					mAnimAct = WIN;
				}else
				{
					mAnimAct = MUERTE;
				}
				mAnims[mAnimAct].AnimReset();
			}
			updatePuntuacion();
		}

	}

}
