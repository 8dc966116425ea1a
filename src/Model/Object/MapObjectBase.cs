/*
 * Base class for 3D map objects. It skips update and draw while the object is hidden and, when
 * visible, draws its model with per-object lighting. Draw gives each mesh effect the camera
 * matrices and the world matrix built by ModelObjectTask.Update. It keeps only the first default
 * light and aims it along the object's position plus the light direction of the effect passed in.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// マップオブジェクトの基底クラス
    /// すべてのマップオブジェクトはこれを継承する
    /// </summary>
    public class MapObjectBase : ModelObjectTask
    {
        // モデル
        protected Model m_model;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice">グラフィックデバイス</param>
        public MapObjectBase(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            // Draw reads m_model.Meshes without a null check, and the base SetModelData does
            // nothing. A subclass must therefore assign the model, through a SetModelData override
            // or its own LoadContent, before the first visible Draw.
            m_model = null;
            m_scale_v3 = Vector3.One;
        }

        /// <summary>
        /// モデルデータセット
        /// </summary>
        public virtual void SetModelData(Model model)
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="gameTime">ゲーム時間</param>
        public override void Update(Camera camera, GameTime gameTime)
        {
            // While the object is hidden its world matrix is not rebuilt, so it keeps its last
            // value until the object is shown again.
            if (m_isVisible == false)
            {
                return;
            }
            base.Update(camera, gameTime);
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="basicEffect">ベースエフェクト</param>
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            if (m_isVisible == false)
            {
                return;
            }

            foreach (ModelMesh mesh in m_model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;
                    effect.World = m_worldMatrix;

                    // ノーマルマップを作成してないと、スペキュラが映ってしまうから設定必要
                    effect.LightingEnabled = true;
                    effect.EnableDefaultLighting();
                    effect.DirectionalLight1.Enabled = false;
                    effect.DirectionalLight2.Enabled = false;

                    // ライトは専用のライトを用意
                    DirectionalLight directionalLight = effect.DirectionalLight0;
                    // The position is reordered to (X, Z, Y), as in ModelObjectTask.Update, so
                    // objects in different places get slightly different light angles.
                    // DirectionalLight is a class, so setting Direction on the local variable
                    // changes the effect's own light.
                    Vector3 direct = new Vector3(m_worldPos.X, m_worldPos.Z, m_worldPos.Y) + basicEffect.DirectionalLight0.Direction;
                    direct.Normalize();
                    directionalLight.Direction = direct;

                    // Material colors are copied from the effect passed in, so all map objects
                    // take the caller's color settings.
                    effect.DiffuseColor = basicEffect.DiffuseColor;
                    effect.AmbientLightColor = basicEffect.AmbientLightColor;
                    effect.SpecularColor = basicEffect.SpecularColor;
                    effect.SpecularPower = basicEffect.SpecularPower;
                }
                mesh.Draw();
            }
        }
    }
}
