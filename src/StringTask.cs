/*
 * A sprite object that draws text instead of a texture. SetText measures the string with the
 * assigned SpriteFont and sizes the Rect and the centre origin from it. Draw renders the text in
 * black with the object's alpha, rotation, scale and depth. SpriteFont must be set before SetText
 * is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XNAnimation;
using XNAnimation.Controllers;
using XNAnimation.Effects;

namespace Belsatia
{
    /// <summary>
    /// 文字表示オブジェクト
    /// </summary>
    public class StringTask : ObjectTask
    {
        /// <summary>
        /// フォント情報
        /// </summary>
        private SpriteFont m_spriteFont;

        /// <summary>
        /// 表示文字情報
        /// </summary>
        private String m_sText;

        /// <summary>
        /// 描画文字情報
        /// </summary>
        public SpriteFont SpriteFont
        {
            get { return m_spriteFont; }
            set { m_spriteFont = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StringTask()
            : base()
        {
            m_spriteFont = null;
            // The text is empty until SetText; m_rect and the origin keep their base values until
            // then.
            m_sText = "";
        }

        /// <summary>
        /// 文字情報設定処理
        /// </summary>
        /// <param name="text"></param>
        public void SetText(string text)
        {
            m_sText = text;
            

            // Measuring needs a font, so calling this with SpriteFont still null throws.
            Vector2 textSize = m_spriteFont.MeasureString(text);
            // Rounds the measured size to the nearest pixel; for example, 100.4 × 20.6 becomes 100
            // × 21.
            m_rect = new Rectangle(0, 0, (int)(textSize.X+0.5f), (int)(textSize.Y+0.5f));
            // A centre origin means Pos marks the middle of the text.
            m_origin = new Vector2(m_rect.Width / 2.0f, m_rect.Height / 2.0f);
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="spriteBatch"></param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible == true)
            {
                // The colour is always black, with only the alpha taken from m_uAlpha.
                spriteBatch.DrawString(m_spriteFont, m_sText, m_pos, new Color(Color.Black.R, Color.Black.G, Color.Black.B, m_uAlpha), m_fRadian, m_origin, m_scale, SpriteEffects.None, m_fDepth);
            }
        }

    }
}
