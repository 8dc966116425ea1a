/*
 * Shows a sun sprite at the screen edge that matches the current light direction. After each
 * direction change it fades the sun in, then makes it pulse slightly. LoadContent fills
 * per-direction texture and position tables, and ChangeLightPos picks from them. Update runs
 * either the fade-in or, once that ends, a timer-driven toggle between two alpha values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Belsatia
{
    /// <summary>
    /// 太陽の位置を表示するタスク
    /// </summary>
    internal class LightObjectTask : ObjectTask
    {
        // 位置
        private Vector2[] m_posTbl;

        // テクスチャ
        private Texture2D[] m_texTbl;

        // 色情報(アルファ値で演出に使う)
        private Color m_color;

        // フェードするか
        bool m_isFade;

        // アルファ最大か
        bool m_isAlphaMAX;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LightObjectTask()
        {
            // Both tables are sized by LightPosDirect_MAX and indexed by casting the direction
            // enum, so any direction passed in must be below that value.
            m_posTbl = new Vector2[(int)eLightPosDirect.LightPosDirect_MAX];
            m_texTbl = new Texture2D[(int)eLightPosDirect.LightPosDirect_MAX];
            m_color = Color.White;
            m_isFade = false;
        }

        /// <summary>
        /// コンテンツ読み込み
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            m_texTbl[(int)eLightPosDirect.LightPosDirect_North] = content.Load<Texture2D>("img/game/game_sun_north");
            m_texTbl[(int)eLightPosDirect.LightPosDirect_South] = content.Load<Texture2D>("img/game/game_sun_south");
            m_texTbl[(int)eLightPosDirect.LightPosDirect_West] = content.Load<Texture2D>("img/game/game_sun_west");
            m_texTbl[(int)eLightPosDirect.LightPosDirect_East] = content.Load<Texture2D>("img/game/game_sun_east");
            m_posTbl[(int)eLightPosDirect.LightPosDirect_North] = new Vector2(0, 0);
            // South and east sit flush with the bottom and right screen edges: their y or x is the
            // screen size minus the texture height or width. For example, a 100-pixel-tall south
            // texture is placed at y 620 of 720.
            m_posTbl[(int)eLightPosDirect.LightPosDirect_South] = new Vector2(0, Common.SCREEN_HEIGHT - m_texTbl[(int)eLightPosDirect.LightPosDirect_South].Height);
            m_posTbl[(int)eLightPosDirect.LightPosDirect_West] = new Vector2(0, 0);
            m_posTbl[(int)eLightPosDirect.LightPosDirect_East] = new Vector2(Common.SCREEN_WIDTH - m_texTbl[(int)eLightPosDirect.LightPosDirect_East].Width, 0);
            // Must come after the tables are filled, because it indexes them. It starts a fade,
            // but the assignments right after it set alpha back to 255 and clear the fade flag, so
            // on load the sun appears at full alpha with no fade.
            ChangeLightPos(GameData.Instance.LightDirect);
            m_color = Color.White;
            m_isFade = false;
            m_isAlphaMAX = false;
            SetTimer((int)eGameTimer.Timer_Interval, 2);
            this.Depth = 0.5f;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (m_isFade)
            {
                // ChangeLightPos starts alpha at 0, and 17 steps of 15 land exactly on 255.
                // Because A is a byte, the equality test relies on the fade starting from a
                // multiple of 15.
                m_color.A += 15;
                if (m_color.A == 255)
                {
                    m_isFade = false;
                    SetTimer((int)eGameTimer.Timer_Interval, 2);
                    m_isAlphaMAX = false;
                }
            }
            else if (CheckTimer((int)eGameTimer.Timer_Interval))
            {
                // After the fade, each timer expiry flips alpha between 245 and 255 and restarts
                // the timer, which gives a faint pulse.
                if (m_isAlphaMAX)
                {
                    m_color.A = 245;
                    m_isAlphaMAX = false;
                }
                else
                {
                    m_color.A = 255;
                    m_isAlphaMAX = true;
                }

                SetTimer((int)eGameTimer.Timer_Interval, 2);
            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="spriteBatch">スプライトバッチ</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_tex, m_pos, m_rect, m_color, m_fRadian, m_origin, m_scale, SpriteEffects.None, m_fDepth);
        }

        // ライトのポジションを変更する
        public void ChangeLightPos(eLightPosDirect lightPosDirect)
        {
            Texture = m_texTbl[(int)lightPosDirect];
            Pos = m_posTbl[(int)lightPosDirect];
            m_color.A = 0;
            m_isFade = true;
        }
    }
}
