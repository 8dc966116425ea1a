/*
 * Animates a goal marker model in a repeating cycle and draws it with custom lighting.
 * SetModelData restarts the cycle. After that, each Update advances a four-step state machine: the
 * model sinks from depth 30 until it is below 20, waits, spins about the yaw axis, waits again,
 * then jumps back to depth 30. Both waits and the spin are timed on timer slot 0. Draw copies the
 * camera matrices, the world matrix and a shared effect's material colors into every mesh effect
 * before drawing each mesh.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    class MapObject_Goal : MapObjectBase
    {
        private enum eMode
        {
            Mode_Down = 0,
            Mode_Wait_1,
            Mode_Rotate,
            Mode_Wait_2,
            Mode_MAX,
        };

        //==============================================================================
        // 定数定義
        //==============================================================================
        static private readonly short ROTATE_DEGREE = 12;    // 1フレーム当たりの度数
        /// <summary>
        /// The spin length is chosen so that length times the per-update step makes a full turn:
        /// 360 / 12 = 30.
        /// </summary>
        static private readonly int ROTATE_TIME = (360 / ROTATE_DEGREE);
        static private readonly float Z_DEPTH = 30.0f;    // ZのPush位置
        /// <summary>
        /// Starting from 30 and dropping 0.5 per Update, depth first falls below this on the 21st
        /// call, at 19.5.
        /// </summary>
        static private readonly float LIMIT_DEPTH = 20.0f;    // 落下の下限位置

        private eMode m_eMode;

        //-----------------------------------------------------------------------------
        // Name : MapObject_Goal() (constructor)
        // Desc : コンストラクタ
        //-----------------------------------------------------------------------------
        public MapObject_Goal(GraphicsDevice graphicsDevice) 
            : base(graphicsDevice)
        {
            m_sTaskName = ToString();
        }

        //-----------------------------------------------------------------------------
        // Name : SetModelData()
        // Desc : モデルデータをセット
        //-----------------------------------------------------------------------------
        public override void SetModelData(Model model)
        {
            m_model = model;

            Depth = Z_DEPTH;
            // Yaw is not reset here, so each spin starts from whatever heading the previous spins
            // left.
            m_fPitch = MathHelper.ToRadians(-60.0f);

            m_scale_v3 = new Vector3(0.03f);

            // Assigning a model restarts the cycle at the sinking phase.
            m_eMode = eMode.Mode_Down;
        }

        //-----------------------------------------------------------------------------
        // Name : Update()
        // Desc : 更新処理
        //-----------------------------------------------------------------------------
        public override void Update(Camera camera, GameTime gameTime)
        {
            base.Update(camera, gameTime);

            switch(m_eMode)
            {
                default:
                    break;

                // 落下
                case eMode.Mode_Down:
                    Depth -= 0.5f;
                    if(Depth < LIMIT_DEPTH)
                    {
                        m_eMode = eMode.Mode_Wait_1;
                        // Each transition re-arms the shared slot 0 with the length of the next
                        // phase.
                        SetTimer(0, 20);
                    }
                    break;

                case eMode.Mode_Wait_1:
                    if( CheckTimer(0))
                    {
                        m_eMode = eMode.Mode_Rotate;
                        SetTimer(0, ROTATE_TIME);
                        break;
                    }
                    break;

                case eMode.Mode_Rotate:
                    if( CheckTimer(0))
                    {
                        m_eMode = eMode.Mode_Wait_2;
                        SetTimer(0, 20);
                    }

                    // This sits after the timer check, so the yaw also advances on the update that
                    // ends the spin.
                    m_fYaw += MathHelper.ToRadians(ROTATE_DEGREE);
                    break;

                case eMode.Mode_Wait_2:
                    if (CheckTimer(0))
                    {
                        m_eMode = eMode.Mode_Down;
                        // Restoring the start depth is what lets the sinking phase run again.
                        Depth = Z_DEPTH;
                    }
                    break;
            }
        }

        //-----------------------------------------------------------------------------
        // Name : Draw( Camera )
        // Desc : 描画
        //-----------------------------------------------------------------------------
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            // Visibleフラグがtrueじゃないと計算しない
            if (!m_isVisible) return;

            // Model Draw
            foreach (ModelMesh modelMesh in m_model.Meshes)
            {
                foreach (Effect effect in modelMesh.Effects)
                {
                    // The cast throws InvalidCastException if a mesh uses any effect type other
                    // than BasicEffect.
                    BasicEffect basicEff = (BasicEffect)effect;
                    basicEff.View = camera.View;
                    basicEff.Projection = camera.Projection;
                    basicEff.World = m_worldMatrix;

                    basicEff.LightingEnabled = true;
                    // EnableDefaultLighting turns on three lights; lights 1 and 2 are then
                    // switched off so that only light 0, redirected below, lights the model.
                    basicEff.EnableDefaultLighting();
                    //Lightの制御
                    basicEff.DirectionalLight1.Enabled = false;
                    basicEff.DirectionalLight2.Enabled = false;

                    DirectionalLight dl = basicEff.DirectionalLight0;

                    Vector3 lightDirection = new Vector3(0.0f, 30.0f, -300.0f);
                    // Normalizing (0, 30, -300) gives a direction mostly along -Z, tilted about
                    // 5.7 degrees toward +Y.
                    lightDirection.Normalize();

                    dl.Direction = lightDirection;

                    // Material colors come from the caller's effect, so the scene decides the
                    // goal's shading while the lighting is fixed here.
                    basicEff.DiffuseColor = basicEffect.DiffuseColor; // Diffuse 拡散色
                    basicEff.AmbientLightColor = basicEffect.AmbientLightColor; // Ambient 環境光色
                    basicEff.SpecularColor = basicEffect.SpecularColor; // Specular 鏡面反射色
                    basicEff.SpecularPower = basicEffect.SpecularPower; // Specular 鏡面反射の強さ
                }
                modelMesh.Draw();
            }
        }
    }
}
