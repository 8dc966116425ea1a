/*
 * Draws the option volume frame texture, centered on its position, with an alpha that drops on
 * every update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;


namespace Belsatia
{
    /// <summary>
    /// オプション背景タスク
    /// </summary>
    public class OptionSoundVolumeFrame : ObjectTask
    {
        // 色情報(アルファ値で演出に使う)
        private Color m_color;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OptionSoundVolumeFrame()
        {
            m_color = Color.White;
        }

        /// <summary>
        /// コンテンツ読み込み
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            Texture = content.Load<Texture2D>("img/system/option_volume_frame");
            // Centering the origin makes m_pos the middle of the frame.
            m_origin = new Vector2(m_tex.Width / 2.0f, m_tex.Height / 2.0f);
        }


        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
            // Alpha falls by 5 per update, so from 255 it reaches 0 after 51 updates. As a byte in
            // the default unchecked context it then wraps to 251 and keeps falling, so the frame
            // fades out again and again.
            m_color.A -= 5;
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="spriteBatch">スプライトバッチ</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // テクスチャを描画
            spriteBatch.Draw(m_tex, m_pos, m_rect, m_color, m_fRadian, m_origin, m_scale, SpriteEffects.None, m_fDepth);
        }
    }
}
