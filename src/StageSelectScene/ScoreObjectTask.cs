/*
 * Shows a number from a score image strip whose cells are 37 pixels wide, side by side.
 * SetDispNumber moves the source rectangle to the cell for the value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
    public class ScoreObjectTask : NumberObjectTaskBase
    {
        static readonly int SCORE_WIDTH = 37;
        public ScoreObjectTask() : base()
        {
            // -1 marks that no number has been set yet.
            m_nNumberValue = -1;
        }

        public override void LoadContent(ContentManager content)
        {
            m_tex = content.Load<Texture2D>("img/str/str_num_score");

            m_rect.X = 0;
            m_rect.Y = 0;
            m_rect.Width = SCORE_WIDTH;
            m_rect.Height = m_tex.Height;
        }

        public override void SetDispNumber(int number)
        {
            base.SetDispNumber(number);

            // Uses m_nNumberValue as left by the base call. For example, 4 gives X = 37 * 4 = 148.
            m_rect.X = SCORE_WIDTH * m_nNumberValue;
            m_rect.Y = 0;
            m_rect.Width = SCORE_WIDTH;
        }
    }
}
