/*
 * Builds and holds a camera's view and projection matrices for 3D drawing. The constructor fixes
 * the projection from the viewport's aspect ratio and builds a first view from the given position
 * and offset. Callers change the pitch, yaw and roll angles through the properties, in degrees.
 * The view only changes when Update runs: it rotates the stored base direction and the world up
 * vector by those angles and rebuilds the look-at matrix.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
    /// <summary>
    /// カメラクラス
    /// </summary>
    public class Camera
    {
        #region フィールド

        Vector3 m_basePos;		    // カメラの位置
        Vector3 m_pos;		        // カメラの位置
        Vector3 m_up;		        // 上ベクトル（カメラの向きをきめるやつ）
        
        /// <summary>
        /// Unrotated look offset. Update always rotates from this value, not from the last result,
        /// so the angles are absolute rather than adding up each frame.
        /// </summary>
        Vector3 m_baseLookDir;	    // 注視ベクトル
        /// <summary>
        /// Offset from the position to the point looked at, after the current rotation.
        /// </summary>
        Vector3 m_lookDir;		    // 注視ベクトル

        Vector3 m_lookAt;           // 注視点

        Matrix m_viewMatrix;		// ビュー行列
        Matrix m_projectionMatrix;	// プロジェクション行列

        /// <summary>
        /// Length of the constructor's position vector, measured from the world origin. Nothing
        /// updates it afterwards.
        /// </summary>
        float m_fDistance;          // カメラ中心との距離

        /// <summary>
        /// The three angles are stored in degrees and converted to radians only inside Update.
        /// </summary>
        float m_fPitch;	            // ピッチ
        float m_fYaw;	            // ヨー
        float m_fRoll;	            // ロール

        #endregion

        #region プロパティ

        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 Pos
        {
            get { return m_pos; }
        }

        /// <summary>
        /// 上ベクトル
        /// </summary>
        public Vector3 Up
        {
            get { return m_up; }
        }

        /// <summary>
        /// 注視ベクトル
        /// </summary>
        public Vector3 Direct
        {
            get { return m_lookDir; }
        }

        /// <summary>
        /// 注視点
        /// </summary>
        public Vector3 LookAt
        {
            get { return m_lookAt; }
        }

        /// <summary>
        /// ビュー行列
        /// </summary>
        public Matrix View
        {
            get { return m_viewMatrix; }
        }

        /// <summary>
        /// プロジェクション行列
        /// </summary>
        public Matrix Projection
        {
            get { return m_projectionMatrix; }
        }

        /// <summary>
        /// カメラの中心からの距離
        /// </summary>
        public float Distance
        {
            get { return m_fDistance; }
        }

        /// <summary>
        /// ピッチ取得・設定
        /// </summary>
        public float Pitch
        {
            get { return m_fPitch; }
            // Setting an angle has no visible effect until Update rebuilds the view matrix.
            set { m_fPitch = value; }
        }

        /// <summary>
        /// ヨー取得・設定
        /// </summary>
        public float Yaw
        {
            get { return m_fYaw; }
            set { m_fYaw = value; }
        }

        /// <summary>
        /// ロール取得・設定
        /// </summary>
        public float Roll
        {
            get { return m_fRoll; }
            set { m_fRoll = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pos">カメラ位置</param>
        /// <param name="targetPos">注視点</param>
        /// <param name="graphicsDevice">キャラクター画像描画するための構造体</param>
        public Camera(Vector3 pos, Vector3 targetPos, GraphicsDevice graphicsDevice)
        {
            // The targetPos argument is used as an offset from pos, not as a world point. The
            // look-at point is pos + targetPos: for example, pos (0,3,4) and offset (0,0,-1) look
            // at (0,3,3), and the distance is sqrt(9+16) = 5.
            m_basePos       = m_pos             = pos;        // カメラ固有値
            m_baseLookDir   = m_lookDir         = targetPos;  // 相対位置
            m_up            = new Vector3(0, 1, 0);           // 上ベクトルは今回固定

            // 角度は基本的にゼロから。
            m_fPitch = m_fYaw = m_fRoll = 0.0f;

            // 注視点の計算
            m_lookAt = m_pos + m_lookDir;

            // ビュー行列を作成
            m_viewMatrix = Matrix.CreateLookAt(m_pos, m_lookAt, m_up);

            // プロジェクション行列を作成
            float aspectRatio = graphicsDevice.Viewport.AspectRatio;
            // 45-degree vertical field of view. The aspect ratio is read once here, so a later
            // viewport resize leaves the projection unchanged.
            m_projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45.0f),
                aspectRatio, 
                Common.CAMERA_NEAR_DISTANCE, 
                Common.CAMERA_FAR_DISTANCE);

            // それぞれの軸の距離からカメラ中心との距離を求める
            m_fDistance = (float)System.Math.Sqrt(pos.X * pos.X + pos.Y * pos.Y + pos.Z * pos.Z);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // 向きベクトルを回転させる行列を作る
            Quaternion rotation = Quaternion.CreateFromYawPitchRoll(
                MathHelper.ToRadians(m_fYaw),
                MathHelper.ToRadians(m_fPitch),
                MathHelper.ToRadians(m_fRoll));

            // As an example, yaw 90 with a base direction of (0,0,-1) turns the look offset to
            // about (-1,0,0). The up vector is also rotated from the world up each time, so roll
            // tilts the view. The position never changes here.
            Matrix rotationMat = Matrix.CreateFromQuaternion(rotation);

            // 行列でカメラの方向ベクトルを回す
            m_lookDir = Vector3.Transform(m_baseLookDir, rotationMat);

            // 行列でカメラの上ベクトルを回す
            m_up = Vector3.Transform(Vector3.Up, rotationMat);

            // 注視点の計算
            m_lookAt = m_pos + m_lookDir;

            // ビュー行列を作成
            m_viewMatrix = Matrix.CreateLookAt(m_pos, m_lookAt, m_up);
        }
        #endregion
    }
}
