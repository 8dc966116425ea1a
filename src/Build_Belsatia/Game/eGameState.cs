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

        FadeType_MAX,
    }
}
