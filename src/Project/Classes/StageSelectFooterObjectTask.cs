/*
 * Draws a stage select image whose brightness is set from the object's alpha value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    public class StageSelectFooterObjectTask : ObjectTask
    {
        //-----------------------------------------------------------------------------
        // Name : StageSelectFooterObjectTask()
        // Desc : コンストラクタ
        //-----------------------------------------------------------------------------
        public StageSelectFooterObjectTask() : base() { }

        //-----------------------------------------------------------------------------
        // Name : Draw (SpriteBatch ) override
        // Desc : 描画呼び出し
        //-----------------------------------------------------------------------------
        public override void Draw( SpriteBatch spriteBatch )
        {
            // Color gets the same value for red, green and blue and no alpha argument, so the
            // image is tinted gray and stays opaque. The position, rotation, origin, scale and
            // sorting depth are passed through unchanged.
            spriteBatch.Draw(  m_tex, m_pos, m_rect,
                new Color( m_uAlpha, m_uAlpha, m_uAlpha ),
                m_fRadian, m_origin, m_scale, SpriteEffects.None, m_fDepth);
        }
    }
}
