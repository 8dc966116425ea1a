/*
 * A map object that owns a companion shadow object. When its model is set, it makes itself the
 * shadow's parent and registers the shadow with the map object manager. Its collision box spans
 * the same quarter-size extent on every axis in both directions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    class MapObject_GimletTurnip : MapObjectBase
    {
        private static readonly float Z_DEPTH = 0.0f;

        private MapObject_GimletShadow m_gimletShadow;

        public MapObject_GimletTurnip(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();
            m_gimletShadow = new MapObject_GimletShadow(graphicsDevice);
        }

        public override void SetModelData(Model model)
        {
            m_model = model;
            this.Depth = Z_DEPTH;
            m_fPitch = MathHelper.ToRadians(-90);

            m_gimletShadow.SetParentTask(this);
            // The shadow joins the manager here rather than in the constructor, so it is
            // registered only once this object has a model and has become its parent.
            MapObjectManager.AddObject(m_gimletShadow, eMapObjectId.MapObjectId_GimletShadow);
        }

        public override HitTask CreateHitTask()
        {
            Vector3 max = new Vector3(Common.MAP_QUART_SIZE);
            Vector3 min = new Vector3(-Common.MAP_QUART_SIZE);

            m_hitTask = HitTask.CreateHitTaskTypeBox(
                eHitAttr.HitAttr_MapObject,
                eHitAttr.HitAttr_None,
                this, new BoundingBox());
            m_hitTask.BoxMAX = max;
            m_hitTask.BoxMIN = min;
            return m_hitTask;
        }

    }
}
