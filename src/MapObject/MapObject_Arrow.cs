/*
 * A 3D arrow marker that starts hidden, is shown at a chosen map position facing one of four
 * directions through SetDispArrow, and is hidden again through SetUnDispArrow. Its hit sphere
 * carries the arrow hit attribute, and its visibility is kept in step with the model's.
 * CreateHitTask must run before either display method, because both write to m_hitTask.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
    /// <summary>
    /// 矢印オブジェクトクラス
    /// </summary>
    class MapObject_Arrow : MapObjectBase
    {
        /// <summary>表示Z座標</summary>
        static readonly float Z_DEPTH = 1.0f;

        /// <summary>
        /// Constructor
        /// </summary>
        public MapObject_Arrow(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_isVisible = false;

            m_sTaskName = this.ToString();
        }

        /// <summary>
        /// モデルデータの読み込み
        /// </summary>
        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            // モデルデータの読み込み
            m_model = content.Load<Model>("model/system/direct/yazirusi_01");

            // 大きさの設定
            m_scale_v3 = new Vector3(10.0f, 10.0f, 10.0f);

            // 表示Z座標
            this.Depth = Z_DEPTH;
        }

        /// <summary>
        /// 当たり判定タスクを生成する
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            // 当たり判定タスクを作成
            BoundingSphere boundingSphere = new BoundingSphere(m_worldPos, Common.MAP_QUART_SIZE);

            m_hitTask = HitTask.CreateHitTaskTypeShpere(eHitAttr.HitAttr_Arrow, eHitAttr.HitAttr_None, this, boundingSphere);
            // Copies the current hidden state, so a newly created sphere stays invisible until
            // SetDispArrow is called.
            m_hitTask.IsVisible = m_isVisible;

            return m_hitTask;
        }

        /// <summary>
        /// 矢印の表示
        /// </summary>
        /// <param name="arrowDirect"></param>
        /// <param name="pos"></param>
        public void SetDispArrow(eArrowDirect arrowDirect, Vector3 pos)
        {
            // 回転処理
            switch (arrowDirect)
            {
                //Q.Uメッシュ用の回転処理
                case eArrowDirect.ArrowDirect_UP:
                    // Each case sets both the model's yaw and the movement direction stored in
                    // m_nArrowMoveDirect; UP turns the model 180 degrees and maps to North.
                    m_fYaw = MathHelper.ToRadians(180.0f);
                    m_nArrowMoveDirect = (int)eActorMoveDirect.ActorMoveDirect_North;
                    break;
                case eArrowDirect.ArrowDirect_DOWN:
                    m_fYaw = MathHelper.ToRadians(0.0f);
                    m_nArrowMoveDirect = (int)eActorMoveDirect.ActorMoveDirect_South;
                    break;
                case eArrowDirect.ArrowDirect_LEFT:
                    m_fYaw = MathHelper.ToRadians(-90.0f);
                    m_nArrowMoveDirect = (int)eActorMoveDirect.ActorMoveDirect_West;
                    break;
                case eArrowDirect.ArrowDirect_RIGHT:
                    m_fYaw = MathHelper.ToRadians(90.0f);
                    m_nArrowMoveDirect = (int)eActorMoveDirect.ActorMoveDirect_East;
                    break;

                // Any other value keeps the yaw and direction from the previous call while still
                // moving and showing the arrow.
                default:
                    break;
            }

            //位置情報を更新
            m_worldPos = pos;

            //行列群の作成
            Matrix translationMatrix = Matrix.CreateTranslation(new Vector3(m_worldPos.X, m_worldPos.Z, m_worldPos.Y));
            // The translation just built swaps axes: map Y goes to world Z and map Z to world Y,
            // so pos (3, 5, 1) is placed at (3, 1, 5).
            Matrix rotationMatrix = Matrix.CreateFromYawPitchRoll(m_fYaw, m_fPitch, m_fRoll);
            // The world matrix built next applies scale, then rotation, then translation, because
            // XNA multiplies row vectors.
            Matrix scaleMatrix = Matrix.CreateScale(m_scale_v3);

            //ワールド行列を計算
            m_worldMatrix = scaleMatrix * rotationMatrix * translationMatrix;

            m_isVisible = true;

            // 当たり判定タスクの表示フラグも設定
            m_hitTask.IsVisible = m_isVisible;
        }

        /// <summary>
        /// 表示を非表示にする
        /// </summary>
        public void SetUnDispArrow()
        {
            // Only visibility changes here; position, yaw and direction stay as the last
            // SetDispArrow set them.
            m_isVisible = false;

            // 当たり判定タスクの表示フラグも設定
            m_hitTask.IsVisible = m_isVisible;
        }
    }
}
