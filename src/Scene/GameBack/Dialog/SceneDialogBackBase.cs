/*
 * Base dialog scene that draws a centered window with two stacked choices and an arrow bar, and
 * moves the bar between the choices on up/down input. The selected slot is kept in m_selectIdx for
 * subclasses: 0 is the upper "はい" slot and 1 the lower "いいえ" slot, matching Common.MSG_SELECT_YES
 * and MSG_SELECT_NO. Textures come from a ContentManager the scene creates in LoadContent and
 * releases in UnloadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Belsatia
{
    /// <summary>
    /// ダイアログ基底クラス
    /// </summary>
    public class SceneDialogBackBase : SceneBase
    {
        // 窓
        private ObjectTask m_windowBack;

        // はい
        private ObjectTask m_yes;

        // いいえ
        private ObjectTask m_no;

        // 矢印のバー
        private ObjectTask m_selectBar;

        // 矢印の座標
        private Vector2[] m_barPos;

        // 選択中の位置
        protected short m_selectIdx;

        // メッセージのY座標
        protected static readonly float MESSAGE_POS_Y = 220.0f;
    

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneDialogBackBase()
        {
            m_windowBack = new ObjectTask();
            m_yes = new ObjectTask();
            m_no = new ObjectTask();
            m_selectBar = new ObjectTask();
            m_selectIdx = 0;
            m_barPos = new Vector2[2];
        }

        /// <summary>
        /// コンテンツの読み込み
        /// </summary>
        public override void LoadContent()
        {
            // コンテンツマネージャ生成
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            // ウィンドウ
            m_windowBack.Texture = m_contentManager.Load<Texture2D>("img/windows/pop_none");
            // Each sprite's origin is set to the center of its Rect, so Pos is the sprite's center
            // point; the window sits at screen center (640, 360).
            m_windowBack.Origin = new Vector2(m_windowBack.Rect.Width / 2.0f, m_windowBack.Rect.Height / 2.0f);
            m_windowBack.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);
            m_windowBack.Depth = 1.0f;

            // はい
            m_yes.Texture = m_contentManager.Load<Texture2D>("img/str/str_yes");
            m_yes.Origin = new Vector2(m_yes.Rect.Width / 2.0f, m_yes.Rect.Height / 2.0f);
            // The two choices sit 50 and 150 pixels below screen center, at y 410 and 510.
            m_yes.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT + 50);
            m_yes.Depth = 0.0f;

            // いいえ
            m_no.Texture = m_contentManager.Load<Texture2D>("img/str/str_no");
            m_no.Origin = new Vector2(m_no.Rect.Width / 2.0f, m_no.Rect.Height / 2.0f);
            m_no.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT + 150);
            m_no.Depth = 0.0f;

            // 矢印の座標設定
            m_barPos[0] = m_yes.Pos;
            // Vector2 is a struct, so these are copies taken now; moving a choice later does not
            // move its bar position.
            m_barPos[1] = m_no.Pos;

            // 矢印バー
            m_selectBar.Texture = m_contentManager.Load<Texture2D>("img/windows/pop_select_bar");
            m_selectBar.Origin = new Vector2(m_selectBar.Rect.Width / 2.0f, m_selectBar.Rect.Height / 2.0f);
            // m_selectIdx is 0 from the constructor, so the bar starts on "はい" unless a subclass
            // changes the index before loading.
            m_selectBar.Pos = m_barPos[m_selectIdx];
            m_selectBar.Depth = 0.5f;
        }

        /// <summary>
        /// コンテンツ解放
        /// </summary>
        public override void UnloadContent()
        {
            // コンテンツの解放
            m_contentManager.Unload();
        }

        /// <summary>
        /// シーン更新
        /// </summary>
        /// <param name="gameTime">ゲームタイム</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            // 基本アップデート
            base.Update(gameTime, otherScreenHasFocus);
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="gameTime">ゲーム時間</param>
        public override void Draw(GameTime gameTime)
        {
            // スプライトバッチ生成
            SpriteBatch t_spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);

            // With BackToFront, higher Depth draws first: the window (1.0) goes behind the bar
            // (0.5), which goes behind the two choices (0.0). NonPremultiplied treats texture
            // alpha as straight rather than premultiplied.
            t_spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            m_windowBack.Draw(t_spriteBatch);
            m_yes.Draw(t_spriteBatch);
            m_no.Draw(t_spriteBatch);
            m_selectBar.Draw(t_spriteBatch);

            t_spriteBatch.End();
            // A new SpriteBatch is built and disposed on every Draw, so nothing is kept between
            // frames.
            t_spriteBatch.Dispose();
        }

        /// <summary>
        /// 入力
        /// </summary>
        /// <param name="input">入力デバイス</param>
        public override void HandleInput(ControllerManager input)
        {
            // Up and down both step the index with wrap-around in 0..1, so with two choices either
            // key simply toggles the selection. Each press plays the select sound and moves the
            // bar to the new slot.
            if (input.IsDirectRepeatAll(DirectData.UP))
            {
                m_selectIdx++;
                if (m_selectIdx > 1)
                {
                    m_selectIdx = 0;
                }
                GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
                m_selectBar.Pos = m_barPos[m_selectIdx];
            }

            if (input.IsDirectRepeatAll(DirectData.DOWN))
            {
                m_selectIdx--;
                if (m_selectIdx < 0)
                {
                    m_selectIdx = 1;
                }
                GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
                m_selectBar.Pos = m_barPos[m_selectIdx];
            }
        }
    }
}
