/*
 * Shows the goal string image centred on the screen. DispString restarts its appearance by making
 * it fully transparent and setting a fade speed for the GameStringObjectTask base to use.
 */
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
    internal class GameClearObject : GameStringObjectTask
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameClearObject()
            : base()
        {
        }

        /// <summary>
        /// リソース読込
        /// </summary>
        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            Texture = content.Load<Texture2D>("img/str/str_goal");
            // m_tex is read right after Texture is assigned, so this relies on that property
            // storing into m_tex. The origin is the texture centre, so the image is placed at the
            // screen centre and scaled or rotated about its middle.
            m_origin = new Vector2(m_tex.Width / 2.0f, m_tex.Height / 2.0f);
            m_pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);
        }

        /// <summary>
        /// 文字を表示する処理
        /// </summary>
        public override void DispString()
        {
            // Alpha 0 makes the string invisible at the start of each showing, so every call
            // starts from transparent.
            m_color.A = 0;
            m_nFadeSpeed = 5;
        }
    }
}
