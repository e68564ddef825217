/*
 * Holds the profile menu's layout constants and state codes, the shared current profile name, and
 * a text drawer for showing that name. init sets up the text drawer with the chars texture at 0.7
 * scale, and render draws the static profileName with it, so init must come first. The name is a
 * static field written from outside, for example by cSaveGameManager when a gamer signs in or
 * storage falls back to guest. getProfileName reports the name with a fallback, and SetState only
 * records a state code for the caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlanetDelta
{
     class cProfile
    {


        /// <summary>
        /// Reference resolution that the position constants below are given in.
        /// </summary>
        public const float CP_SCREEN_WIDTH = 1280.0f;
        public const float CP_SCREEN_HEIGHT = 1024.0f;
        
        // Options Main Menu
        public const int CP_NUM_OPTIONS = 4;
        // Options New Menu
        public const int CP_NUM_OPTIONSNEW = 3;
        // Option Delete Menu
        public const int CP_NUM_OPTIONSDELETE = 5;
        // Options Select Menu with Arrows
        public const int CP_NUM_OPTIONSSELECT = 5;
        // Options Select Menu with Mouse
        public const int CP_NUM_OPTIONSSELECT_MOUSE = 4;

        // States
        public const int STATE_MAIN_MENU = 0;
        /// <summary>
        /// State codes for the profile screens, numbered alongside STATE_MAIN_MENU.
        /// </summary>
        public const int CP_STATE_PROFILE = 3;
        public const int CP_STATE_NEW_PROFILE = 4;
        public const int CP_STATE_SELECT_PROFILE = 5;
        public const int CP_STATE_DELETE_PROFILE = 6;

        public const int SPACE_PROFILE_OPTIONS = 100;

        // Title
        public const int TITLE_POSX = 410;
        /// <summary>
        /// Title position as integers, unlike the float positions below.
        /// </summary>
        public const int TITLE_POSY = 670;

        //State Profile
        public const float CP_WINDOWPROFILE_POSX = 61;
        public const float CP_WINDOWPROFILE_POSY = 405;

        public const float CP_NEWPROFILE_POSX = 82;
        public const float CP_NEWPROFILE_POSY = 675;
        public const float CP_LOADPROFILE_POSX = 82;
        public const float CP_LOADPROFILE_POSY = 644;
        public const float CP_DELETEPROFILE_POSX = 82;
        public const float CP_DELETEPROFILE_POSY = 613;
        public const float CP_CLOSEPROFILE01_POSX = 347;
        public const float CP_CLOSEPROFILE01_POSY = 682;
        public const float CP_PROFILE_POSX = 83;
        public const float CP_PROFILE_POSY = 638;

        //State New Profile
        public const float CP_ACTIVE_TITLE_NEW_POSX = 82;
        public const float CP_ACTIVE_TITLE_NEW_POSY = 675;
        public const float CP_BACK_NEW_POSX = 82;
        public const float CP_BACK_NEW_POSY = 605;
        public const float CP_ACCEPT_NEW_POSX = 214;
        public const float CP_ACCEPT_NEW_POSY = 605;

        //State Load Profile
        public const float CP_DES_TITLE_LOAD_POSX = 82;
        public const float CP_DES_TITLE_LOAD_POSY = 541;
        public const float CP_DES_TITLE_DELETE_POSX = 82;
        public const float CP_DES_TITLE_DELETE_POSY = 510;
        /// <summary>
        /// Name length limit, held as a float like the positions around it.
        /// </summary>
        public const float CP_MAX_CARACTER_NAME = 8;
        public const float CP_SCREEN_LOAD_POSX = 83;
        public const float CP_SCREEN_LOAD_POSY = 605;
        public const float CP_DES_TITLE_NEW01_POSX = 82;
        public const float CP_DES_TITLE_NEW01_POSY = 675;
        public const float CP_BACK_LOAD_POSX = 82;
        public const float CP_BACK_LOAD_POSY = 570;
        public const float CP_ACCEPT_LOAD_POSX = 214;
        public const float CP_ACCEPT_LOAD_POSY = 570;
        public const float CP_ACTIVE_TITLE_LOAD01_POSX = 82;
        public const float CP_ACTIVE_TITLE_LOAD01_POSY = 644;
        public const float CP_DES_TITLE_DELETE01_POSX = 82;
        public const float CP_DES_TITLE_DELETE01_POSY = 514;

        /// <summary>
        /// The left and right arrows sit on the same row as the loaded-profile display, at Y 605.
        /// </summary>
        public const float LEFT_ARROW_POSX = 84;
        public const float LEFT_ARROW_POSY = 605;

        public const float RIGHT_ARROW_POSX = 306;
        public const float RIGHT_ARROW_POSY = 605;

        // State Delete Profile
        public const float CP_DES_TITLE_NEW02_POSX = 82;
        public const float CP_DES_TITLE_NEW02_POSY = 675;
        public const float CP_DES_TITLE_LOAD02_POSX = 82;
        public const float CP_DES_TITLE_LOAD02_POSY = 644;
        public const float CP_ACTIVE_TITLE_DELETE02_POSX = 82;
        public const float CP_ACTIVE_TITLE_DELETE02_POSY = 613;
        public const float CP_SCREEN_DELETE01_POSX = 83;
        public const float CP_SCREEN_DELETE01_POSY = 575;

        public const float CP_BACK_DELETE_POSX = 82;
        public const float CP_BACK_DELETE_POSY = 540;
        public const float CP_ACCEPT_DELETE_POSX = 214;
        public const float CP_ACCEPT_DELETE_POSY = 540;

        public const float CP_SCREEN_DELETE02_POSX = 83;
        public const float CP_SCREEN_DELETE02_POSY = 474;

        /// <summary>
        /// Same coordinates as CP_SCREEN_DELETE02.
        /// </summary>
        public const float CP_SCREEN_DELETE03_POSX = 83;
        public const float CP_SCREEN_DELETE03_POSY = 474;
        public const float CP_YES_DELETE_POSX = 82;
        public const float CP_YES_DELETE_POSY = 440;
        public const float CP_NO_DELETE_POSX = 284;
        public const float CP_NO_DELETE_POSY = 440;

        /// <summary>
        /// The delete-screen arrows sit on the delete display's row, at Y 575.
        /// </summary>
        public const float LEFT_ARROW_DELETE_POSX = 84;
        public const float LEFT_ARROW_DELETE_POSY = 575;

        public const float RIGHT_ARROW_DELETE_POSX = 306;
        public const float RIGHT_ARROW_DELETE_POSY = 575;

        // Timer Message
        public const float CP_TIMER_MESSAGE = 90;

        // state of current profile menu
        public int state;
        /// <summary>
        /// Set true by SetRetMainMenu; nothing in this class resets it to false.
        /// </summary>
        public bool retMainMenu;

        /// <summary>
        /// Static, so every cProfile instance and cSaveGameManager share one name; it holds null
        /// until something assigns it.
        /// </summary>
        public static string profileName;

        public cText titleMenu = new cText();

        /// <summary>
        /// Stores the given code in state as is, without checking it against the codes above.
        /// </summary>
        public void SetState(int i)
        {
            state = i;
            
        }

        public void init()
        {
            //Fonts
            titleMenu.Init("Texture/chars");
            // Same chars texture and 0.7 scale as the game-over score text.
            titleMenu.SetScale(0.7f);
        }
//Getters
        public string getProfileName()
        {
            // Null or empty names read as "Guest"; any other value is returned unchanged.
            return profileName == "" || profileName == null ? "Guest" : profileName;
        }

        private void SetRetMainMenu()
        {
            retMainMenu = true;
        }
        
        // Render background
        public void render()
        {
            // Draws the raw static name at 111,621, so a null or empty name is handed to
            // cText.Draw rather than replaced by "Guest" as getProfileName would.
            titleMenu.Draw(profileName, 111, 621);
        }
        
    }

}
