/*
 * A map obstacle with a cube hit box that, once its model is assigned, links its own shadow object
 * to itself and registers that shadow with MapObjectManager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// キノコクラス
    /// </summary>
    class MapObject_Mushroom : MapObjectBase
    {
        /// <summary>表示Z座標</summary>
        static readonly float Z_DEPTH = 0.0f;

        /// <summary>影task</summary>
        MapObject_MushroomShadow m_mushroomShadow;

        /// <summary>
        /// Constructor
        /// </summary>
        public MapObject_Mushroom(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();

            m_mushroomShadow = new MapObject_MushroomShadow(graphicsDevice);
        }


        /// <summary>
        /// モデルデータ設定
        /// </summary>
        /// <param name="model"></param>
        public override void SetModelData(Model model)
        {
            m_model = model;
            this.Depth = Z_DEPTH;

            m_fPitch = MathHelper.ToRadians(-90.0f);

            // The shadow is linked before it is registered, so it can read this object's position
            // in its own Update.
            m_mushroomShadow.SetParentTask(this);
            MapObjectManager.AddObject(m_mushroomShadow, eMapObjectId.MapObjectId_MushroomShadow);
        }

        /// <summary>
        /// 当たり判定タスクを生成する
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            // 当たり判定で使用するBoxの大きさ
            Vector3 maxBox = new Vector3(Common.MAP_QUART_SIZE);
            // The box spans -Common.MAP_QUART_SIZE to +Common.MAP_QUART_SIZE on every axis; it is
            // passed in as an empty BoundingBox and given these extents through BoxMAX and BoxMIN.
            Vector3 minBox = new Vector3(-Common.MAP_QUART_SIZE);

            // 当たり判定タスクを作成
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapObject, eHitAttr.HitAttr_None, this, new BoundingBox());

            // 当たり判定に座標を設定する
            m_hitTask.BoxMAX = maxBox;
            m_hitTask.BoxMIN = minBox;

            return m_hitTask;
        }
    }
}
