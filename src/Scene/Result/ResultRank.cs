/*
 * Shows the rank badge on the result screen. LoadContent loads one sheet image and sets its
 * origin, position and scale, and SetScoreRank chooses which RANK_WIDTH by RANK_HEIGHT cell of
 * that sheet is shown by setting m_rect from the score.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
    /// <summary>
    /// リザルトに表示するランク
    /// </summary>
    public class ResultRank : ObjectTask
    {
        // ランク画像の高さ幅
        private static readonly short RANK_WIDTH  = 292;
        private static readonly short RANK_HEIGHT = 294;

        // ランク矩形情報
        private static readonly Rectangle[] RESULT_RANK_RECT_TBL = 
        { 
            // Rankをバラバラにしたので一応取っておく
            new Rectangle(RANK_WIDTH, 0,           RANK_WIDTH, RANK_HEIGHT),
            new Rectangle(0,          RANK_HEIGHT, RANK_WIDTH, RANK_HEIGHT),
            new Rectangle(RANK_WIDTH, RANK_HEIGHT, RANK_WIDTH, RANK_HEIGHT),
            new Rectangle(0,          0,           RANK_WIDTH, RANK_HEIGHT)
		};


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ResultRank()
        {
        }

        #region public method
        /// <summary>
        /// ロード
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            m_tex = content.Load<Texture2D>("img/system/result_rank");

            // The origin at the cell's center makes m_pos (990, 210) the badge center; scale 0.8
            // shrinks a 292 by 294 cell to about 234 by 235.
            m_origin = new Vector2(RANK_WIDTH / 2.0f, RANK_HEIGHT / 2.0f);
            m_pos = new Vector2(990, 210);

            m_scale = new Vector2(0.8f);
        }


        /// <summary>
        /// ランクのセット
        /// </summary>
        /// <param name="score"> スコア </param>
        public void SetScoreRank(int score)
        {
            // Boundary scores fall to the lower rank: 4001 gives S, 4000 down to 3001 give A, 3000
            // down to 2001 give B, and 2000 or less, including negative scores, gives C.
            short rank = 0;

            // 4000より大きい
            if (score > 4000)
            {
                rank = (short)Common.eRankId.Rank_S;
            }
            // 4000～3001
            else if (4000 >= score && score > 3000)
            {
                rank = (short)Common.eRankId.Rank_A;
            }
            // 3000～2001
            else if (3000 >= score && score > 2000)
            {
                rank = (short)Common.eRankId.Rank_B;
            }
            // Cランク
            else
            {
                // rank is used as an index into RESULT_RANK_RECT_TBL, so the eRankId values must
                // lie between 0 and 3 and follow the table's order.
                rank = (short)Common.eRankId.Rank_C;
            }

            // 矩形情報
            m_rect = RESULT_RANK_RECT_TBL[rank];
        }
        #endregion
    }
}
