/*
 * A static rock map object. It sets its model's depth and tilt and registers a box hit area with a
 * map-object attribute and a target attribute of None. It adds no hit reaction of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    /// <summary>
    /// マップオブジェクト　岩石の種類00
    /// </summary>
    class MapObject_Rock00 : MapObjectBase
    {
        #region 定数
        /// <summary>
        /// Depth 0, unlike the gold leaf's 4.
        /// </summary>
        static private readonly float Z_DEPTH = 0.0f;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice">描画用のグラフィックデバイス</param>
        public MapObject_Rock00(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();
        }

        #endregion

        #region オーバーライドメソッド
        /// <summary>
        /// モデルデータのセット
        /// </summary>
        /// <param name="model"></param>
        public override void SetModelData(Model model)
        {
            m_model = model;

            Depth = Z_DEPTH;
            // Tilts the model by -90 degrees, stored as about -1.571 radians. No scale is set
            // here.
            m_fPitch = MathHelper.ToRadians(-90.0f);
        }

        /// <summary>
        /// あたり判定データの作成
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            Vector3 max = new Vector3(Common.MAP_QUART_SIZE);
            Vector3 min = new Vector3(-Common.MAP_QUART_SIZE);

            // Same ±MAP_QUART_SIZE cube as the gold leaf. The extents are kept in BoxMAX and
            // BoxMIN, not in the empty BoundingBox.
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapObject, eHitAttr.HitAttr_None, this, new BoundingBox());
            m_hitTask.BoxMAX = max;
            m_hitTask.BoxMIN = min;

            return m_hitTask;
        }

        #endregion
    }
}
