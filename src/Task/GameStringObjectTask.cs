/*
 * A text sprite that starts fully transparent and fades in by m_nFadeSpeed alpha per update while
 * below 255. It flags itself for removal once CheckTimer(0) reports true, and DispString restarts
 * the fade from zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    class GameStringObjectTask : ObjectTask
    {
        protected Color m_color;
        protected byte m_nFadeSpeed;

        public GameStringObjectTask()
        {
            m_color = Color.White;
            m_color.A = 0;
            // At a speed of 0 the alpha never changes, so the sprite stays invisible until a
            // derived class sets a speed.
            m_nFadeSpeed = 0;
            m_isVisible = true;
        }

        public override void Update()
        {
            base.Update();

            if (m_nFadeSpeed > 0 && m_color.A < 255)
            {
                m_color.A += m_nFadeSpeed;
            }

            if (CheckTimer(0) == true)
            {
                m_isKill = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (m_isVisible)
            {
                spriteBatch.Draw(m_tex, m_pos, m_rect, m_color, m_fRadian, m_origin, m_scale, SpriteEffects.None, m_fDepth);
            }
        }

        public virtual void DispString()
        {
            m_color.A = 0;
        }
    }
}
