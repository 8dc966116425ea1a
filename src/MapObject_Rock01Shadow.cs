/*
 * Places a shadow model beside its parent map object, on the side chosen by GameData's current
 * light direction, and turns it with a matching yaw. It also reshapes its hit box into a strip on
 * that same side. This placement runs only on an Update where the light direction differs from the
 * last one applied, so the position is not refreshed between changes. The box bounds come from two
 * static tables indexed by the integer value of the light direction.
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
    /// 岩背面影
    /// </summary>
    internal class MapObject_Rock01Shadow : MapObjectBase
    {
        /// <summary>
        /// Depth 0, while the rocks and trees that own shadows use 5 or 6.
        /// </summary>
        private static readonly float Z_DEPTH = 0.0f;
        
        // 影の当たり判定の列挙
        private static readonly Vector3[] SHADOW_MAX_LIST = new Vector3[]{ 
            new Vector3(Common.MAP_QUART_SIZE / 2.00f, Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE, 0.00f)
            , new Vector3(Common.MAP_QUART_SIZE / 2.00f, 0.00f, 0.00f)
            , new Vector3(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE, Common.MAP_QUART_SIZE / 2.00f, 0.00f)
            , new Vector3(0.00f, Common.MAP_QUART_SIZE / 2.00f, 0.00f)};
        /// <summary>
        /// MAX and MIN entries at the same index form one box. Index 0 runs from 0 to
        /// MAP_HARF_SIZE+MAP_QUART_SIZE along +Y, index 1 the same along −Y, index 2 along +X and
        /// index 3 along −X. Each box is MAP_QUART_SIZE wide across its length. The light
        /// direction's integer value must be 0 to 3 to index these tables.
        /// </summary>
        private static readonly Vector3[] SHADOW_MIN_LIST = new Vector3[]{ 
            new Vector3(-(Common.MAP_QUART_SIZE / 2.00f), 0.00f, 0.00f)
            , new Vector3(-(Common.MAP_QUART_SIZE / 2.00f), -(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), 0.00f)
            , new Vector3(0.00f, -(Common.MAP_QUART_SIZE / 2.00f), 0.00f)
            , new Vector3(-(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), -(Common.MAP_QUART_SIZE / 2.00f), 0.00f)};

        private MapObjectBase m_parentMapObjectTask;
        /// <summary>
        /// Starts as LightPosDirect_MAX, so the first Update with a parent sees a change unless the
        /// light direction itself equals that value.
        /// </summary>
        private eLightPosDirect m_ePrevLightPosDirect;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice"></param>
        public MapObject_Rock01Shadow(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();
            m_parentMapObjectTask = null;
            m_ePrevLightPosDirect = eLightPosDirect.LightPosDirect_MAX;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="model"></param>
        public override void SetModelData(Model model)
        {
            m_model = model;
            Depth = Z_DEPTH;
            m_fYaw = MathHelper.ToRadians(90.00f);
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="gameTime"></param>
        public override void Update(Camera camera, GameTime gameTime)
        {
            // Without a parent, nothing is placed and only the base update runs.
            if(m_parentMapObjectTask != null)
            {
                Vector3 parentMapPos = m_parentMapObjectTask.WorldPos;
                if(m_ePrevLightPosDirect != GameData.Instance.LightDirect)
                {
                    HitTask wkHitTask = null;
                    // Each direction sets the shadow MAP_QUART_SIZE from the parent along one
                    // axis, at Z 0, and turns it to match. North places it at +Y with 0°, South at
                    // −Y with 180°, West at +X with 90°, and East at −X with −90°.
                    switch (GameData.Instance.LightDirect)
                    {
                        case eLightPosDirect.LightPosDirect_North:
                            m_fYaw = MathHelper.ToRadians(0.00f);
                            m_worldPos = new Vector3(parentMapPos.X, parentMapPos.Y + Common.MAP_QUART_SIZE, 0.00f);
                            break;
                        case eLightPosDirect.LightPosDirect_South:
                            m_fYaw = MathHelper.ToRadians(180.00f);
                            m_worldPos = new Vector3(parentMapPos.X, parentMapPos.Y - Common.MAP_QUART_SIZE, 0.00f);
                            break;
                        case eLightPosDirect.LightPosDirect_West:
                            m_fYaw = MathHelper.ToRadians(90.00f);
                            m_worldPos = new Vector3(parentMapPos.X + Common.MAP_QUART_SIZE, parentMapPos.Y, 0.00f);
                            break;
                        case eLightPosDirect.LightPosDirect_East:
                            m_fYaw = MathHelper.ToRadians(-90.00f);
                            m_worldPos = new Vector3(parentMapPos.X - Common.MAP_QUART_SIZE, parentMapPos.Y, 0.00f);
                            break;
                    }
                    // When HitManager.Get returns null, the bounds are left unchanged. The
                    // direction is still recorded below, so those bounds are not retried until the
                    // light changes again.
                    if ((wkHitTask = HitManager.Get(m_hitTask)) != null)
                    {
                        wkHitTask.BoxMAX = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
                        wkHitTask.BoxMIN = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
                        m_hitTask = wkHitTask;
                    }
                    m_ePrevLightPosDirect = GameData.Instance.LightDirect;
                }
              
            }
            base.Update(camera, gameTime);
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="basicEffect"></param>
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            // Draws each mesh with its own effects and does not use the basicEffect argument.
            // Every mesh effect must be a BasicEffect, or the cast throws.
            if(m_isVisible != true) return;

            foreach(ModelMesh modelMesh in m_model.Meshes)
            {
                foreach(Effect currentEffect in modelMesh.Effects)
                {
                    BasicEffect be = (BasicEffect)currentEffect;
                    be.View = camera.View;
                    be.Projection = camera.Projection;
                    be.World = m_worldMatrix;
                }
                modelMesh.Draw();
            }
        }

        /// <summary>
        /// 当たり判定情報作成処理
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            // The first box follows the light direction at creation time; Update swaps it whenever
            // the direction changes.
            Vector3 maxVect = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
            Vector3 minVect = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];

            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapShadow, eHitAttr.HitAttr_None, this, new BoundingBox());
            m_hitTask.BoxMAX = maxVect;
            m_hitTask.BoxMIN = minVect;
            return m_hitTask;
        }

        public void SetParentTask(MapObjectBase parentTask)
        {
            // Must be called for Update to position the shadow at all.
            m_parentMapObjectTask = parentTask;
        }
    }
}
