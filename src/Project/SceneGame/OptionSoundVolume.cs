/*
 * Shows a volume level as a horizontal bar. The visible width of the texture grows by a fixed step
 * for each volume unit, and the height is kept.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Belsatia
{
    /// <summary>
    /// オプションシーンの音量表示タスク
    /// </summary>
    public class OptionSoundVolume : ObjectTask
    {
        #region フィールド

        static readonly int VOLUME_BASE_RECT_WIDHT = 42;
        static readonly int VOLUME_WIDTH = 48;

        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OptionSoundVolume()
        {

        }
        #endregion

        #region メソッド

        /// <summary>
        /// コンテンツの読み込み
        /// </summary>
        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            Texture = content.Load<Texture2D>("img/system/option_volume_value");
            // At load, the bar shows only its 42-pixel base width, the same as volume 0.
            Rect = new Rectangle(0, 0, VOLUME_BASE_RECT_WIDHT, Rect.Height);
            // The origin is the centre of the whole texture, not of the clipped rectangle.
            m_origin = new Vector2(m_tex.Width / 2.0f, m_tex.Height / 2.0f);
        }

        /// <summary>
        /// 音量のセット
        /// </summary>
        /// <param name="volume"></param>
        public void SetVolume(int volume)
        {
            // Width is 42 + volume × 48: for example, volume 3 gives 42 + 144 = 186 pixels.
            Rect = new Rectangle(0, 0, VOLUME_BASE_RECT_WIDHT + volume * VOLUME_WIDTH, Rect.Height);
        }

        #endregion



    }


}
