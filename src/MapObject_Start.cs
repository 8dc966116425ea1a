/*
 * Map object that repeats a cycle: it sinks from depth 30 to below 20, pauses, spins once about
 * its yaw, pauses again and jumps back to depth 30. eMode holds the phase, and timer 0 measures
 * each pause and the spin. Draw renders the plain model with its own fixed light direction and
 * with colours copied from the shared effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// スタートオブジェクト クラス
    /// </summary>
    /// <remarks>
    /// 降下と回転を繰り返すマップオブジェクト
    /// </remarks>
    class MapObject_Start : MapObjectBase
    {
        /// <summary> 1フレームの回転角度 </summary>
        static readonly short ROTATE_DEGREE = 360 / 30;

        /// <summary> 回転フレーム </summary>
        static readonly int ROTATE_TIME = 360 / ROTATE_DEGREE;

        /// <summary> Z方向の深さ </summary>
        static readonly float Z_DEPTH = 30;

        /// <summary> 制限Z方向の深さ </summary>
        static readonly float LIMIT_DEPTH = 20;

        /// <summary> 状態モード </summary>
        enum eMode : int
        {
            Mode_Down = 0,
            Mode_Wait_1,
            Mode_Rotate,
            Mode_Wait_2,
            Mode_MAX,
        }
        /// <summary> 状態モード </summary>
        eMode m_eMode;

        public MapObject_Start(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = ToString();
        }


        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void SetModelData(Model model)
        {
            this.m_model = model;

            Depth = Z_DEPTH;

            m_fPitch = MathHelper.ToRadians(-60);

            // スケール設定
            m_scale_v3 = new Vector3(0.03f);

            // 状態を決めておく、降下状態
            m_eMode = eMode.Mode_Down;
        }


        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="camera">カメラ情報</param>
        /// <param name="gameTime">行動時間</param>
        public override void Update(Camera camera, GameTime gameTime)
        {
            base.Update(camera, gameTime);

            switch (m_eMode)
            {
                case eMode.Mode_Down:
                    // The object sinks 0.5 per update. Starting from 30, it passes below 20 on the
                    // 21st update, because 20.0 is not below the limit but 19.5 is.
                    Depth -= 0.5f;

                    // 制限に来たら待機する
                    if (this.Depth < LIMIT_DEPTH)
                    {
                        m_eMode = eMode.Mode_Wait_1;
                        SetTimer(0, 20);
                    }
                    break;

                case eMode.Mode_Wait_1:
                    if (CheckTimer(0) == true)
                    {
                        m_eMode = eMode.Mode_Rotate;
                        // ROTATE_TIME is 360 / 12 = 30, the ticks for a full turn at
                        // ROTATE_DEGREE, which is 360 / 30 = 12 degrees per tick.
                        SetTimer(0, ROTATE_TIME);
                    }
                    break;

                case eMode.Mode_Rotate:
                    // 回している時
                    if (CheckTimer(0) == true)
                    {
                        m_eMode = eMode.Mode_Wait_2;
                        SetTimer(0, 20);
                    }
                    // The yaw keeps growing without wrapping, and it also advances on the update
                    // in which the timer expires.
                    m_fYaw += MathHelper.ToRadians(ROTATE_DEGREE);
                    break;

                case eMode.Mode_Wait_2:
                    if (CheckTimer(0) == true)
                    {
                        m_eMode = eMode.Mode_Down;
                        // Depth jumps back to 30 to restart the cycle, while the yaw keeps its
                        // value.
                        Depth = Z_DEPTH;
                    }
                    break;
            }
        }
        

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="camera">カメラ情報</param>
        /// <param name="basicEffect">基準のエフェクト情報</param>
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            if (m_isVisible == false)
            {
                return;
            }

            BasicEffect effect;

            foreach (ModelMesh mesh in m_model.Meshes)
            {
                // エフェクト情報
                foreach (Effect meshEffect in mesh.Effects)
                {
                    effect = meshEffect as BasicEffect;

                    // 3D情報
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;
                    effect.World = m_worldMatrix;

                    // ライティング情報
                    effect.LightingEnabled = true;
                    // EnableDefaultLighting switches on three directional lights. Lights 1 and 2
                    // are then turned off and light 0 is re-aimed, so these overrides must come
                    // after the call.
                    effect.EnableDefaultLighting();
                    effect.DirectionalLight1.Enabled = false;
                    effect.DirectionalLight2.Enabled = false;
                    // The DirectionalLight object belongs to the effect, so setting its Direction
                    // changes the effect. The vector (0, 30, -300) is normalised to unit length
                    // first.
                    DirectionalLight DirLight = effect.DirectionalLight0;
                    Vector3 dirLightPos = new Vector3(0, 30, -300);
                    dirLightPos.Normalize();
                    DirLight.Direction = dirLightPos;

                    effect.DiffuseColor = basicEffect.DiffuseColor;
                    // The colours are copied after the default lighting, so the shared basicEffect
                    // values replace its defaults.
                    effect.AmbientLightColor = basicEffect.AmbientLightColor;
                    effect.SpecularColor = basicEffect.SpecularColor;
                    effect.SpecularPower = basicEffect.SpecularPower;
                }
                mesh.Draw();
            }
        }
    }
}
