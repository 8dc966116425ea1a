/*
 * Holds the constants shared across the game: sound identifiers, message-box button labels and
 * their index values, and screen, camera, map and stage sizes. It also holds a few static helpers.
 * Each NextScene method hands the game manager's loading scene a fade type, a flag, the two fade
 * times and a newly built array of scenes, so every call creates fresh scene objects. CalcDegree
 * folds an angle toward the -180..180 range. The two graphics-device helpers switch between the
 * state used for 3D models and the alpha-blended state used for 2D.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// Static readonly fields are initialized in textual order, so each derived value must stay
    /// below the field it reads; placed above it, it would read 0. The derived values are:
    /// SCREEN_HALF_WIDTH 640, SCREEN_HALF_HEIGHT 360, MAP_HARF_SIZE 4, MAP_QUART_SIZE 2,
    /// MAP_ONE_EIGHTH_SIZE 1, MAP_ONE_SIXTEENTH_SIZE 0.5, MODEL_HIT_SIZE_NORMAL 8/3*2 ≈ 5.33 and
    /// MODEL_HIT_SIZE_SMALL 8/5*3 = 4.8. STAGE_SHEET_NAME has nine entries, the same as
    /// MAX_STAGE_NUM, and its explicit [9] size makes any other count a compile error.
    /// </summary>
    public static class Common
    {
        #region フィールド

        // BGM識別子
        public static readonly string BGM_TITLE = "title";
        public static readonly string BGM_RESULT = "result";
        public static readonly string BGM_GAME_STAGE_01 = "stage_01";
        public static readonly string BGM_GAME_STAGE_02 = "stage_02";
        public static readonly string BGM_GAME_STAGE_03 = "stage_03";
        public static readonly string BGM_GAMEOVER = "gameover";

        // SE識別子
        public static readonly string SE_DECIDE = "decide";
        public static readonly string SE_CANCEL = "cancel";
        /// <summary>
        /// The value is "cursol", not "select"; callers such as SceneDialogBackBase play it through
        /// this constant.
        /// </summary>
        public static readonly string SE_SELECT = "cursol";

        public static readonly string SE_START = "start";
        public static readonly string SE_GOAL = "goal";
        public static readonly string SE_RESULT_SCORE = "result_score";
        public static readonly string SE_RESULT_RANK = "result_rank";
        public static readonly string SE_PUT_DIRECT = "put_direct";
        public static readonly string SE_MOVE_LIGHT = "move_light";
        public static readonly string SE_GAME_CURSOL = "game_cursol";
        public static readonly string SE_FATI_WALK = "fati_walk";
        public static readonly string SE_ENEMY_ATTACK = "enemy_attack";
        public static readonly string SE_ENEMY_HIT = "enemy_hit";
        public static readonly string SE_GET_GOLD_LEAF = "get_gold_leaf";

        // リザルトのランク（RESULT_RANK_RECT_TBLの添え字）
        public enum eRankId
        {
            /// <summary>
            /// Members take 0..3 in declared order, so Rank_S is 3 and comes after Rank_C. A table
            /// indexed by this enum must list its entries as A, B, C, S.
            /// </summary>
            Rank_A,
            Rank_B,
            Rank_C,
            Rank_S,
        }

        // OKボタンのみメッセージボックス
        public static string[] MSG_OK = new string[]{
                "OK",
            };

        // はいいいえボタンメッセージボックス
        public static string[] MSG_YESNO = new string[]{
                "はい",
                "いいえ"
            };

        // OKキャンセルボタンメッセージボックス
        public static string[] MSG_OKCANCEL = new string[]{
                "OK",
                "キャンセル"
            };
        /// <summary>
        /// 0 is the index of "OK" in both MSG_OK and MSG_OKCANCEL, so a selected button index can
        /// be compared with it for either array.
        /// </summary>
        public static readonly short MSG_SELECT_OK = 0;

        /// <summary>
        /// YES and NO index into MSG_YESNO: 0 is "はい" and 1 is "いいえ".
        /// </summary>
        public static readonly short MSG_SELECT_YES = 0;

        public static readonly short MSG_SELECT_NO = 1;

        /// <summary>
        /// 1 is the index of "キャンセル" in MSG_OKCANCEL. It shares the value 1 with MSG_SELECT_NO, so
        /// the two can only be told apart by which label array was shown.
        /// </summary>
        public static readonly short MSG_SELECT_CANCEL = 1;

        // スクリーン横幅
        public static readonly short SCREEN_WIDTH = 1280;

        // スクリーン高さ
        public static readonly short SCREEN_HEIGHT = 720;

        // スクリーン横幅半分
        public static readonly short SCREEN_HALF_WIDTH = (short)(SCREEN_WIDTH / 2);

        // スクリーン高さ半分
        public static readonly short SCREEN_HALF_HEIGHT = (short)(SCREEN_HEIGHT / 2);

        // トランジションON時間
        public static readonly float TRANS_ON_TIME = 1.0f;

        // トランジションOFF時間
        public static readonly float TRANS_OFF_TIME = 1.0f;

        // プレイヤーMAX数
        public static readonly short PLAYER_MAX = 1;

        // ゲームで進むステージ数
        public static readonly short MAX_STAGE_NUM = 9;

        // ゲームクリア時の記録保持できる数
        public static readonly short MAX_SCORE_COUNT = 6;

        // タイムアタック時記録保持できる数
        public static readonly short MAX_STAGE_TIME_COUNT = 3;

        // カメラ近距離
        public static readonly float CAMERA_NEAR_DISTANCE = 10.0f;

        // カメラ遠距離
        public static readonly float CAMERA_FAR_DISTANCE = 10000.0f;

        // ゲーム名
        public static readonly string GAME_NAME = "Belsatia";

        // セーブファイル名
        public static readonly string SAVE_FILE_NAME = "SaveData.xml";

        // エネミーモデルのスケール
        public static readonly float ENEMY_SCALE = 0.0175f;

        // マップのスケール
        public static readonly float MAP_SCALE = 2.5f;

        // マップサイズ
        public static readonly float MAP_SIZE = 8.0f;

        // マップサイズの半分
        public static readonly float MAP_HARF_SIZE = MAP_SIZE / 2.0f;

        // マップサイズの４分の１
        public static readonly float MAP_QUART_SIZE = MAP_SIZE / 4.0f;

        // マップサイズの８分の１
        public static readonly float MAP_ONE_EIGHTH_SIZE = MAP_SIZE / 8.0f;

        // マップサイズの１６分の１
        public static readonly float MAP_ONE_SIXTEENTH_SIZE = MAP_SIZE / 16.0f;

        // モデルの当たりサイズ(ノーマル)
        public static readonly float MODEL_HIT_SIZE_NORMAL = MAP_SIZE / 3.0f * 2.0f;

        // モデルの当たりサイズ(小)
        public static readonly float MODEL_HIT_SIZE_SMALL = MAP_SIZE / 5.0f * 3.0f;

        // ステージシート名
        public static readonly string[] STAGE_SHEET_NAME = new string[9]
        { 
            "stage1", 
            "stage2", 
            "stage3",
            "stage4",
            "stage5",
            "stage6",
            "stage7",
            "stage8",
            "stage9",
        };
        #endregion

        #region メソッド

        // タイトル画面へ
        public static void NextSceneTitle(GameManager gameManager, float fadeIn, float fadeOut)
        {
            // Passes false for the flag and two scenes: a sky background and a title background.
            // Of the methods here, only NextSceneGame passes true and only NextSceneResult uses
            // FadeType_Out.
            gameManager.LoadingScene.ShowLoading(eFadeType.FadeType_In,
                                                false,
                                                fadeIn,
                                                fadeOut,
                                                new SceneBase[2]{
                                                        new SceneBackSky(),
                                                        new SceneTitleBack(),
                                                        });
        }

        // トップメニュー画面画面へ行く
        public static void NextSceneTop(GameManager gameManager, float fadeIn, float fadeOut)
        {
            // The top menu is built from four scenes: the same sky background as the title, a menu
            // background, a top-menu background and the top menu itself.
            gameManager.LoadingScene.ShowLoading(eFadeType.FadeType_In,
                                                false,
                                                fadeIn,
                                                fadeOut,
                                                new SceneBase[4]{
                                                        new SceneBackSky(),
                                                        new SceneMenuBack(),
                                                        new SceneTopMenuBack(),
                                                        new SceneTopMenu(),
                                                        });
        }

        // ゲーム画面へ行く
        public static void NextSceneGame(GameManager gameManager, float fadeIn, float fadeOut)
        {
            // The only transition here that passes true as the second argument; it loads a single
            // game scene.
            gameManager.LoadingScene.ShowLoading(eFadeType.FadeType_In,
                                                true,
                                                fadeIn,
                                                fadeOut,
                                                new SceneBase[1]{
                                                        new SceneGameBack(),
                                                        });
        }

        // ゲームオーバー画面へいく
        public static void NextSceneGameOver(GameManager gameManager, float fadeIn, float fadeOut)
        {
            gameManager.LoadingScene.ShowLoading(eFadeType.FadeType_In,
                                                false,
                                                fadeIn,
                                                fadeOut,
                                                new SceneBase[1]{
                                                        new SceneGameOverBack(),
                                                        });
        }

        // リザルト画面へ行く
        public static void NextSceneResult(GameManager gameManager, float fadeIn, float fadeOut)
        {
            // Uses FadeType_Out, where every other transition in this class uses FadeType_In.
            gameManager.LoadingScene.ShowLoading(eFadeType.FadeType_Out,
                                                false,
                                                fadeIn,
                                                fadeOut,
                                                new SceneBase[1]{
                                                        new SceneResultBack(),
                                                        });
        }

        // 終了画面へ行く
        public static void NextSceneEnd(GameManager gameManager, float fadeIn, float fadeOut)
        {
            gameManager.LoadingScene.ShowLoading(eFadeType.FadeType_In,
                                                false,
                                                fadeIn,
                                                fadeOut,
                                                new SceneBase[1]{
                                                        new SceneEndBack(),
                                                        });
        }

        // 角度を計算する
        public static short CalcDegree(short degree)
        {
            // Each direction is corrected at most once, so the result lands in -179..180 only for
            // inputs from -539 to 539. For example, 200 becomes -160 and -200 becomes 160.
            if (degree >= 180)
            {
                degree -= 360;
            }
            // This check runs after the first, so an input of 180 becomes -180 above and then 180
            // again here. Both 180 and -180 therefore come out as 180.
            if (degree <= -180)
            {
                degree += 360;
            }
            return degree;
        }

        // グラフィックデバイスを3D描画をできる状態にする
        public static void SetGraphicsDeviceDraw3D(GraphicsDevice graphicsDevice)
        {
            // Opaque blending plus the default depth-stencil state (depth test and depth write on)
            // lets models hide each other correctly. SpriteBatch.Begin sets depth to None by
            // default, so call this before drawing models after a sprite pass.
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
        }

        // グラフィックデバイスの3D描画できる状態を元に戻す
        public static void ResetGraphicsDeviceDraw3D(GraphicsDevice graphicsDevice)
        {
            // Restores alpha blending for 2D but leaves depth at Default rather than None.
            graphicsDevice.BlendState = BlendState.AlphaBlend;
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
        }
        #endregion
    }
}
