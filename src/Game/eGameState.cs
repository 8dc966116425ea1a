/*
 * Defines the game's states, fade kinds and timer slots. Each enum ends with a MAX member that
 * equals its count of real members, because numbering starts at 0.
 */
namespace Belsatia
{
    //! ゲームの状態
    public enum eGameState
    {
        GameState_Init,
        GameState_StandBy,
        GameState_StandByWait,
        GameState_GameOver,
        GameState_Clear,
        GameState_TimeUp,
        GameState_OnGame,
        GameState_OnGameWait,
        GameState_GameOverEnd,
        GameState_ClearEnd,
        GameState_TimeUpEnd,
        GameState_PauseMenuDisp,

        GameState_MAX,
    }

    //! フェードの種類
    public enum eFadeType
    {
        FadeType_Black,
        FadeType_White,
        FadeType_In,
        FadeType_Out,
        FadeType_Wipe,
        FadeType_FastReturn,

        FadeType_MAX,
    }

    //! ゲームで使うタイマー番号
    public enum eGameTimer
    {
        /// <summary>
        /// Timer_Interval is the only timer slot, so Timer_MAX is 1.
        /// </summary>
        Timer_Interval,

        Timer_MAX,
    }
}
