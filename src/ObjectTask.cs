/*
 * A base sprite object that keeps a texture, a source rectangle, position, origin, scale,
 * rotation, depth, alpha and visibility, and draws them through a SpriteBatch. Subclasses override
 * LoadContent, Update, Draw, CreateHitTask and CalcHit, and should call the base Update so the
 * four frame timers keep counting. A timer is armed with SetTimer, counts down once per Update,
 * and is polled with CheckTimer, which reports its end only once. The kill flag is set here but
 * the object is not removed here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// ２Ｄスプライトを扱うタスク
    /// 画面上のオブジェクトはすべてこれを継承する
    /// </summary>
    public class ObjectTask
    {
        /// <summary>タイマーの数</summary>
        private static readonly short TIMER_MAX = 4;

        // テクスチャ
        protected Texture2D m_tex;
        // 切り取り矩形
        protected Rectangle m_rect;
        // 座標
        protected Vector2 m_pos;
        // 原点
        protected Vector2 m_origin;
        // 拡縮
        protected Vector2 m_scale;
        // 回転
        protected float m_fRadian;
        // 深さ
        protected float m_fDepth;
        // アルファ値
        protected byte m_uAlpha;
        // 表示フラグ
        protected bool m_isVisible;
        // 破棄フラグ
        protected bool m_isKill;
        // タスク名
        protected string m_sTaskName;
        // 当たり判定
        protected HitTask m_hitTask;
        // 他のタスクへ公開する矢印の移動方向（eActorMoveDirect）
        public int m_nArrowMoveDirect;

        // フレームタイマー（-1:停止）
        private int[] m_nTimer;

        /// <summary>
        /// プロパティ
        /// </summary>
        public Texture2D Texture
        {
            get { return m_tex; }
            set
            {
                // The value must not be null, because its Width and Height are read on the next
                // line.
                m_tex = value;
                // Setting Texture resets Rect to the whole image, so a sub-rectangle has to be set
                // after Texture, not before.
                m_rect = new Rectangle(0, 0, m_tex.Width, m_tex.Height);
            }
        }

        public Rectangle Rect
        {
            get { return m_rect; }
            set { m_rect = value; }
        }

        public Vector2 Pos
        {
            get { return m_pos; }
            set { m_pos = value; }
        }

        public Vector2 Origin
        {
            get { return m_origin; }
            set { m_origin = value; }
        }

        public Vector2 Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public float Radian
        {
            get { return m_fRadian; }
            set { m_fRadian = value; }
        }

        public float Depth
        {
            get { return m_fDepth; }
            set { m_fDepth = value; }
        }

        public byte Alpha
        {
            get { return m_uAlpha; }
            set { m_uAlpha = value; }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set { m_isVisible = value; }
        }

        public bool IsKill
        {
            get { return m_isKill; }
            set { m_isKill = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ObjectTask()
        {
            // Scale starts at one, because a zero vector would draw nothing.
            m_scale = Vector2.One;
            m_uAlpha = 255;
            m_isVisible = true;
            m_isKill = false;
            m_nTimer = new int[TIMER_MAX];
            for (short i = 0; i < TIMER_MAX; i++)
            {
                // A timer at -1 is stopped: Update leaves it alone and CheckTimer never reports
                // it.
                m_nTimer[i] = -1;
            }
        }

        /// <summary>
        /// ロード
        /// </summary>
        public virtual void LoadContent(ContentManager content)
        {
        }

        /// <summary>
        /// 更新（タイマーを進める）
        /// </summary>
        public virtual void Update()
        {
            for (short i = 0; i < TIMER_MAX; i++)
            {
                // Only positive counts go down, so a timer halts at 0 and waits for CheckTimer.
                // For example, SetTimer(0, 3) reaches 0 after three Updates.
                if (m_nTimer[i] > 0)
                {
                    m_nTimer[i]--;
                }
            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // An invisible object, or one with no texture loaded yet, draws nothing.
            if (m_isVisible == false || m_tex == null)
            {
                return;
            }
            // A white tint keeps the texture's own colours, so the only change is opacity from
            // m_uAlpha.
            spriteBatch.Draw(m_tex, m_pos, m_rect, new Color(255, 255, 255, (int)m_uAlpha), m_fRadian, m_origin, m_scale, SpriteEffects.None, m_fDepth);
        }

        /// <summary>
        /// タスクを破棄する
        /// </summary>
        public void KillTask()
        {
            // This only raises the flag read through IsKill.
            m_isKill = true;
        }

        /// <summary>
        /// タイマーを設定する
        /// </summary>
        /// <param name="index">タイマー番号</param>
        /// <param name="frame">フレーム数</param>
        public void SetTimer(int index, int frame)
        {
            // The index must be below TIMER_MAX (0 to 3). A frame of 0 reports at the next
            // CheckTimer without any Update. Any other negative value never counts down and never
            // reports.
            m_nTimer[index] = frame;
        }

        /// <summary>
        /// タイマーが終わったか（終わったら一度だけtrue）
        /// </summary>
        /// <param name="index">タイマー番号</param>
        public bool CheckTimer(int index)
        {
            if (m_nTimer[index] == 0)
            {
                // Setting the timer back to -1 makes a finished timer report true only once.
                m_nTimer[index] = -1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 当たり判定を生成する
        /// </summary>
        public virtual HitTask CreateHitTask()
        {
            // Returns m_hitTask as it is, which stays null unless a subclass assigns it.
            return m_hitTask;
        }

        /// <summary>
        /// 当たり判定(相手にあたった)
        /// </summary>
        public virtual void CalcHit(HitTask srcHitTask, HitTask dstHitTask)
        {
        }
    }
}
