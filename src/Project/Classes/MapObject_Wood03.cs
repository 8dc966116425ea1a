/*
 * Sets up a static scenery model at depth 0 and builds its collision volume. SetModelData stores
 * the model and orients it. CreateHitTask builds an axis-aligned box hit task tagged as a map
 * object, keeps it in m_hitTask and returns it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    class MapObject_Wood03 : MapObjectBase
    {
        //==============================================================================
        // 定数定義
        //==============================================================================
        static private readonly float Z_DEPTH = 0.0f;

        //-----------------------------------------------------------------------------
        // Name : MapObject_Wood03() (constructor)
        // Desc : コンストラクタ
        //-----------------------------------------------------------------------------
        public MapObject_Wood03(GraphicsDevice graphicsDevice) 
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
            // Turns the model a quarter turn about the pitch axis.
            m_fPitch = MathHelper.ToRadians(-90.0f);
        }

        //-----------------------------------------------------------------------------
        // Name : CreateHitTask()
        // Desc : HitTaskを生成
        //-----------------------------------------------------------------------------
        public override HitTask CreateHitTask()
        {
            // モデルのAABB作成

            Vector3 pMax = new Vector3(Common.MAP_QUART_SIZE);
            // The box is a cube centered on the origin with half-size MAP_QUART_SIZE on every
            // axis, so each edge is twice that constant.
            Vector3 pMin = new Vector3(-Common.MAP_QUART_SIZE);

            // AABB
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapObject,
                eHitAttr.HitAttr_None, this, new BoundingBox());
            // An empty BoundingBox is passed at creation and the real corners are written right
            // after, so the task's box is only meaningful once both assignments have run.
            m_hitTask.BoxMAX = pMax;
            m_hitTask.BoxMIN = pMin;

            return m_hitTask;
        }
    }
}
