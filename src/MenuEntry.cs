/*
 * Menu item drawn as a sprite that swaps between two images: index 0 when unselected and index 1
 * when selected. Each image has its own full-texture source rectangle and anchor origin. The
 * constructor precomputes both variants and shows the unselected one. Update copies the matching
 * variant into the current fields only when the selection changes, and Draw renders those current
 * fields. A chosen entry is reported through the Selected event, which OnSelect raises with the
 * player's index wrapped in PlayerIndexEventArgs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    /// <summary>
    /// メニュー項目が選択された時に発行されるイベントの引数
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        /// <summary>
        /// 入力を引き受けるプレイヤー
        /// </summary>
        private PlayerIndex m_playerIdx;

        /// <summary>
        /// 入力を引き受けるプレイヤー
        /// </summary>
        public PlayerIndex PlayerIdx { get { return m_playerIdx; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="playerIdx">入力を引き受けるプレイヤー</param>
        public PlayerIndexEventArgs(PlayerIndex playerIdx)
        {
            this.m_playerIdx = playerIdx;
        }
    }


    /// <summary>
    /// メニュー項目
    /// </summary>
    public class MenuEntry
    {
        /// <summary>
        /// 現在のテクスチャ
        /// </summary>
        private Texture2D m_currentTex;

        /// <summary>
        /// 場所
        /// </summary>
        private Vector2 m_pos;

        /// <summary>
        /// 拡縮
        /// </summary>
        private Vector2 m_scale;

        /// <summary>
        /// 現在の原点情報
        /// </summary>
        private Vector2 m_currentOrigin;

        /// <summary>
        /// 現在の切り取り矩形
        /// </summary>
        private Rectangle m_currentRect;

        /// <summary>
        /// 深さ情報
        /// </summary>
        private float m_depth;
     
        /// <summary>
        /// ロードしている時のテクスチャ
        /// </summary>
        private Texture2D[] m_loadTex;

        /// <summary>
        /// ロードしている時の矩形情報
        /// </summary>
        private Rectangle[] m_loadRect;

        /// <summary>
        /// ロードしている時の原点情報
        /// </summary>
        private Vector2[] m_loadOrigin;

        /// <summary>
        /// 前回の選択状態
        /// </summary>
        private bool m_isPrevSelect;

        /// <summary>
        /// Write-only overrides of the current drawing fields. Texture, Rect and Origin are
        /// overwritten by a stored variant the next time the selection changes; Pos and Scale
        /// persist.
        /// </summary>
        public Texture2D Texture
        {
            set { m_currentTex = value; }
        }

        public Vector2 Pos
        {
            set { m_pos = value; }
        }

        public Vector2 Scale
        {
            set { m_scale = value; }
        }

        public Vector2 Origin
        {
            set { m_currentOrigin = value; }
        }

        public Rectangle Rect
        {
            set { m_currentRect = value; }
        }





        

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="defaultTex">選択されていない時のテクスチャ</param>
        /// <param name="selectTex">選択されている時のテクスチャ</param>
        /// <param name="pos">場所</param>
        /// <param name="originInfo">原点の位置</param>
        /// <param name="scale">拡縮</param>
        /// <param name="depth">深さ情報</param>
        public MenuEntry(Texture2D defaultTex, Texture2D selectTex, Vector2 pos, eMenuImageOrigin originInfo, Vector2 scale, float depth)
        {
            // Both textures must be non-null, because their sizes are read for the rectangles and
            // origins.
            m_loadTex = new Texture2D[2];
            m_loadRect = new Rectangle[2];
            m_loadOrigin = new Vector2[2];

            m_loadTex[0] = defaultTex;
            m_loadTex[1] = selectTex;

            // Each source rectangle covers its whole texture.
            m_loadRect[0] = new Rectangle(0, 0, defaultTex.Width, defaultTex.Height);
            m_loadRect[1] = new Rectangle(0, 0, selectTex.Width, selectTex.Height);

            m_pos = pos;
            m_scale = scale;
            m_depth = depth;
            m_isPrevSelect = false;

            // The origin is the anchor point inside each texture, and Pos places that point on
            // screen. Example: CenterUnder on a 200×50 texture gives (100, 50), so the image sits
            // centred above Pos. Sizes are halved as floats, so a height of 25 gives 12.5. A value
            // not listed leaves both origins at Vector2.Zero, the same as LeftTop.
            switch (originInfo)
            { 
                case eMenuImageOrigin.MenuImageOrigin_LeftTop:
                    m_loadOrigin[0] = Vector2.Zero;
                    m_loadOrigin[1] = Vector2.Zero;
                    break;
               
                case eMenuImageOrigin.MenuImageOrigin_LeftCenter:
                    m_loadOrigin[0] = new Vector2(0, defaultTex.Height / 2f);
                    m_loadOrigin[1] = new Vector2(0, selectTex.Height / 2f);
                    break;
                
                case eMenuImageOrigin.MenuImageOrigin_LeftUnder:
                    m_loadOrigin[0] = new Vector2(0, defaultTex.Height);
                    m_loadOrigin[1] = new Vector2(0, selectTex.Height);
                    break;
                
                case eMenuImageOrigin.MenuImageOrigin_CenterTop:
                    m_loadOrigin[0] = new Vector2(defaultTex.Width / 2f, 0);
                    m_loadOrigin[1] = new Vector2(selectTex.Width / 2f, 0);
                    break;
                
                case eMenuImageOrigin.MenuImageOrigin_CenterCenter:
                    m_loadOrigin[0] = new Vector2(defaultTex.Width / 2f, defaultTex.Height / 2f);
                    m_loadOrigin[1] = new Vector2(selectTex.Width / 2f, selectTex.Height / 2f);
                    break;
                
                case eMenuImageOrigin.MenuImageOrigin_CenterUnder:
                    m_loadOrigin[0] = new Vector2(defaultTex.Width / 2f, defaultTex.Height);
                    m_loadOrigin[1] = new Vector2(selectTex.Width / 2f, selectTex.Height);
                    break;
                
                case eMenuImageOrigin.MenuImageOrigin_RightTop:
                    m_loadOrigin[0] = new Vector2(defaultTex.Width, 0);
                    m_loadOrigin[1] = new Vector2(selectTex.Width, 0);
                    break;
                
                case eMenuImageOrigin.MenuImageOrigin_RightCenter:
                    m_loadOrigin[0] = new Vector2(defaultTex.Width, defaultTex.Height / 2f);
                    m_loadOrigin[1] = new Vector2(selectTex.Width, selectTex.Height / 2f);
                    break;
                
                case eMenuImageOrigin.MenuImageOrigin_RightUnder:
                    m_loadOrigin[0] = new Vector2(defaultTex.Width, defaultTex.Height);
                    m_loadOrigin[1] = new Vector2(selectTex.Width, selectTex.Height);
                    break;
            }

            // m_isPrevSelect is false here, so a new entry starts unselected and a first Update
            // with false does no swap.
            SetImage(m_isPrevSelect);
        }


        /// <summary>
        /// 選択判定を行い、画像状態をセットする
        /// </summary>
        /// <param name="isSelect"> 選択判定 </param>
        private void SetImage(bool isSelect)
        {
            // Copies one stored variant into the fields that Draw uses.
            if (isSelect == false)
            {
                // 選択されていない場合
                m_currentTex = m_loadTex[0];
                m_currentRect = m_loadRect[0];
                m_currentOrigin = m_loadOrigin[0];
            }
            else
            {
                // 選択されている場合
                m_currentTex = m_loadTex[1];
                m_currentRect = m_loadRect[1];
                m_currentOrigin = m_loadOrigin[1];
            }
        }



        // メニューエントリーが選択された時のイベント
        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// 「OXキー」などの操作により、メニューエントリが選択された時に
        /// 呼ばれる
        /// </summary>
        protected internal virtual void OnSelect(PlayerIndex playerIdx)
        {
            // Nothing is raised when no handler is subscribed.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIdx));
        }


        /// <summary>
        /// 更新処理。更新時間と、選択されたかどうかを渡す
        /// </summary>
        public virtual void Update(SceneMenuBase menu, bool isSelect,
                                               GameTime gameTime)
        {
            // Comparing with the previous state limits the swap to changes, so a selection held
            // for many frames costs only one SetImage.
            if (m_isPrevSelect != isSelect)
            {
                SetImage(isSelect);
                m_isPrevSelect = isSelect;
            }
        }

        /// <summary>
        /// この項目の描画。描画先のメニュー、描画時間、
        /// スプライトバッチを渡す
        /// </summary>
        public virtual void Draw(SceneMenuBase menu, GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The sprite is tinted white, unrotated, and uses the current origin as both anchor
            // and scaling pivot. m_depth is passed as the layer depth, which counts only under the
            // caller's SpriteBatch sort mode.
            spriteBatch.Draw(m_currentTex,
                            m_pos,
                            m_currentRect,
                            Color.White,
                            0,
                            m_currentOrigin,
                            m_scale,
                            SpriteEffects.None,
                            m_depth);
        }
    }
}
