/*
 * A text sprite drawn with a white tint whose alpha drops by m_nFadeSpeed, 5 by default, on every
 * update; it draws regardless of any visibility flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    class TitleStringObjectTask : ObjectTask
    {
        protected Color m_color;
        protected byte m_nFadeSpeed;

        public TitleStringObjectTask()
        {
            m_color = Color.White;
            m_color.A = 0;
            m_nFadeSpeed = 5;           
        }

        public override void Update()
        {
            base.Update();

            if(m_nFadeSpeed > 0)
            {
                // Byte arithmetic wraps here, so from the starting alpha of 0 the values run 251,
                // 246 and onward.
                m_color.A -= m_nFadeSpeed;                
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_tex, m_pos, m_rect, m_color, m_fRadian, m_origin, m_scale, SpriteEffects.None, m_fDepth);
        }
    }
}
