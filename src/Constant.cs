/// <summary>
/// Shared global settings: names of dialogs and the camera object found with GameObject.Find, touch
/// message names, card layout steps, tag strings, PlayerPrefs keys and store links. They are static
/// fields, not const, so code can reassign them at runtime.
/// </summary>
[System.Serializable]
public static class Constant
{
    /*
     *  Dialog name
     */
    public static string QUIT_DIALOG_NAME = "QuitDialog";
    public static string WINNER_DIALOG_NAME = "WinnerDialog";
    public static string RATE_DIALOG_NAME = "RateDialog";

    /*
     *  Object name
     */
    public static string CAMERA_NAME = "Camera";

    public static string CARD_RESOURCE_NAME = "CardUvCfg";

    /*
     *  NGUI Event name
     */
    public static string TOUCH_DOWN_TRIGGER = "OnTouchDown";
    public static string TOUCH_UP_TRIGGER = "OnTouchUp";
    public static string TOUCH_STAY_TRIGGER = "OnTouchStay";
    public static string TOUCH_EXIT_TRIGGER = "OnTouchExit";

    /*
     * Card Layer setting
     */
    public static float CARD_LAYER_STEP_Z = 0.01f;
    /// <summary>
    /// Base z for dragged cards; card i of a run sits at HIT_Z − STEP_Z × (i + 1).
    /// </summary>
    public static float CARD_LAYER_HIT_Z = -1f;
    public static float CARD_LAYER_STEP_X = 0.3f;
    /// <summary>
    /// Vertical gap per card, both in a column and in a dragged run; card 3 sits 1.35 below its
    /// anchor.
    /// </summary>
    public static float CARD_LAYER_STEP_Y_OPEN = 0.45f;
    public static float CARD_OBJECT_WIDTH = 1.2f;

    /// <summary>
    /// Set on every spawned card and checked by the column holder triggers.
    /// </summary>
    public static string TAG_CARD = "CARD";
    public static string TAG_TARGET = "TARGET";
    public static string TAG_COLUMN = "COLUMN";
    public static string TAG_BASE = "BASE";


    public static int CARD_BACK_FACE_IDX = 54;

    /// <summary>
    /// Keys under which BoardData stores the XML board and the timer.
    /// </summary>
    public static string PREFS_DATA_KEY = "DATA";
    public static string PREFS_TIMER_KEY = "TIMER";

    public static string MARKET_LINK_HTTP = "https://play.google.com/store/apps/details?id=com.zenmefen.freecell";
    public static string MARKET_LINK_PLAY = "market://details?id=com.zenmefen.freecell";
}
