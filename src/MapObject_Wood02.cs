/*
 * A second tree map object with no shadow. SetModelData stores the model with depth 5 and a −90°
 * pitch, and CreateHitTask gives it a box of ±MAP_QUART_SIZE on each axis. Unlike
 * MapObject_Wood01, it registers nothing with MapObjectManager.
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

namespace Belsatia
{
    internal class MapObject_Wood02 : MapObjectBase
    {
        private static readonly float Z_DEPTH = 5.0f;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice"></param>
        public MapObject_Wood02(GraphicsDevice graphicsDevice)
            :base(graphicsDevice)
        {
            m_sTaskName = this.ToString();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void SetModelData(Model model)
        {
            m_model = model;
            Depth = Z_DEPTH;
            // The same −90° pitch used by the rock and trunk models.
            m_fPitch = MathHelper.ToRadians(-90.00f);
        }

        /// <summary>
        /// 当たり判定情報作成処理
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            Vector3 maxVect = new Vector3(Common.MAP_QUART_SIZE);
            Vector3 minVect = new Vector3(-Common.MAP_QUART_SIZE);

            // Uses the HitAttr_MapObject and HitAttr_None pair, as the rock and trunk boxes do.
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapObject, eHitAttr.HitAttr_None, this, new BoundingBox());
            m_hitTask.BoxMAX = maxVect;
            m_hitTask.BoxMIN = minVect;
            return m_hitTask;
        }
    }
}
