/*
 * Base task for objects drawn as 3D models. It stores position, yaw, pitch, roll and scale, and on
 * each Update combines them into the world matrix that subclass Draw methods hand to their
 * effects. Draw does nothing here; subclasses supply it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// ３Ｄモデルを扱うタスク
    /// ３Ｄ上のオブジェクトはすべてこれを継承する
    /// </summary>
    public class ModelObjectTask : ObjectTask
    {
        // ワールド座標
        protected Vector3 m_worldPos;

        // ワールド行列
        protected Matrix m_worldMatrix;

        // モデルの向き回転正面方向を軸とした回転
        protected float m_fPitch;

        // モデルの向き回転真上方向を軸とした回転
        protected float m_fYaw;

        // モデルの向きX方向を軸とした回転
        protected float m_fRoll;

        // スケール
        protected Vector3 m_scale_v3;

        // ビューポート
        private Viewport m_viewPort;

        // ビュー行列
        private Matrix m_view;

        // カメラの距離
        private float m_fDistance;

        /// <summary>
        /// プロパティ
        /// </summary>
        public Vector3 WorldPos
        {
            get { return m_worldPos; }
            set { m_worldPos = value; }
        }

        public Vector3 Scale3D
        {
            get { return m_scale_v3; }
            set { m_scale_v3 = value; }
        }

        public float Pitch
        {
            get { return m_fPitch; }
            set { m_fPitch = value; }
        }

        public float Yaw
        {
            get { return m_fYaw; }
            set { m_fYaw = value; }
        }

        public float Roll
        {
            get { return m_fRoll; }
            set { m_fRoll = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice">グラフィックデバイス</param>
        public ModelObjectTask(GraphicsDevice graphicsDevice)
        {
            // m_scale_v3 is not set here, so it starts as Vector3.Zero, which shrinks the model to
            // a point until a subclass sets it; MapObjectBase sets it to One.
            m_worldPos = Vector3.Zero;
            m_worldMatrix = Matrix.Identity;
            m_fPitch = m_fYaw = m_fRoll = 0.0f;
            m_viewPort = graphicsDevice.Viewport;
            m_fDistance = Common.CAMERA_FAR_DISTANCE;
			m_view = Matrix.CreateLookAt(new Vector3(0.0f, m_fDistance, 0.0f),
					Vector3.Zero, Vector3.Up);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="gameTime">ゲーム時間</param>
        public virtual void Update(Camera camera, GameTime gameTime)
        {
            // Depth overwrites whatever Z was set. X, Z, Y are then reordered so map X/Y lie on
            // the 3D X/Z plane and Depth becomes the height on the up axis. For example, position
            // (3, 4) with Depth 5 translates to (3, 5, 4).
            m_worldPos.Z = Depth;

            Vector3 t_direct = new Vector3(m_worldPos.X, m_worldPos.Z, m_worldPos.Y);
            Matrix t_transWorld = Matrix.CreateTranslation(t_direct);
            // CreateFromYawPitchRoll turns yaw about Y, pitch about X and roll about Z.
            Matrix t_rot = Matrix.CreateFromYawPitchRoll(m_fYaw, m_fPitch, m_fRoll);
            Matrix t_scale = Matrix.CreateScale(m_scale_v3);
            // With XNA's row-vector convention this scales first, then rotates about the model's
            // own origin, then translates. In the reverse order the object would rotate around the
            // world origin.
            m_worldMatrix = t_scale * t_rot * t_transWorld;

            // 基本アップデート処理
            base.Update();
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="camera">カメラ</param>
        public virtual void Draw(Camera camera, BasicEffect basicEffect)
        {
        }

        /// <summary>
        /// タッチ座標をワールド座標に変換する
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="pos">タッチ座標</param>
        private void CalcWorldPos(Camera camera, Vector2 pos)
        {
            Vector3 tPos = new Vector3(pos.X, pos.Y, 0.0f);

            m_viewPort.Unproject(tPos, camera.Projection, m_view, Matrix.Identity);
        }
    }
}
