/*
 * Draws a spinning star model as a map effect. SetModelData sets its depth, a 45 degree pitch and
 * a scale of 3 on each axis. Each Update turns the yaw by 6 degrees before running the base
 * update. Draw renders every mesh lit by values copied from the shared BasicEffect, with its own
 * yellowish diffuse colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    class ActorEffectStar : MapObjectBase
    {
        /// <summary>
        /// Applied to Depth in SetModelData.
        /// </summary>
        static readonly float Z_DEPTH = 15.0f;

        //--------------------------------------------------------------
        //!
        //! @brief  コンストラクタ
        //!
        //! @param[in] graphicsDevice		: 表示デバイス
        //!
        //! @date	11/24/2013
        //--------------------------------------------------------------
        public ActorEffectStar( GraphicsDevice graphicsDevice )
            : base( graphicsDevice )
        {
            m_sTaskName = ToString();
        }

        //--------------------------------------------------------------
        //!
        //! @brief  モデルの取得
        //!
        //! @param[in] model				: モデルデータ
        //!
        //! @date   5/27/2014
        //--------------------------------------------------------------
        public override void SetModelData(Model model)
        {
            m_model = model;

            Depth = Z_DEPTH;

            m_fPitch = MathHelper.ToRadians(45);
            m_scale_v3 = new Vector3(3,3,3);
        }

        //--------------------------------------------------------------
        //!
        //! @brief 更新
        //!
        //! @param[in] camera			: カメラ
        //! @param[in] gameTime			: 共通更新パラメータ
        //!
        //! @date 5/3/2014
        //--------------------------------------------------------------
        public override void Update( Camera camera, GameTime gameTime )
        {
            // At 6 degrees per call, one full turn takes 60 updates. The base Update runs after
            // the new yaw is set.
            m_fYaw -= MathHelper.ToRadians(6);

            base.Update( camera, gameTime );
        }

        //--------------------------------------------------------------
        //!
        //! @brief 描画
        //!
        //! @param[in] camera			: カメラ
        //! @param[in] basicEffect		: ベーシックエフェクト
        //!
        //! @date  3/5/2014
        //--------------------------------------------------------------
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            // A hidden star skips drawing entirely.
            if (m_isVisible == false)
			{
                return;
			}

            // Relies on SetModelData having set m_model beforehand.
            foreach (ModelMesh mesh in m_model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.View       = camera.View;
                    effect.Projection = camera.Projection;
                    effect.World      = m_worldMatrix;

                    effect.LightingEnabled = true;

                    // In XNA, DirectionalLight is a class, so setting fields on this local changes
                    // the effect's own light.
                    DirectionalLight light = effect.DirectionalLight0;

                    light.Enabled = true;
                    light.DiffuseColor = basicEffect.DirectionalLight0.DiffuseColor;
                    light.SpecularColor = basicEffect.DirectionalLight0.SpecularColor;
                    // The world position is taken with Y and Z swapped, and the shared light
                    // direction is offset by it. The resulting direction therefore depends on
                    // where the star stands.
                    Vector3 pos = new Vector3( m_worldPos.X, m_worldPos.Z, m_worldPos.Y);
                    light.Direction = pos + basicEffect.DirectionalLight0.Direction;

                    // Diffuse (1, 1, 0.5) tints the star yellow. The other colour terms come from
                    // basicEffect so the star matches the scene's lighting.
                    effect.DiffuseColor = new Vector3(1.0f, 1.0f, 0.5f);
                    effect.AmbientLightColor = basicEffect.AmbientLightColor;
                    effect.SpecularColor = basicEffect.SpecularColor;
                    effect.SpecularPower = basicEffect.SpecularPower;
                    
                }

                mesh.Draw();
            }
        }
    }
}
