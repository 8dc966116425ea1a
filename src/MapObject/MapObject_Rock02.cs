/*
 * Another rock obstacle built like the first: it is scaled by 3, has a cube hit box, and owns a
 * shadow object that it links and registers with MapObjectManager when its model is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// 岩２クラス
    /// </summary>
    class MapObject_Rock02 : MapObjectBase
    {
        /// <summary>表示Z座標</summary>
        static readonly float Z_DEPTH = 0.0f;

        /// <summary>影task</summary>
        MapObject_Rock02Shadow m_rock02Shadow;

        /// <summary>
        /// Constructor
        /// </summary>
        public MapObject_Rock02(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();

            // The shadow exists from construction but is tied to this rock and entered into
            // MapObjectManager only in SetModelData.
            m_rock02Shadow = new MapObject_Rock02Shadow(graphicsDevice);
        }

        /// <summary>
        /// モデルデータ設定
        /// </summary>
        /// <param name="model"></param>
        public override void SetModelData(Model model)
        {
            m_model = model;
            this.Depth = Z_DEPTH;

            // The pitch and scale are set first; the shadow reads only this rock's world position.
            m_fPitch = MathHelper.ToRadians(-90.0f);

            m_scale_v3 = new Vector3(3.0f);

            // 親TASKの設定
            m_rock02Shadow.SetParentTask(this);
            // EntryTask
            MapObjectManager.AddObject(m_rock02Shadow, eMapObjectId.MapObjectId_Rock02Shadow);
        }

        /// <summary>
        /// 当たり判定タスクを生成する
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            // 当たり判定で使用するBoxの大きさ
            Vector3 maxBox = new Vector3(Common.MAP_QUART_SIZE);
            // The hit box extents are ±Common.MAP_QUART_SIZE on every axis, written after the task
            // is created from an empty BoundingBox.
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
