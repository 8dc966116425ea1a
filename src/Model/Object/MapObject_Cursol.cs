/*
 * A 3D cursor model that loads its own mesh, floats at depth 5 and moves across the map plane with
 * the first player's left thumbstick.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// マップ上のカーソル
    /// </summary>
    internal class MapObject_Cursol : MapObjectBase
    {
        // カーソル移動速度
        private static readonly float MOVE_SPEED = 1.0f;

        // Z深度
        private static readonly float Z_DEPTH = 5.0f;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice">グラフィックデバイス</param>
        public MapObject_Cursol(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = ToString();
        }

        /// <summary>
        /// コンテンツ読み込み
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            // モデル
            m_model = content.Load<Model>("model/system/cursol/ka-soru");

            // モデルスケール
            m_scale_v3 = new Vector3(9.5f);

            // Z深度
            this.Depth = Z_DEPTH;
        }

        /// <summary>
        /// 入力
        /// </summary>
        /// <param name="input">入力デバイス</param>
        public void HandleInput(ControllerManager input)
        {
            // Each call adds the stick value times MOVE_SPEED, so movement is per call with no
            // time scaling. World Y is the second map axis, which ModelObjectTask.Update turns
            // into the 3D Z axis.
            m_worldPos.X += input.GamePadPlayerOneProp.GamePadData.THUMBSTICK_LEFT_X * MOVE_SPEED;
            m_worldPos.Y += input.GamePadPlayerOneProp.GamePadData.THUMBSTICK_LEFT_Y * MOVE_SPEED;
        }
    }
}
