/*
 * A rock map object scaled 2.5, pitched −90°, with a ±MAP_QUART_SIZE box hit task. Its shadow is
 * built in the constructor. SetModelData links the shadow back to the rock and adds it to
 * MapObjectManager, so the shadow is registered only once the rock receives its model.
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
    internal class MapObject_Rock03 : MapObjectBase
    {
        private static readonly float Z_DEPTH = 5.0f;
        private MapObject_Rock03Shadow m_rock03Shadow;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice"></param>
        public MapObject_Rock03(GraphicsDevice graphicsDevice)
            :base(graphicsDevice)
        {
            m_sTaskName = this.ToString();

            // Calling SetModelData more than once hands this same instance to AddObject again.
            m_rock03Shadow = new MapObject_Rock03Shadow(graphicsDevice);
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
            m_scale_v3 = new Vector3(2.5f);

            // 影作成
            m_rock03Shadow.SetParentTask(this);
            // The parent link is set first, so the shadow can place itself from the rock's
            // position once it is updated.
            MapObjectManager.AddObject(m_rock03Shadow, eMapObjectId.MapObjectId_Rock03Shadow);
        }

        /// <summary>
        /// 当たり判定情報作成処理
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            // A cube of ±MAP_QUART_SIZE on every axis, assigned after the hit task is created.
            Vector3 maxVect = new Vector3(Common.MAP_QUART_SIZE);
            Vector3 minVect = new Vector3(-Common.MAP_QUART_SIZE);

            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapObject, eHitAttr.HitAttr_None, this, new BoundingBox());
            m_hitTask.BoxMAX = maxVect;
            m_hitTask.BoxMIN = minVect;
            return m_hitTask;
        }
    }
}
