/*
 * Runs the scenery-selection map screen: Init fills per-scenery level flags from
 * PlanetDelta.saveData according to the game mode, picks the current scenery and player spot, and
 * resets the four scenery buttons. Update turns each frame's pad input into a cMenu state code,
 * and Render draws the layout, buttons, tunnels, paths, markers, pointer and player, scaled from a
 * 1280x1024 design space. Init must run before Update and Render, and ActFromGamePlay after Init.
 * The scenery buttons are static and so shared by every instance. The firstUpdate flag defers
 * button linking to the first UpdateSelected call after each Init.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;


namespace PlanetDelta{
	class cSceneryMap
	{
		/// <summary>
		/// One 0/1 flag per level of scenery 0, filled by LoadProgress; it has nine entries against
		/// twelve for the others, so index 8 is its last level.
		/// </summary>
		public int[] scn0 = new int[9];
		
		public int[] scn1 = new int[12];
		
		public int[] scn2 = new int[12];
		
		public int[] scn3 = new int[12];
		
		/// <summary>
		/// Flattened copy of the four scenery arrays (9+12+12+12 = 45), written only in Practice
		/// mode; level k of scenery 1 sits at 9+k, of scenery 2 at 21+k and of scenery 3 at 33+k.
		/// </summary>
		public int[] historical = new int[45];

		public const int CSM_OPNUM_OPTIONS = 5;
		/// <summary>
		/// Design resolution; each draw divides the back-buffer size by these to get its scale,
		/// e.g. a 1920x1080 back buffer gives an X scale of 1.5 and a Y scale of about 1.055.
		/// </summary>
		public const float CSM_SCREEN_WIDTH = 1280;
		public const float CSM_SCREEN_HEIGHT = 1024;
		public const float CSM_OPTION_POSX = 360;
		public const float CSM_OPTION_POSY = 694;
		public const float CSM_OPTION_INCR = 100;
		public const float CSM_CONTINUE_POSX = 900;
		public const float CSM_CONTINUE_POSY = 60;
		public const float CSM_BACK_POSX = 180;
		public const float CSM_BACK_POSY = 60;
		/// <summary>
		/// Default marker spot in RenderPassedScn, stepping Y down by CSM_PASSED_INCY per scenery;
		/// the per-scenery constants below replace it for sceneries 0 to 3.
		/// </summary>
		public const float CSM_PASSED_POSX = 563;
		public const float CSM_PASSED_POSY = 700;
		public const float CSM_PASSED_INCY = 100;
		
		//Position of the stages in GM Practice mode
		public const float CSM_PASSED_SCN0_POSX = 350;
		public const float CSM_PASSED_SCN0_POSY = 806;
		public const float CSM_PASSED_SCN1_POSX = 575;
		public const float CSM_PASSED_SCN1_POSY = 582;
		public const float CSM_PASSED_SCN2_POSX = 575;
		public const float CSM_PASSED_SCN2_POSY = 448;
		public const float CSM_PASSED_SCN3_POSX = 575;
		public const float CSM_PASSED_SCN3_POSY = 314;
		
		//Position of the tunels between each stage in GM Practice mode
		public const float CSM_TUNEL_POSX = 607;
		public const float CSM_TUNEL01_POSY = 501;
		public const float CSM_TUNEL02_POSY = 435;
		public const float CSM_TUNEL03_POSY = 245;
		
		/// <summary>
		/// Pointer blink step in frames: RenderDisplay hides the pointer until its counter reaches
		/// this times cteTimerDisplay and resets it at twice that.
		/// </summary>
		public const float CSM_TIMER_POINTER = 20;
		
		//Position of the player in GM Practice mode
		public const float CSM_PLAYER_SCN0_POSX = 349;
		public const float CSM_PLAYER_SCN0_POSY = 800;
		public const float CSM_PLAYER_SCN1_POSX = 574;
		public const float CSM_PLAYER_SCN1_POSY = 576;
		public const float CSM_PLAYER_SCN2_POSX = 574;
		public const float CSM_PLAYER_SCN2_POSY = 442;
		public const float CSM_PLAYER_SCN3_POSX = 574;
		public const float CSM_PLAYER_SCN3_POSY = 308;
		public const float CSM_INCREASE_MOVE_HORIZONTAL = 1.75f;//35 pixels/20 frames = 1.75 pixels
		public const float CSM_INCREASE_MOVE_VERTICAL = 1.75f;//35 pixels/20 frames = 1.75 pixels
		
		//Position of the path between each stage in GM Practice mode
		public const float CSM_PATH_0TO1_POSX = 397;
		public const float CSM_PATH_0TO1_POSY = 629;
		public const float CSM_PATH_1TO2_POSX = 623;
		public const float CSM_PATH_1TO2_POSY = 515;
		public const float CSM_PATH_2TO3_POSX = 623;
		public const float CSM_PATH_2TO3_POSY = 381;
		
		public const float CSM_BUTTON_SCALE = 1f;
		
		/// <summary>
		/// Values stored in gameMode; they choose which saveData arrays (story, arcade or both)
		/// feed the flags and the selection rules.
		/// </summary>
		public const int CSM_MODE_PRACTICE = 0;
		public const int CSM_MODE_ARCADE = 1;
		public const int CSM_MODE_STORY = 2;
		
		/// <summary>
		/// Index 0..3 of the scenery being shown; Init derives it from progress, UpdateSelected
		/// changes it on hover and Render uses it for paths and the player sprite.
		/// </summary>
		public int scenery;
		/// <summary>
		/// True puts Update into button navigation; false makes A jump straight to level select.
		/// Init always sets it in Practice and sets it to newgame in Arcade and Story.
		/// </summary>
		public bool selectedOption;
		
		
		
		private Texture2D texLayout;
		private Texture2D texPassed;
		private Texture2D texPlayer;
		private Texture2D texPath01;
		private Texture2D texPath02;
		private Texture2D texTunel01;
		private Texture2D texTunel02;
		private Texture2D texTunel03;
		private Texture2D texDisplay;
		
		/// <summary>
		/// Scratch vectors, overwritten before every Draw call, so no value carries over between
		/// draws.
		/// </summary>
		private Vector2 vScale;
		private Vector2 vTranslate;
		
		private cText TitleGameMode = new cText();
		
		/// <summary>
		/// Starts at 4 or 5 from Init, becomes 0..3 when a scenery button is hovered and 4 when the
		/// back button is hovered.
		/// </summary>
		private int option;
		
		/// <summary>
		/// Static, so every instance shares these four buttons; Init creates them once and clears
		/// their links on every call.
		/// </summary>
		private static cButton[] buttonScenery = new cButton[4];
		private cButton buttonContinue = new cButton();
		private cButton buttonBack = new cButton();
		
		private int gameMode;
		
		/// <summary>
		/// Replaced on each Init; GetProgressVector passes saveData arrays through it and returns
		/// PlanetDelta.levelMap.
		/// </summary>
		private cProgress Progress = new cProgress();
		
		/// <summary>
		/// Holds Init's newgame argument; IsSelectable and Render use it to pick between the two
		/// Story-mode rule sets.
		/// </summary>
		private bool newOrCont;
		/// <summary>
		/// playerPosX/Y are written by SetPlayerPosition and by UpdateSelected from the selected
		/// button; the ActPos pair copies them for drawing.
		/// </summary>
		private float playerPosX;
		private float playerPosY;
		private float ActPosPlayerX;
		private float ActPosPlayerY;
		
		/// <summary>
		/// Per-scenery path value kept between 0 and 1; Init sets 1 for selectable sceneries and 0
		/// otherwise, and RenderPassedPath raises it outside Practice mode.
		/// </summary>
		private float[] alphaPathsScn = new float[4];
		
		/// <summary>
		/// Pointer blink counter; RenderDisplay advances it once per call, not once per frame.
		/// </summary>
		private int cont;
		private int cteTimerDisplay;
		
		/// <summary>
		/// Makes UpdateSelected run initButtonLinks once after each Init, on its first call.
		/// </summary>
		private bool firstUpdate = true;
		
		public int GetScenery() {
			return scenery;
		}
		
		private void SetScenery(int scn) {
			scenery = scn;
		}

		/// <summary>
		/// Copies the bool save flags for the current mode into 0/1 ints. Any other mode value
		/// leaves the arrays as they were, and every path returns true.
		/// </summary>
		private bool LoadProgress(string fileName) {
			int i = 0;
			// Story mode reads only the story arrays.
			if(gameMode == cSceneryMap.CSM_MODE_STORY) {
				for(i=0; i < 9; i++) {
					if(PlanetDelta.saveData.scn0story[i]) {
						scn0[i] = 1;
					}
					else {
						scn0[i] = 0;
					}
				}
				for(i=0; i < 12; i++) {
					if(PlanetDelta.saveData.scn1story[i]) {
						scn1[i] = 1;
					}
					else {
						scn1[i] = 0;
					}
				}
				for(i=0; i < 12; i++) {
					if(PlanetDelta.saveData.scn2story[i]) {
						scn2[i] = 1;
					}
					else {
						scn2[i] = 0;
					}
				}
				for(i=0; i < 12; i++) {
					if(PlanetDelta.saveData.scn3story[i]) {
						scn3[i] = 1;
					}
					else {
						scn3[i] = 0;
					}
				}
			}
			else if(gameMode == cSceneryMap.CSM_MODE_ARCADE) {
				// Arcade mode reads only the arcade arrays, the same way.
				for(i=0; i < 9; i++) {
					if(PlanetDelta.saveData.scn0arcade[i]) {
						scn0[i] = 1;
					}
					else {
						scn0[i] = 0;
					}
				}
				for(i=0; i < 12; i++) {
					if(PlanetDelta.saveData.scn1arcade[i]) {
						scn1[i] = 1;
					}
					else {
						scn1[i] = 0;
					}
				}
				for(i=0; i < 12; i++) {
					if(PlanetDelta.saveData.scn2arcade[i]) {
						scn2[i] = 1;
					}
					else {
						scn2[i] = 0;
					}
				}
				for(i=0; i < 12; i++) {
					if(PlanetDelta.saveData.scn3arcade[i]) {
						scn3[i] = 1;
					}
					else {
						scn3[i] = 0;
					}
				}
			}
			else if(gameMode == cSceneryMap.CSM_MODE_PRACTICE) {
				// Practice counts a level as cleared if it was cleared in story or arcade, and
				// writes the flag to three places at once. E.g. saveData.scn1arcade[2] true gives
				// vPracticePath1[2] = scn1[2] = historical[11] = 1.
				for(i=0; i < 9; i++) {
					if(PlanetDelta.saveData.scn0story[i] || PlanetDelta.saveData.scn0arcade[i]) {
						vPracticePath0[i] = scn0[i] = historical[i] = 1;
					}
					else {
						vPracticePath0[i] = scn0[i] = historical[i] = 0;
					}
				}
				// i runs over historical offsets 9..20, and i-9 maps back to the level index
				// within scenery 1.
				for(i=9; i < 21; i++) {
					if(PlanetDelta.saveData.scn1story[i-9] || PlanetDelta.saveData.scn1arcade[i-9]) {
						vPracticePath1[i-9] = scn1[i-9] = historical[i] = 1;
					}
					else {
						vPracticePath1[i-9] = scn1[i-9] = historical[i] = 0;
					}
				}
				for(i=21; i < 33; i++) {
					if(PlanetDelta.saveData.scn2story[i-21] || PlanetDelta.saveData.scn2arcade[i-21]) {
						vPracticePath2[i-21] = scn2[i-21] = historical[i] = 1;
					}
					else {
						vPracticePath2[i-21] = scn2[i-21] = historical[i] = 0;
					}
				}
				for(i=33; i < 45; i++) {
					if(PlanetDelta.saveData.scn3story[i-33] || PlanetDelta.saveData.scn3arcade[i-33]) {
						vPracticePath3[i-33] = scn3[i-33] = historical[i] = 1;
					}
					else {
						vPracticePath3[i-33] = scn3[i-33] = historical[i] = 0;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Returns the field array itself, so a caller writing into it changes this object's state;
		/// any scn outside 0..3 gets a new one-element array holding -1.
		/// </summary>
		public int[] GetPracticePath(int scn) {
			switch(scn){
				case 0:
				return vPracticePath0;
				case 1:
				return vPracticePath1;
				case 2:
				return vPracticePath2;
				case 3:
				return vPracticePath3;
				default:
				int[] vRes = new int[1];
				vRes[0] = -1;
				return vRes;
			}
		}
		
		/// <summary>
		/// Chooses a cProgress call by scenery and mode, passing true as the first flag only for
		/// scenery 0, then returns PlanetDelta.levelMap. Scenery 0 in Practice and any scn outside
		/// 0..3 make no call and return levelMap as it stands.
		/// </summary>
		public int[] GetProgressVector(int scn){
			switch(scn) {
				case 0:
					if(gameMode == cSceneryMap.CSM_MODE_ARCADE) {
						Progress.ContinuousProgress(PlanetDelta.saveData.scn0arcade, true);
					}
					else if(gameMode == cSceneryMap.CSM_MODE_STORY) {
						Progress.NormalProgress(PlanetDelta.saveData.scn0story, true, false);
					}
					break;
				case 1:
					if(gameMode == cSceneryMap.CSM_MODE_ARCADE) {
						Progress.ContinuousProgress(PlanetDelta.saveData.scn1arcade, false);
					}
					else if(gameMode == cSceneryMap.CSM_MODE_STORY) {
						Progress.NormalProgress(PlanetDelta.saveData.scn1story, false, false);
					}
					else if(gameMode == cSceneryMap.CSM_MODE_PRACTICE) {
						Progress.PracticeProgress(PlanetDelta.saveData.scn1historico);
					}
					break;
				case 2:
					if(gameMode == cSceneryMap.CSM_MODE_ARCADE) {
						Progress.ContinuousProgress(PlanetDelta.saveData.scn2arcade, false);
					}
					else if(gameMode == cSceneryMap.CSM_MODE_STORY) {
						Progress.NormalProgress(PlanetDelta.saveData.scn2story, false, false);
					}
					else if(gameMode == cSceneryMap.CSM_MODE_PRACTICE) {
						Progress.PracticeProgress(PlanetDelta.saveData.scn2historico);
					}
					break;
				case 3:
					if(gameMode == cSceneryMap.CSM_MODE_ARCADE) {
						Progress.ContinuousProgress(PlanetDelta.saveData.scn3arcade, false);
					}
					else if(gameMode == cSceneryMap.CSM_MODE_STORY) {
						Progress.NormalProgress(PlanetDelta.saveData.scn3story, false, false);
					}
					else if(gameMode == cSceneryMap.CSM_MODE_PRACTICE) {
						Progress.PracticeProgress(PlanetDelta.saveData.scn3historico);
					}
					break;
			}
			
			return PlanetDelta.levelMap;
		}
		
		/// <summary>
		/// Steps run in order: reset state, prepare buttons, optionally load textures, pick
		/// selectedOption, load progress, choose scenery and player spot, link buttons, and set the
		/// pointer timer. A failed button Init returns false at once, so the later steps do not
		/// run.
		/// </summary>
		public bool Init(int gMode, string nameProfile, bool newgame, bool loadTex) {
			firstUpdate = true;
			gameMode = gMode;
			Progress = new cProgress();
			newOrCont = newgame;
			
			
			
			
			// The array is static, so testing element 0 is enough to know all four were already
			// created by an earlier Init.
			if(buttonScenery[0] == null) {
				for(int i=0; i < 4; i++) {
					buttonScenery[i] = new cButton();
					buttonScenery[i].useSelected = true;
				}
			}
			// Links are cleared every time, so links built for an earlier mode do not carry over.
			for(int j = 0; j < 4; j++) {
				buttonScenery[j].up = null;
				buttonScenery[j].down = null;
				buttonScenery[j].left = null;
				buttonScenery[j].right = null;
			}
			
			// With loadTex false the textures from an earlier Init are reused, so the first Init
			// on this object must pass true before Render.
			if(loadTex) {
				if(!buttonScenery[0].Init(CSM_PASSED_SCN0_POSX, CSM_PASSED_SCN0_POSY, "buttonScreen")) {
					return false;
				}
				if(!buttonScenery[1].Init(CSM_PASSED_SCN1_POSX, CSM_PASSED_SCN1_POSY, "buttonScreen")) {
					return false;
				}
				if(!buttonScenery[2].Init(CSM_PASSED_SCN2_POSX, CSM_PASSED_SCN2_POSY, "buttonScreen")) {
					return false;
				}
				if(!buttonScenery[3].Init(CSM_PASSED_SCN3_POSX, CSM_PASSED_SCN3_POSY, "buttonScreen")) {
					return false;
				}
				
				//If this button inits correctly, then init the second button, otherwise return false
				if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN) {
					if(!buttonContinue.Init(940f, 56f, 
						"PlayMG_EN", "PlayMG_EN_Selected", 2)) return false;
					if(!buttonBack.Init(67f, 52f, 
						"BackMG_EN", "BackMG_EN_Selected", 2)) return false;
				}
				else if(cStaticVars.staLanguage == cStaticVars.ST_LANG_ES){
					if(!buttonContinue.Init(940f, 56f, 
						"PlayMG_ES", "PlayMG_ES_Selected", 2)) return false;
					if(!buttonBack.Init(67f, 52f, 
						"BackMG_ES", "BackMG_ES_Selected", 2)) return false;
					
				}
				
				texLayout = cStaticVars.content.Load<Texture2D>("Texture/selectSceneryMap");
				texPassed = cStaticVars.content.Load<Texture2D>("Texture/DisplayPassed");
				texPlayer = cStaticVars.content.Load<Texture2D>("Texture/Personaje");
				texPath01 = cStaticVars.content.Load<Texture2D>("Texture/PassedPath04");
				texPath02 = cStaticVars.content.Load<Texture2D>("Texture/PassedPath03");
				texTunel01 = cStaticVars.content.Load<Texture2D>("Texture/Tunel_Corteza");
				texTunel02 = cStaticVars.content.Load<Texture2D>("Texture/Tunel_Manto");
				texTunel03 = cStaticVars.content.Load<Texture2D>("Texture/Tunel_Nucleo");
				texDisplay = cStaticVars.content.Load<Texture2D>("Texture/DisplayPointer");
				
				
				TitleGameMode.Init("Texture/chars");
			}
			
			
			// Practice always starts in navigation mode; Arcade and Story use it only for a new
			// game.
			switch(gameMode){
				case cSceneryMap.CSM_MODE_PRACTICE:
					selectedOption = true;
				break;
				case cSceneryMap.CSM_MODE_ARCADE:
					if(newgame) {
						selectedOption = true;
					}
					else {
						selectedOption = false;
					}
					
				break;
				case cSceneryMap.CSM_MODE_STORY:
					if(newgame) {
						selectedOption = true;
					}
					else {
						selectedOption = false;
					}
				break;
			}
			
			
			// Sets option to 4 in navigation mode and to 5 otherwise.
			if(selectedOption) {
				option = 4;
			}
			else {
				option = 5;
			}
			
			
			// Must run before the scan below, which reads the scn arrays.
			if(!LoadProgress(nameProfile)) {
				return false;
			}

			
			//Calcule the scenery to enter
			bool selected = false;
			
			// Every selectable scenery overwrites scenery and the player spot, so the highest
			// selectable one wins; its finished last levels can then move scenery one step
			// further. E.g. scenery 1 selectable, scenery 2 not, and scn1[10] == 1 outside Arcade
			// gives scenery 2 with the player drawn at scenery 1. Arcade needs all three of levels
			// 9..11, other modes any one.
			for(int i = 0; i < 4; i++) {
				if(IsSelectable(i)) {
					scenery = i;
					alphaPathsScn[i] = 1;
					selected = true;
					SetPlayerPosition(scenery);
					ActPosPlayerX = playerPosX;
					ActPosPlayerY = playerPosY;
					switch(scenery) {
						case 0:
							//If the player passes the phase 0 and hasn't files for phase 1
							if(scn0[8] == 1) {
								scenery++; 
							}
						break;
						case 1:
							//If the player passes the phase 1 and hasn't files for phase 2
							if(gMode == cSceneryMap.CSM_MODE_ARCADE) {
								if(scn1[9] == 1 && scn1[10] == 1 && scn1[11] == 1) {
									scenery++;
								}
							}
							else {
								if(scn1[9] == 1 || scn1[10] == 1 || scn1[11] == 1) {
									scenery++;
								}
							}
							break;
						case 2:
							//If the player passes the phase 2 and hasn't files for phase 3
							if(gMode == cSceneryMap.CSM_MODE_ARCADE) {
								if(scn2[9] == 1 && scn2[10] == 1 && scn2[11] == 1) {
									scenery++;
								}
							}
							else {
								if(scn2[9] == 1 || scn2[10] == 1 || scn2[11] == 1) {
									scenery++;
								}
							}
							break;
					}
				}
				else {
					alphaPathsScn[i] = 0;
				}
			}
			
			//Init the button links up to the last level
			if(gameMode == cSceneryMap.CSM_MODE_STORY) {
				// In a Story new game, button i is linked up to button i-1 when scenery i-1 was
				// found selectable just above.
				if(newgame) {
					for(int i = 1; i < 4; i++) {
						if(alphaPathsScn[i-1] == 1) {
							buttonScenery[i].up = buttonScenery[i-1];
							buttonScenery[i-1].down = buttonScenery[i];
						}
					}
				}
			}
			
			//If doesn't select any phase, then the map will be the first
			if(!selected) {
				// Fallback when no scenery is selectable: the later checks override the earlier
				// ones, leaving the player at the scenery before the last one whose level 0 is
				// cleared. E.g. scn2[0] == 1 and scn3[0] == 0 gives the player at scenery 1 and
				// scenery 2.
				scenery = 0;
				SetPlayerPosition(scenery);
				ActPosPlayerX = playerPosX;
				ActPosPlayerY = playerPosY;
				
				if(scn1[0] == 1) {
					scenery = 0;
					SetPlayerPosition(scenery);
					ActPosPlayerX = playerPosX;
					ActPosPlayerY = playerPosY;
					scenery = 1;
				}
				if(scn2[0] == 1) {
					scenery = 1;
					SetPlayerPosition(scenery);
					ActPosPlayerX = playerPosX;
					ActPosPlayerY = playerPosY;
					scenery = 2;
				}
				if(scn3[0] == 1) {
					scenery = 2;
					SetPlayerPosition(scenery);
					ActPosPlayerX = playerPosX;
					ActPosPlayerY = playerPosY;
					scenery = 3;
				}
			}
			
			//Calcule the timer for the pointer display between levels
			cteTimerDisplay = 1;
			// The two halves of the condition together cover every mode, so cteTimerDisplay ends
			// as 1 plus the number of selectable sceneries; e.g. three selectable gives 4 and a
			// threshold of 80.
			for(int i = 0; i < 4; i++) {
				if((IsSelectable(i) && gameMode != cSceneryMap.CSM_MODE_ARCADE) ||
				   (IsSelectable(i) && gameMode == cSceneryMap.CSM_MODE_ARCADE)) {
					cteTimerDisplay++;
				}
			}
			// The counter starts at the threshold, so the pointer shows on the first RenderDisplay
			// call.
			cont = (int)(CSM_TIMER_POINTER * cteTimerDisplay);
			
			return true;
		}
		
		/// <summary>
		/// The first switch answers sceneries 0..3 in Practice, in Arcade, and in Story when
		/// newOrCont is true. Story with newOrCont false goes on to the rules further down. Any scn
		/// outside 0..3 reaches the final return true in every mode, e.g. IsSelectable(4).
		/// </summary>
		private bool IsSelectable(int scn){
			//The first scenery is always selectable
			switch(gameMode){
				case CSM_MODE_PRACTICE:
					switch(scn){
						case 0:
						return true;
						break;
						case 1:
						// Scenery 1 opens when its first level or scenery 0's last level (index 8)
						// is in the history.
						return (PlanetDelta.saveData.scn1historico[0] || PlanetDelta.saveData.scn0historico[8]);
						break;
						case 2:
						// Sceneries 2 and 3 open when any of the previous scenery's last three
						// levels (9..11) or their own first level is in the history.
						return (PlanetDelta.saveData.scn1historico[9] || PlanetDelta.saveData.scn1historico[10] || PlanetDelta.saveData.scn1historico[11] ||
						PlanetDelta.saveData.scn2historico[0]);
						break;
						case 3:
						return (PlanetDelta.saveData.scn2historico[9] || PlanetDelta.saveData.scn2historico[10] || PlanetDelta.saveData.scn2historico[11] ||
						PlanetDelta.saveData.scn3historico[0]);
						break;
					}
				break;
				case CSM_MODE_ARCADE:
					switch(scn){
						case 0:
						return true;
						break;
						case 1:
						// Arcade is stricter: scenery 2 needs scenery 1's level 11 itself, not any
						// of 9..11.
						return (PlanetDelta.saveData.scn1arcade[0]);
						break;
						case 2:
						return (PlanetDelta.saveData.scn1arcade[11] || PlanetDelta.saveData.scn2arcade[0]);
						break;
						case 3:
						return (PlanetDelta.saveData.scn2arcade[11] || PlanetDelta.saveData.scn3arcade[0]);
						break;
					}
				break;
				case CSM_MODE_STORY:
					//Story Mode : CONTINUE <=> Explore the Map, VICEVERSA can travel if there are available levels
					if(newOrCont) { // If the user wants CONTINUE
						switch(scn){
							case 0:
							return true;
							break;
							case 1:
							return (PlanetDelta.saveData.scn1story[0] || PlanetDelta.saveData.scn0story[8]);
							break;
							case 2:
							return (PlanetDelta.saveData.scn1story[9] || PlanetDelta.saveData.scn1story[10] || PlanetDelta.saveData.scn1story[11] ||
							PlanetDelta.saveData.scn2story[0]);
							break;
							case 3:
							return (PlanetDelta.saveData.scn2story[9] || PlanetDelta.saveData.scn2story[10] || PlanetDelta.saveData.scn2story[11] ||
							PlanetDelta.saveData.scn3story[0]);
							break;
						}
					}
				break;
			}
			
			if(newOrCont && gameMode != CSM_MODE_ARCADE) {
				switch(scn){
					case 0:
					return true;
					break;
					case 1:
					for(int i = 9; i < 12; i++){
						if(PlanetDelta.saveData.scn1historico[i]){
							return true;
						}
					}
					return false;
					break;
					case 2:
					for(int i = 9; i < 12; i++){
						if(PlanetDelta.saveData.scn2historico[i]){
							return true;
						}
					}
					return false;
					break;
					case 3:
					for(int i = 9; i < 12; i++){
						if(PlanetDelta.saveData.scn3historico[i]){
							return true;
						}
					}
					return false;
					break;
				}
			}
			else if(gameMode == CSM_MODE_STORY) {
				// Story with newOrCont false: scenery 0 needs its level 8, and each later scenery
				// needs some of its own late levels or any level of the next scenery. Scenery 3
				// checks only its own array.
				switch(scn){
					case 0:
					return (PlanetDelta.saveData.scn0story[8]);
					break;
					case 1:
					for(int i = 6; i < 9; i++){
						if(PlanetDelta.saveData.scn1story[i]){
							return true;
						}
					}
					for(int i = 0; i < 12; i++){
						if(PlanetDelta.saveData.scn2story[i]){
							return true;
						}
					}
					return false;
					break;
					case 2:
					for(int i = 9; i < 12; i++){
						if(PlanetDelta.saveData.scn2story[i]){
							return true;
						}
					}
					for(int i = 0; i < 12; i++){
						if(PlanetDelta.saveData.scn3story[i]){
							return true;
						}
					}
					return false;
					break;
					case 3:
					for(int i = 9; i < 12; i++){
						if(PlanetDelta.saveData.scn3story[i]){
							return true;
						}
					}
					for(int i = 0; i < 12; i++){
						if(PlanetDelta.saveData.scn3story[i]){
							return true;
						}
					}
					return false;
					break;
				}
			}
			else{
				switch(scn){
					case 0:
					return (PlanetDelta.saveData.scn0arcade[8] || PlanetDelta.saveData.scn1story[0]);
					break;
					case 1:
					for(int i = 6; i < 9; i++){
						if(PlanetDelta.saveData.scn0arcade[i]){
							return true;
						}
					}
					for(int i = 0; i < 12; i++){
						if(PlanetDelta.saveData.scn1arcade[i]){
							return true;
						}
					}
					return false;
					break;
					case 2:
					for(int i = 9; i < 12; i++){
						if(PlanetDelta.saveData.scn1arcade[i]){
							return true;
						}
					}
					for(int i = 0; i < 12; i++){
						if(PlanetDelta.saveData.scn2arcade[i]){
							return true;
						}
					}
					return false;
					break;
					case 3:
					for(int i = 9; i < 12; i++){
						if(PlanetDelta.saveData.scn2arcade[i]){
							return true;
						}
					}
					for(int i = 0; i < 12; i++){
						if(PlanetDelta.saveData.scn3arcade[i]){
							return true;
						}
					}
					return false;
					break;
				}
			}
			return true;
		}
		
		//Same IsSelectable, but with Historic array
		private bool IsSelectableHistorico(int scn) {
			// Swapping gameMode to Practice and restoring it makes IsSelectable apply the
			// history-array rules in any mode; the restore has to follow the call before anything
			// else reads gameMode.
			int gMode = gameMode;
			gameMode = CSM_MODE_PRACTICE;
			bool res = IsSelectable(scn);
			gameMode = gMode;
			return res;
		}
		
		private void SetPlayerPosition(int scn){
			// A scn outside 0..3 leaves the player position unchanged.
			switch(scn){
				case 0:
					playerPosX = CSM_PLAYER_SCN0_POSX;
					playerPosY = CSM_PLAYER_SCN0_POSY;
					break;
				case 1:
					playerPosX = CSM_PLAYER_SCN1_POSX;
					playerPosY = CSM_PLAYER_SCN1_POSY;
					break;
				case 2:
					playerPosX = CSM_PLAYER_SCN2_POSX;
					playerPosY = CSM_PLAYER_SCN2_POSY;
					break;
				case 3:
					playerPosX = CSM_PLAYER_SCN3_POSX;
					playerPosY = CSM_PLAYER_SCN3_POSY;
					break;
			}
		}
		
		/// <summary>
		/// B overrides the result of this frame's update and always returns to the main menu, even after
		/// A was handled.
		/// </summary>
		public int Update(cControlPad controls, float scale){
			int res;
			// The handler runs first, so its sounds and hover changes to option and scenery still
			// happen on a frame where B then returns to the main menu.
			if(selectedOption) {
				res = UpdateSelected(controls, scale);
			}
			else {
				res = UpdateNoSelected(controls, scale);
			}

			if(controls.B_firstPressed()) {
				cMusicManager.playSound("backWindows");
				return cMenu.STATE_MAIN_MENU;
			}
			return res;
		}
		
		/// <summary>
		/// Screen codes: STATE_SELECT_LEVEL moves on and STATE_SELECT_SCENERY stays on this map.
		/// </summary>
		private int UpdateNoSelected(cControlPad controls, float scale){
			if(controls.A_firstPressed()) {
				return cMenu.STATE_SELECT_LEVEL;
			}
			return cMenu.STATE_SELECT_SCENERY;
		}
		
		private void initButtonLinks(bool newGame){
			//Init buttonScenery
			if(gameMode == CSM_MODE_PRACTICE || (gameMode == CSM_MODE_STORY && newGame == true)){
				for(int i = 0; i < buttonScenery.Length - 1; i++){
					buttonScenery[i].down = null;
					buttonScenery[i+1].up = null;
					
					buttonScenery[i].Selected = false;
				}
				
				buttonScenery[3].Selected = false;
				
				if(gameMode == CSM_MODE_STORY){
					for(int i = 1; i < buttonScenery.Length; i++){
						if(IsSelectable(i)){
							buttonScenery[i].up = buttonScenery[i-1];
							buttonScenery[i-1].down = buttonScenery[i];	
						}
					}
				}else{
					for(int i = 2; i < buttonScenery.Length; i++){
						if(IsSelectable(i)){
							buttonScenery[i].up = buttonScenery[i-1];
							buttonScenery[i-1].down = buttonScenery[i];
						}
					}
				}
			}
			
			//If we want the continue and there is a previous profile
			for(int i = buttonScenery.Length - 1; i >= 0; i--) {
				if(IsSelectable(i)) {
					buttonScenery[i].Selected = true;
					break;
				}
			}
			
			// Practice never leaves button 0 selected; the flag moves to button 1.
			if(gameMode == CSM_MODE_PRACTICE && buttonScenery[0].Selected == true){
				buttonScenery[0].Selected = false;
				buttonScenery[1].Selected = true;
			}
		}
		
		private int UpdateSelected(cControlPad controls, float scale){
			if(firstUpdate == true){
				firstUpdate = false;
				initButtonLinks(newOrCont);
			}
			
			int res;
			bool stopUpdate = false;
			// cButton.Update can set stopUpdate, and once it does, the remaining buttons are not
			// updated this frame. Hover sets both option and scenery, and acceptance plays a sound
			// and returns STATE_SELECT_LEVEL at once, so the back button is not checked on that
			// frame.
			for(int i = 0; i < 4; i++) {
				if(!stopUpdate) {
					if(gameMode == CSM_MODE_PRACTICE){
						if(IsSelectable(i) && i!=0){
							res = buttonScenery[i].Update(controls, ref stopUpdate);
							if(res == cButton.STATE_BUTTON_OVER) {
								option = i;
								scenery = i;
							}
							else if(res == cButton.STATE_BUTTON_SELECTED) {
								cMusicManager.playSound("acceptWindows");
								return cMenu.STATE_SELECT_LEVEL;
							}
						}
					}else{
						if(IsSelectable(i))	{
							res = buttonScenery[i].Update(controls, ref stopUpdate);
							if(res == cButton.STATE_BUTTON_OVER) {
								option = i;
								scenery = i;
							}
							else if(res == cButton.STATE_BUTTON_SELECTED) {
								cMusicManager.playSound("acceptWindows");
								return cMenu.STATE_SELECT_LEVEL;
							}
						}
					}
				}
			}
			// The loop does not stop at the first hit, so the player takes the position of the
			// highest-index Selected button.
			for(int i = 0; i < buttonScenery.Length; i++) {
				if(buttonScenery[i].Selected) {
					if(i == 0){
						i=0;
					}
					playerPosX = buttonScenery[i].posX;
					playerPosY = buttonScenery[i].posY;
				}
			}
			
			
			
			// Back is checked only when no scenery button was accepted this frame.
			res = buttonBack.Update(controls);
			if(res == cButton.STATE_BUTTON_OVER) {
				option = 4;
			}
			else if(res == cButton.STATE_BUTTON_SELECTED) {
				cMusicManager.playSound("backWindows");
				return cMenu.STATE_MAIN_MENU;
			}
			
			return cMenu.STATE_SELECT_SCENERY;
		}
		
		 /// <summary>
		 /// The default spot steps down by 100 per scenery (scn 4 would give Y 300), but sceneries
		 /// 0..3 use their own constants. Y is flipped: at a 1280x1024 back buffer, scenery 1 gives
		 /// (575, 1024-582-128 = 314).
		 /// </summary>
		 private void RenderPassedScn(int scn){
			float positionX = CSM_PASSED_POSX;
			float positionY = CSM_PASSED_POSY - scn*CSM_PASSED_INCY;
			
			switch(scn) {
				case 0:
					positionX = CSM_PASSED_SCN0_POSX;
					positionY = CSM_PASSED_SCN0_POSY;
					break;
				case 1:
					positionX = CSM_PASSED_SCN1_POSX;
					positionY = CSM_PASSED_SCN1_POSY;
					break;
				case 2:
					positionX = CSM_PASSED_SCN2_POSX;
					positionY = CSM_PASSED_SCN2_POSY;
					break;
				case 3:
					positionX = CSM_PASSED_SCN3_POSX;
					positionY = CSM_PASSED_SCN3_POSY;
					break;
			}
			
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT;
			//Calcula la posicion del boton
			vTranslate.X = positionX * 
			(cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH);
			vTranslate.Y = ((CSM_SCREEN_HEIGHT - positionY - 128) * 
			(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT));
			
			cStaticVars.spriteBatch.Draw(texPassed, vTranslate, null, Color.White, 0.0f,
				Vector2.Zero, vScale, SpriteEffects.None, 0.0f);	
		}
		
		/// <summary>
		/// Snaps the player to the scenery's fixed point on every call, overwriting whatever
		/// UpdateSelected put in playerPosX/Y. E.g. scenery 2 at 1280x1024 draws at (574,
		/// 1024-442-128 = 454).
		/// </summary>
		private void RenderPlayerScnProgress(int scn){
			SetPlayerPosition(scn);
			ActPosPlayerX = playerPosX;
			ActPosPlayerY = playerPosY;
			
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT;
			//Calcula la posicion del boton
			vTranslate.X = ActPosPlayerX * 
			(cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH);
			vTranslate.Y = ((CSM_SCREEN_HEIGHT - ActPosPlayerY - 128) * 
			(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT));
			
			cStaticVars.spriteBatch.Draw(texPlayer, vTranslate, null, Color.White, 0.0f,
					Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
		}
		
		/// <summary>
		/// Scenery 0 draws nothing. Y comes from the literals scaled directly, without the flip
		/// used elsewhere, so scenery 2 at 1280x1024 lands at (607, 461).
		/// </summary>
		private void RenderTunel(int scn){
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT;
			
			vTranslate.X = CSM_TUNEL_POSX * 
				(cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH);
			
			switch(scn) {
				case 1:
					vTranslate.Y = 395f * 
					(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT);
					cStaticVars.spriteBatch.Draw(texTunel01, vTranslate, null, Color.White, 0.0f,
						Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
					break;
				case 2:
					vTranslate.Y = 461f * 
					(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT);
					cStaticVars.spriteBatch.Draw(texTunel02, vTranslate, null, Color.White, 0.0f,
						Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
					break;
				case 3:
					vTranslate.Y = 523f * 
					(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT);
					cStaticVars.spriteBatch.Draw(texTunel03, vTranslate, null, Color.White, 0.0f,
						Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
					break;
			}
		}
		
		private void RenderPassedPath(int scn){
			// Outside Practice, the value rises by 0.01 per call for scenery 1 and 0.02 for
			// others, then is clamped; from 0 it reaches 1 after 100 or 50 calls.
			if(gameMode != cSceneryMap.CSM_MODE_PRACTICE && alphaPathsScn[scn] < 1) {
				if(scn == 1) {
					alphaPathsScn[scn] += 0.01f;
				}
				else {
					alphaPathsScn[scn] += 0.02f;
				}
				//To don't extend the alpha level
				if(alphaPathsScn[scn] > 1) {
					alphaPathsScn[scn] = 1;
				}
			}
			
			//aScale X e Y dependen de si el juego corre en pc o en movil
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT;
			float positionX = 0;
			float positionY = 0;
			
			// Scenery 0 draws nothing. Scenery 1 uses texPath02 with a 256 offset in the flip;
			// sceneries 2 and 3 use texPath01 with 128.
			switch(scn){
				case 1:
					positionX = CSM_PATH_0TO1_POSX;
					positionY = CSM_PATH_0TO1_POSY;
					//Calcula la posicio?n del boton
					vTranslate.X = positionX * 
						(cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH);
					vTranslate.Y = ((CSM_SCREEN_HEIGHT - positionY - 256) * 
						(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT));
					//A?ade la textura a la lista de los que se deben dibujar
					cStaticVars.spriteBatch.Draw(texPath02, vTranslate, null, Color.White, 0.0f,
						Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
					break;
				case 2:
					positionX = CSM_PATH_1TO2_POSX;
					positionY = CSM_PATH_1TO2_POSY;
					//Calcula la posicio?n del boton
					vTranslate.X = positionX * 
						(cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH);
					vTranslate.Y = ((CSM_SCREEN_HEIGHT - positionY - 128) * 
						(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT));
					//A?ade la textura a la lista de los que se deben dibujar
					cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0.0f,
						Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
					break;
				case 3:
					positionX = CSM_PATH_2TO3_POSX;
					positionY = CSM_PATH_2TO3_POSY;
					//Calcula la posicio?n del boton
					vTranslate.X = positionX * 
						(cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH);
					vTranslate.Y = ((CSM_SCREEN_HEIGHT - positionY - 128) * 
						(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT));
					//A?ade la textura a la lista de los que se deben dibujar
					cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0.0f,
						Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
					break;
			}
		}
		
		private void RenderDisplay(int scn){
			// The counter is shared by every call in a frame. With cteTimerDisplay 3 and one call
			// per frame, calls 1..59 draw nothing, 60..120 draw the pointer, and the reset needs
			// cont to equal exactly 120.
			cont++;
			if(cont < ((int)CSM_TIMER_POINTER*cteTimerDisplay)){
				return;
			}
			
			float positionX = 0;
			float positionY = 0;
			
			switch(scn) {
				case 0:
					positionX = CSM_PASSED_SCN0_POSX;
					positionY = CSM_PASSED_SCN0_POSY;
					break;
				case 1:
					positionX = CSM_PASSED_SCN1_POSX;
					positionY = CSM_PASSED_SCN1_POSY;
					break;
				case 2:
					positionX = CSM_PASSED_SCN2_POSX;
					positionY = CSM_PASSED_SCN2_POSY;
					break;
				case 3:
					positionX = CSM_PASSED_SCN3_POSX;
					positionY = CSM_PASSED_SCN3_POSY;
					break;
			}
			
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT;
			//Calcula la posicio?n del boton
			vTranslate.X = positionX * 
				(cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_WIDTH);
			vTranslate.Y = ((CSM_SCREEN_HEIGHT - positionY - 128) * 
				(cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT));
			
			cStaticVars.spriteBatch.Draw(texDisplay, vTranslate, null, Color.White, 0.0f,
				Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
			
			if(cont == (int)(CSM_TIMER_POINTER*2)*cteTimerDisplay) {
				cont = 0;
			}
		}
		
		private void RenderPracticePath(){
			// For each i, the tunnel to the next scenery is drawn when that scenery is selectable.
			// RenderTunel(3) is issued inside the loop whenever scenery 3 is selectable. Scenery 0
			// gets its path and marker, but no pointer.
			for(int i=0; i < 4; i++) {
				if(IsSelectable(i+1) && i != 3) {
					RenderTunel(i);
				}
				if(IsSelectable(3)) { 
					RenderTunel(3);
				}
				if(IsSelectable(i)) {
					RenderPassedPath(i);
					RenderPassedScn(i);
					if(i != 0) {
						RenderDisplay(i);
					}
				}
			}
		}
		
		public void Render() {
			int scn = 0;
			
			//aScale X e Y dependen de si el juego corre en pc o en movil
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSM_SCREEN_HEIGHT;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSM_SCREEN_HEIGHT;
			
			//A?ade la textura a la lista de los que se deben dibujar
			cStaticVars.spriteBatch.Draw(texLayout, Vector2.Zero, null, Color.White, 0.0f,
				Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
			
			//Dibuja mis botones de niveles del mundo
			for(int i = 0; i < 4; i++){
				buttonScenery[i].Render();
			}
			
			// The pointer is requested both inside RenderPracticePath and in the loop below, and
			// each request advances the shared blink counter.
			if(gameMode == CSM_MODE_PRACTICE){
				RenderPracticePath();
				
				for(int i=0; i < 3; i++) {
					if(i != 0 && IsSelectable(i)) {
						RenderDisplay(i);
					}
				}
			}
			else if(gameMode == CSM_MODE_ARCADE){
				// scn ends as one less than the highest selectable scenery; scenery 0 is always
				// selectable in Arcade, so the pointer lands on at least scenery 0. E.g. sceneries
				// 0..2 selectable gives scn 1 and a pointer on 2.
				for(int i=0; i < 4; i++) {
					if(IsSelectable(i)) {
						scn = i - 1;
						RenderTunel(i);
						if(IsSelectable(3)) {
							RenderTunel(3);
						}
						RenderPassedScn(i);
					}
				}
				
				RenderDisplay(scn + 1);
				
			}
			else {
				for(int i=0; i<4; i++) {
					// Tunnels and markers follow the history rules, so they reflect progress from
					// both story and arcade.
					if(IsSelectableHistorico(i)) {
						RenderTunel(i);
						RenderPassedScn(i);
					}
				}
				if(newOrCont) {
					// In Story, Init sets selectedOption equal to newgame, so unless it has been
					// changed since, this loop does not break and draws a pointer on every
					// selectable scenery.
					for(int i = 3; i >= 0; i--) {
						if(IsSelectable(i)) {
							RenderDisplay(i);
							if(!selectedOption) {
								break;
							}
						}
					}
				}
				// Marker 0 is always drawn, and paths are drawn for every scenery up to the
				// current one.
				RenderPassedScn(0);
				for(int i = 0; i < 4; i++) {
					if(scenery >= i) {
						RenderPassedPath(i);
					}
				}
				
				if(!newOrCont || gameMode == CSM_MODE_ARCADE) {
					RenderPlayerScnProgress(scenery);
				}
			}
			
			//Renderiza los botones del mundo
			buttonContinue.Render();
			buttonBack.Render();
			// The player is drawn in every mode but Practice, where it appears only once scenery
			// 0's last level is in the history.
			if(gameMode != cSceneryMap.CSM_MODE_PRACTICE || PlanetDelta.saveData.scn0historico[8]) {
				RenderPlayerScnProgress(scenery);
			}
		}
		
		/// <summary>
		/// Called on return from gameplay, after Init has picked the scenery. Its path alpha is
		/// reset so it fades in again. The player starts on the scene before it.
		/// </summary>
		public void ActFromGamePlay() {
			// Clearing the path value lets RenderPassedPath fade it in again; scenery 0 uses
			// itself as its previous scenery.
			alphaPathsScn[scenery] = 0;
			
			int prevScenery;
			if(scenery > 0) {
				prevScenery = scenery - 1;
			}
			else {
				prevScenery = 0;
			}

			// The drawn copy gets the previous scenery's spot while playerPosX/Y get the current
			// one; e.g. scenery 2 leaves ActPos at (574,576) and playerPos at (574,442).
			SetPlayerPosition(prevScenery);
			ActPosPlayerX = playerPosX;
			ActPosPlayerY = playerPosY;

			SetPlayerPosition(scenery);
			
			// The back button is re-initialised at the same spot with the MenuMG textures in place
			// of the language-specific ones from Init.
			buttonBack.Init(67f, 52f, "MenuMG", "MenuMG_Selected", 2);
		}
		
		//Vectors vPracticePath used to represent which levels the player has cleaned
		//in a particular scenery in Practice Mode
		public int[] vPracticePath0 = new int[9];
		/// <summary>
		/// Filled only by Practice-mode LoadProgress; in other modes they keep what the last
		/// Practice Init wrote, or zeros.
		/// </summary>
		public int[] vPracticePath1 = new int[12];
		public int[] vPracticePath2 = new int[12];
		public int[] vPracticePath3 = new int[12];
	}

}
