/*
 * Serves as the base for sprites that show a single digit. SetDispNumber stores the value, capped
 * at 9, and makes the sprite visible. Update hides the sprite whenever the stored value is
 * negative.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    public class NumberObjectTaskBase : ObjectTask
    {
        // 表示したい数字
        protected int m_nNumberValue;

        //-----------------------------------------------------------------------------
        // Name : NumberObjectTaskBase () (constructor)
        // Desc : コンストラクタ
        //-----------------------------------------------------------------------------
        public NumberObjectTaskBase()
            : base()
        {
        }

        //-----------------------------------------------------------------------------
        // Name : Update () (virtual)
        // Desc : 更新処理
        //-----------------------------------------------------------------------------
        public override void Update()
        {
            base.Update();

            // 表示したい数字が想定値以下ならば、表示エリアを非表示にして終了します
            if (m_nNumberValue < 0)
            {
                // SetDispNumber does not reject negative values, so such a value stays visible
                // until the next Update hides it.
                m_isVisible = false;
            }
        }

        //-----------------------------------------------------------------------------
        // Name : SetDispNumber() (virtual)
        // Desc : 表示したい数値を設定します
        //-----------------------------------------------------------------------------
        public virtual void SetDispNumber(int number)
        {
            // 数値の大きさ上限チェック
            // 上限を超えている場合は、上限値を表示する数値として設定します
            if (number > 9)
            {
                // Only the upper bound is capped: 12 becomes 9, while -3 passes through unchanged.
                number = 9;
            }
            // Derived classes read m_nNumberValue after calling this method, so they work with the
            // capped value.
            m_nNumberValue = number;

            // エリアを表示状態に変更します
            m_isVisible = true;
        }
    }
}
