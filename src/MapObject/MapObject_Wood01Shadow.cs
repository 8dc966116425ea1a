/*
 * A shadow object that follows a parent map object and turns to match the global light direction.
 * After a parent is set, each update that sees a new direction picks a yaw and offsets the shadow
 * a quarter tile from the parent on that side. It then resizes its registered hit box from two
 * tables indexed by direction. CreateHitTask builds the box from the same tables, and drawing
 * combines the stored world matrix with the camera's view and projection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    class MapObject_Wood01Shadow : MapObjectBase
    {
        private static readonly float Z_DEPTH = 0.0f;
        /// <summary>
        /// Both tables are indexed by (int)GameData.Instance.LightDirect, so their entry order has
        /// to line up with the enum's values; SHADOW_MIN_LIST follows the same order.
        /// </summary>
        private static readonly Vector3[] SHADOW_MAX_LIST =
        {
            new Vector3(Common.MAP_QUART_SIZE/2, Common.MAP_HARF_SIZE+Common.MAP_QUART_SIZE, 0),//北
            new Vector3(Common.MAP_QUART_SIZE/2, 0, 0),                 //南
            new Vector3(Common.MAP_HARF_SIZE+Common.MAP_QUART_SIZE, Common.MAP_QUART_SIZE/2, 0),   //西
            new Vector3(0, Common.MAP_QUART_SIZE/2, 0),//東
        };

        private static readonly Vector3[] SHADOW_MIN_LIST =
        {  
            new Vector3(-Common.MAP_QUART_SIZE/2, 0, 0),                 //北
            new Vector3(-Common.MAP_QUART_SIZE / 2, -(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), 0),//南
            new Vector3(0, -Common.MAP_QUART_SIZE / 2, 0),                  //西
            new Vector3(-(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), -Common.MAP_QUART_SIZE / 2, 0),//東
        };

        // 親タスクの参照
        private MapObjectBase m_parentMapObjectTask;

        //前に来た光の方向
        private eLightPosDirect m_ePrevLightPosDirect;

        public MapObject_Wood01Shadow(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();
            m_parentMapObjectTask = null;

            // Starting at MAX means the first update with a parent sees a change for any of the
            // four directions, so the shadow gets placed.
            m_ePrevLightPosDirect = eLightPosDirect.LightPosDirect_MAX;
        }

        public override void SetModelData(Model model)
        {
            m_model = model;
            this.Depth = Z_DEPTH;
            m_fYaw = MathHelper.ToRadians(90);
        }

        public override void Update(Camera camera, GameTime gameTime)
        {
            //親の位置から影の位置を決める
            if(m_parentMapObjectTask != null)
            {
                Vector3 parentPos = m_parentMapObjectTask.WorldPos;

                // Placement and the hit box are redone only when the direction changes, and the
                // parent's position is read only then, so a parent that moves under unchanged
                // light leaves the shadow where it was.
                if(m_ePrevLightPosDirect != GameData.Instance.LightDirect)
                {
                    HitTask hitTask = null;
                    switch(GameData.Instance.LightDirect)
                    {
                        case eLightPosDirect.LightPosDirect_North:
                            m_fYaw = MathHelper.ToRadians(0);
                            // Z is set to 0 in every case, whatever the parent's Z.
                            m_worldPos = new Vector3(parentPos.X, parentPos.Y+Common.MAP_QUART_SIZE, 0);
                            break;

                        case eLightPosDirect.LightPosDirect_South:
                            m_fYaw = MathHelper.ToRadians(180);
                            m_worldPos = new Vector3(parentPos.X, parentPos.Y-Common.MAP_QUART_SIZE, 0);
                            break;

                        case eLightPosDirect.LightPosDirect_West:
                            m_fYaw = MathHelper.ToRadians(90);
                            m_worldPos = new Vector3(parentPos.X+Common.MAP_QUART_SIZE, parentPos.Y, 0);
                            break;
                                 
                        case eLightPosDirect.LightPosDirect_East:
                            m_fYaw = MathHelper.ToRadians(-90);
                            m_worldPos = new Vector3(parentPos.X - Common.MAP_QUART_SIZE, parentPos.Y, 0);
                            break;
                    }
                    // The box is resized only while HitManager still returns a task for m_hitTask;
                    // otherwise the old extents stay, yet the direction is still recorded as
                    // handled.
                    if ((hitTask = HitManager.Get(m_hitTask)) != null)
                    {
                        hitTask.BoxMAX = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
                        hitTask.BoxMIN = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
                        m_hitTask = hitTask;
                    }
                    m_ePrevLightPosDirect = GameData.Instance.LightDirect;
                }
            }

            base.Update(camera, gameTime);

        }

        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            if(m_isVisible == false)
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
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Extents come from the light direction current at creation time, so the box starts out
        /// matching that table entry until Update sees a change.
        /// </summary>
        public override HitTask CreateHitTask()
        {
            Vector3 max = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
            Vector3 min = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];

            m_hitTask = HitTask.CreateHitTaskTypeBox(
                eHitAttr.HitAttr_MapShadow,
                eHitAttr.HitAttr_None,
                this, new BoundingBox());
            m_hitTask.BoxMAX = max;
            m_hitTask.BoxMIN = min;
            return m_hitTask;
        }

        public void SetParentTask(MapObjectBase parentTask)
        {
            m_parentMapObjectTask = parentTask;
        }

    }
}
