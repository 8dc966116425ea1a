/*
 * A tree trunk map object pitched −90°, with a ±MAP_QUART_SIZE box hit task. It owns a shadow
 * object created in its constructor. SetModelData links that shadow to the trunk and adds it to
 * MapObjectManager under the Tree01 shadow id. Update only defers to MapObjectBase.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XNAnimation;
using XNAnimation.Controllers;
using XNAnimation.Effects;
using Belsatia;

namespace Belsatia
{
    /// <summary>
    /// 木の幹
    /// </summary>
    internal class MapObject_Wood01 : MapObjectBase
    {
        private static readonly float Z_DEPTH = 6.0f;
        private MapObject_Wood01Shadow m_woodShadow;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice"></param>
        public MapObject_Wood01(GraphicsDevice graphicsDevice)
            :base(graphicsDevice)
        {
            // The shadow is created alongside the trunk but is not registered until SetModelData.
            m_sTaskName = this.ToString();

            // 影オブジェクトタスク作成
            m_woodShadow = new MapObject_Wood01Shadow(graphicsDevice);
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="model"></param>
        public override void SetModelData(Model model)
        {
            m_model = model;
            Depth = Z_DEPTH;
            m_fPitch = MathHelper.ToRadians(-90.00f);

            // 影作成
            m_woodShadow.SetParentTask(this);
            // Registered under MapObjectId_Tree01Shadow. Each SetModelData call adds this same
            // shadow instance again, after its parent has been set.
            MapObjectManager.AddObject(m_woodShadow, eMapObjectId.MapObjectId_Tree01Shadow);
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="gameTime"></param>
        public override void Update(Camera camera, GameTime gameTime)
        {
            // Adds nothing beyond MapObjectBase.Update.
            base.Update(camera, gameTime);
        }

        /// <summary>
        /// 当たり判定情報作成処理
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            // Same cube as the other map objects, ±MAP_QUART_SIZE on every axis, filled in after
            // the task is created.
            Vector3 maxVect = new Vector3(Common.MAP_QUART_SIZE);
            Vector3 minVect = new Vector3(-Common.MAP_QUART_SIZE);

            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapObject, eHitAttr.HitAttr_None, this, new BoundingBox());
            m_hitTask.BoxMAX = maxVect;
            m_hitTask.BoxMIN = minVect;
            return m_hitTask;
        }
    }
}
