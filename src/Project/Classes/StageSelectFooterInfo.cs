/*
 * Lays out the stage images of the stage select screen in a ring of nine fixed slots and draws
 * them together with a cursor. The slot tables give each position its scale, depth, tint and
 * offset from a point centered horizontally 150 pixels above the bottom edge. Slot 0 is the
 * center, slots 1 to 4 step to the right and slots 5 to 8 mirror them on the left, shrinking and
 * dimming toward the edges. SetStageSelectFooterInfo rotates the stages through these slots so
 * that the chosen stage lands at the center. LoadContent must run first, because it creates the
 * per-stage objects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Belsatia
{
    /// <summary>
    /// ステージセレクト画面で使用する各ステージ選択時のフッター画像情報を管理するクラス
    /// </summary>
    public class StageSelectFooterInfo
    {
        /// <summary>
        /// フッター画像（大きさＭＡＸ）
        /// </summary>
        private static readonly float[] FOOTER_SCALE_TBL 	= { 0.4f, 0.375f, 0.325f, 0.28f, 0.20f, 0.20f, 0.28f, 0.325f, 0.375f };
        /// <summary>
        /// The center slot gets the smallest depth and the edges the largest, so under BackToFront
        /// sorting the images nearest the center are drawn on top.
        /// </summary>
        private static readonly float[] FOOTER_DEPTH_TBL	= { 0.01f, 0.05f, 0.1f,   0.15f, 0.20f, 0.20f, 0.15f, 0.10f,  0.05f    };
        /// <summary>
        /// Written to each object's Alpha, which StageSelectFooterObjectTask uses as a gray tint:
        /// 255 leaves the center image at full brightness and 32 dims the outermost.
        /// </summary>
        private static readonly byte[] FOOTER_ALPHA_TBL 	= { 255,   192,   128,    64,	   32,     32,     64,    128,    192	 };
        private static readonly Vector2 BASE_POS 			= new Vector2( Common.SCREEN_HALF_WIDTH, Common.SCREEN_HEIGHT - 150);
        private static readonly Vector2[] FOOTER_POS_DIFF_TBL  = 
        {
            Vector2.Zero, new Vector2(135, 0), new Vector2(255, 0), new Vector2(365, 0), new Vector2(465, 0), 
			new Vector2(-465, 0),  new Vector2(-365, 0),  new Vector2(-255, 0),  new Vector2(-135, 0)
        };

        /// <summary>
        /// Shown in place of a stage's own image until that stage is cleared.
        /// </summary>
        private Texture2D m_stageImageDummy;                                            // ステージセレクト時に使用するダミー画像
        private StageSelectFooterObjectTask[] m_stageImageTbl;                          // ステージ画像表示用オブジェクト配列
        private StageCursolObject m_cursolObject;                                       // ステージセレクトカーソル表示用オブジェクト

        //-----------------------------------------------------------------------------
        // Name : StageSelectFooterInfo () (constructor)
        // Desc : ステージセレクト画面で使用する各ステージ選択時のフッター画像情報を管理するクラス
        //-----------------------------------------------------------------------------
        public StageSelectFooterInfo()
        {
            // Only the array is created here; its elements are filled in LoadContent, so calling
            // Draw or SetStageSelectFooterInfo before that would meet null entries.
            m_stageImageTbl = new StageSelectFooterObjectTask[Common.MAX_STAGE_NUM];

            m_cursolObject = new StageCursolObject();
        }


        //-----------------------------------------------------------------------------
        // Name : LoadContent ()
        // Desc : 必要なテクスチャ等のサーフェースを用意します
        //-----------------------------------------------------------------------------
        public void LoadContent(ContentManager content)
        {
            // ステージセレクト用のダミー画像をロードします
            m_stageImageDummy = content.Load<Texture2D>("img/system/select_image_dummy");

            // ステージの数だけ回します
            for (short i = 0; i < m_stageImageTbl.Length; i++)
            {
                m_stageImageTbl[i] = new StageSelectFooterObjectTask();
                // 各ステージ固有のフッター画像をロードします
                string fileName = "img/system/select_image_" + (i + 1);
                // A stage's own image is loaded only once the stage is cleared; select_image_1
                // belongs to stage index 0.
                if (GameData.Instance.SaveData.CheckStageClear((eStageId)i))
                {
                    m_stageImageTbl[i].Texture = content.Load<Texture2D>(fileName);
                }
                else
                {
                    m_stageImageTbl[i].Texture = m_stageImageDummy;
                }
                // 中心点を設定します
                m_stageImageTbl[i].Origin = new Vector2(m_stageImageTbl[i].Rect.Width/2.0f, m_stageImageTbl[i].Rect.Height/2.0f);
            }

            // 表示位置を設定します
            SetStageSelectFooterInfo(GameData.Instance.CurrentStage);
            // カーソル情報のキャラクターイメージをロードします
            m_cursolObject.LoadContent(content);
        }

        //-----------------------------------------------------------------------------
        // Name : Update()
        // Desc : 更新処理
        //-----------------------------------------------------------------------------
        public void Update()
        {
            m_cursolObject.Update();
        }

        //-----------------------------------------------------------------------------
        // Name : Draw()
        // Desc : 2D表示処理
        //-----------------------------------------------------------------------------
        public void Draw(SpriteBatch spriteBatch)
        {
            // ステージフッター情報を表示します
            foreach (StageSelectFooterObjectTask objectTask in m_stageImageTbl)
            {
                objectTask.Draw(spriteBatch);
            }

            // ステージ選択カーソル情報を表示します
            m_cursolObject.Draw(spriteBatch);
        }

        //-----------------------------------------------------------------------------
        // Name : SetStageSelectFooterInfo()
        // Desc : 指定されたIDのステージ画像表示情報の必要な情報を生成します
        //-----------------------------------------------------------------------------
        public void SetStageSelectFooterInfo(eStageId stageId)
        {
            // Slot i receives stage (stageId + i) modulo MAX_STAGE_NUM. For example, with stageId
            // 2, stage 2 takes slot 0 at the center, stage 3 takes slot 1 at 135 pixels to the
            // right, and the last iteration reaches the stage just before stage 2.
            int idx = (int)stageId;
            // The loop indexes the nine-entry tables with i, so it relies on MAX_STAGE_NUM not
            // exceeding nine; stageId must also be below MAX_STAGE_NUM.
            for (short i = 0; i < Common.MAX_STAGE_NUM; i++)
            {
                m_stageImageTbl[idx].Scale = new Vector2(FOOTER_SCALE_TBL[i]);
                m_stageImageTbl[idx].Depth = FOOTER_DEPTH_TBL[i];
                m_stageImageTbl[idx].Pos = new Vector2(BASE_POS.X + FOOTER_POS_DIFF_TBL[i].X,
                                                            BASE_POS.Y + FOOTER_POS_DIFF_TBL[i].Y);
                m_stageImageTbl[idx].Alpha = FOOTER_ALPHA_TBL[i];
                idx++;
                // Wraps from the last stage back to stage 0.
                if (idx >= Common.MAX_STAGE_NUM)
                {
                    idx = 0;
                }
            }
        }
    }
}
