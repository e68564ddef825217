namespace PlanetDelta
{
    /// <summary>
    /// Scene and tutorial numbers of the help windows.
    /// </summary>
    enum CDefinitions
    {
        /// <summary>
        /// The meteor scene, whose nine levels have tutorial windows.
        /// </summary>
        SCENE_HUD = 0,

        LEVEL_TUTORIAL_01 = 0,
        LEVEL_TUTORIAL_02,
        LEVEL_TUTORIAL_03,
        LEVEL_TUTORIAL_04,
        LEVEL_TUTORIAL_05,
        LEVEL_TUTORIAL_06,
        LEVEL_TUTORIAL_07,
        LEVEL_TUTORIAL_08,
        LEVEL_TUTORIAL_09,
        LEVEL_TUTORIAL_TOTAL
    }

    /// <summary>
    /// Index into the five steps of a volume bar.
    /// </summary>
    enum EVolume
    {
        Volume00 = 0,
        Volume01,
        Volume02,
        Volume03,
        Volume04
    }

    /// <summary>
    /// State of a level on the level map, as cProgress writes it into PlanetDelta.levelMap.
    /// </summary>
    enum EProgress
    {
        PR_NONE = 0,    // locked
        PR_PLAYED = 1,  // passed
        PR_DISPLAY = 2  // open
    }

    enum EScenery
    {
        SC_METEORITO = 0,
        SC_PLANETARIO_1,
        SC_PLANETARIO_2,
        SC_PLANETARIO_3
    }

    /// <summary>
    /// Index into the level map's layouts: the scenery selector, then sceneries 1 to 3.
    /// </summary>
    enum SceneryMode
    {
        SELECT_LEVEL = 0,
        SP_LEVEL01,
        SP_LEVEL02,
        SP_LEVEL03
    }

    /// <summary>
    /// What cButton.Update returns.
    /// </summary>
    enum ERes
    {
        RES_SELECT = cButton.STATE_BUTTON_OVER,
        RES_ACTION = cButton.STATE_BUTTON_SELECTED
    }

    /// <summary>
    /// What cLevelMap.Update returns, which becomes cMenu.stateMenu.
    /// </summary>
    enum ETypeLevel
    {
        TP_BACK = cMenu.STATE_SELECT_SCENERY,
        TP_SELECT = cMenu.STATE_SELECT_LEVEL,
        TP_OP0 = 20,
        TP_OP1 = 21
    }

    /// <summary>
    /// Game modes, as cMainMenu.gameMode numbers them.
    /// </summary>
    enum ECampaign
    {
        CAMP_HISTORIC_MODE = cMainMenu.CMM_MODE_PRACTICE,
        CAMP_ARCADE_MODE = cMainMenu.CMM_MODE_CONTINUOUS,
        CAMP_PLAY_MODE = cMainMenu.CMM_MODE_NORMAL
    }

    enum EButtonLvl
    {
        /// <summary>
        /// Back on the layer maps: the option after the level indexes 0 to 11.
        /// </summary>
        CANCEL_BRANCH = 12
    }
}
