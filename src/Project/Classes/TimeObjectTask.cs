/*
 * Shows one digit cut from a horizontal strip texture in which each digit is 25 pixels wide.
 * SetDispNumber lets the base class cap the value, then moves the source rectangle to that digit's
 * cell.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    public class TimeObjectTask : NumberObjectTaskBase
    {
        private static readonly int TIME_WIDTH = 25;

        //-----------------------------------------------------------------------------
        // Name : TimeObjectTask () (constructor)
        // Desc : コンストラクタ
        //-----------------------------------------------------------------------------
        public TimeObjectTask()
            : base()
        {
            // Starts negative so that the base Update hides the sprite until a number is set.
            m_nNumberValue = -1;
        }

        //-----------------------------------------------------------------------------
        // Name : LoadContent
        // Desc : 必要なサーフェスをロードします
        //-----------------------------------------------------------------------------
        public override void LoadContent(ContentManager content)
        {
            m_tex = content.Load<Texture2D>("img/str/str_num_time");
            // Initially selects the first 25-pixel cell at the full texture height.
            m_rect = new Rectangle(0, 0, TIME_WIDTH, m_tex.Height);
        }

        //-----------------------------------------------------------------------------
        // Name : SetDispNumber() (override)
        // Desc : 表示したい数値を設定します
        //-----------------------------------------------------------------------------
        public override void SetDispNumber(int number)
        {
            // The base runs first so that the capped value is used: 7 selects x = 175, and 12 is
            // capped to 9 and selects x = 225.
            base.SetDispNumber(number);
            // 表示したい数値に対応するエリアを取得する
            m_rect = new Rectangle(TIME_WIDTH * m_nNumberValue, 0, TIME_WIDTH, m_rect.Height);
        }
    }
}
