/*
 * A flat shadow model tied to a parent map object. When the global light direction changes, it
 * turns, moves to a set offset from the parent and resizes its MapShadow hit box to the bounds for
 * that direction. Without a parent set through SetParentTask, it keeps its starting place and box.
 * CreateHitTask, which MapObjectManager calls when the object is added, builds the box from the
 * direction current at that moment.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// Entry i of both bound tables is used when (int)LightDirect equals i, so the tables must
    /// follow the enum's order; their comments mark it as north, south, west, east. With MAP_SIZE
    /// 8, the north box runs from (-1, 0, 0) to (1, 6, 0), 2 wide and 6 long toward +Y. South
    /// mirrors it toward -Y, west spans 0..6 on X and east spans -6..0, each 2 wide.
    /// </summary>
    internal class MapObject_GimletShadow : MapObjectBase
    {
        // Z深度
        private static readonly float Z_DEPTH = 0.0f;

        // 影のMAX座標リスト
        private static readonly Vector3[] SHADOW_MAX_LIST =
        new Vector3[4]
        {
            // 北
            new Vector3(Common.MAP_QUART_SIZE / 2.0f, Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE, 0.0f),

            // 南
            new Vector3(Common.MAP_QUART_SIZE / 2.0f, 0.0f, 0.0f),

            // 西
            new Vector3(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE, Common.MAP_QUART_SIZE / 2.0f, 0.0f),

            // 東
            new Vector3(0.0f, Common.MAP_QUART_SIZE / 2.0f, 0),
        };

        // 影のMIN座標リスト
        private static readonly Vector3[] SHADOW_MIN_LIST =
        new Vector3[4]
        {
            // 北
            new Vector3(-(Common.MAP_QUART_SIZE / 2.0f), 0.0f, 0.0f),

            // 南
            new Vector3(-(Common.MAP_QUART_SIZE / 2.0f), -(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), 0.0f),

            // 西
            new Vector3(0.0f, -(Common.MAP_QUART_SIZE / 2.0f), 0.0f),

            // 東
            new Vector3(-(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), -(Common.MAP_QUART_SIZE / 2.0f), 0.0f),
        };

        // 親タスク
        private MapObjectBase m_parentMapObjectTask;

        // 遷移前のライト方向
        private eLightPosDirect m_ePrevLightPosDirect;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice">グラフィックデバイス</param>
        public MapObject_GimletShadow(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = ToString();

            m_parentMapObjectTask = null;
            // Starts at the MAX value, which no real direction equals, so the first Update with a
            // parent always places the shadow.
            m_ePrevLightPosDirect = eLightPosDirect.LightPosDirect_MAX;
        }

        /// <summary>
        /// モデルデータセット
        /// </summary>
        public override void SetModelData(Model model)
        {
            m_model = model;
            this.Depth = Z_DEPTH;
            // Starts at 90 degrees, the same yaw Update uses for west.
            m_fYaw = MathHelper.ToRadians(90);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="gameTime">ゲーム時間</param>
        public override void Update(Camera camera, GameTime gameTime)
        {
            if (m_parentMapObjectTask != null)
            {
                Vector3 t_parentPos = m_parentMapObjectTask.WorldPos;

                // 光の向き変わったらしょ位置変更
                if (m_ePrevLightPosDirect != GameData.Instance.LightDirect)
                {
                    HitTask t_pHit = null;

                    // The parent's position is read only when the direction changes, so the offset
                    // is taken from where the parent was at that moment. Each offset is
                    // MAP_QUART_SIZE (2): north puts the shadow at parent Y + 2 with yaw 0, south
                    // at Y - 2 with yaw 180, west at X + 2 with yaw 90, east at X - 2 with yaw
                    // -90.
                    switch (GameData.Instance.LightDirect)
                    {
                        // 北向き
                        case eLightPosDirect.LightPosDirect_North:
                            m_fYaw = MathHelper.ToRadians(0);
                            m_worldPos = new Vector3(t_parentPos.X, t_parentPos.Y + Common.MAP_QUART_SIZE, 0.0f);
                            break;

                        // 南向き
                        case eLightPosDirect.LightPosDirect_South:
                            m_fYaw = MathHelper.ToRadians(180);
                            m_worldPos = new Vector3(t_parentPos.X, t_parentPos.Y - Common.MAP_QUART_SIZE, 0.0f);
                            break;

                        // 西向き
                        case eLightPosDirect.LightPosDirect_West:
                            m_fYaw = MathHelper.ToRadians(90);
                            m_worldPos = new Vector3(t_parentPos.X + Common.MAP_QUART_SIZE, t_parentPos.Y, 0.0f);
                            break;

                        // 東向き
                        case eLightPosDirect.LightPosDirect_East:
                            m_fYaw = MathHelper.ToRadians(-90);
                            m_worldPos = new Vector3(t_parentPos.X - Common.MAP_QUART_SIZE, t_parentPos.Y, 0.0f);
                            break;
                    }

                    // The box is resized only if HitManager still returns the hit task. The
                    // direction is stored either way, so if the task is gone no resize is tried
                    // again for this direction.
                    if ((t_pHit = HitManager.Get(m_hitTask)) != null)
                    {
                        t_pHit.BoxMAX = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
                        t_pHit.BoxMIN = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
                        m_hitTask = t_pHit;
                    }

                    m_ePrevLightPosDirect = GameData.Instance.LightDirect;
                }
            }

            // 基本更新
            base.Update(camera, gameTime);
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="basicEffect">ベースエフェクト</param>
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            if (m_isVisible == false)
            {
                return;
            }

            // Sets only the three matrices and leaves lighting and colors as already stored on the
            // model's effects, which are shared by every object using the same model id.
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
        /// ヒットタスク生成
        /// </summary>
        /// <returns>生成したHitTask</returns>
        public override HitTask CreateHitTask()
        {
            // LightDirect must already be a valid direction here, because it indexes the bound
            // tables. The empty BoundingBox passed in is replaced by the two assignments below.
            Vector3 t_boxMax = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
            Vector3 t_boxMin = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapShadow, eHitAttr.HitAttr_None, this, new BoundingBox());
            m_hitTask.BoxMAX = t_boxMax;
            m_hitTask.BoxMIN = t_boxMin;
            return m_hitTask;
        }

        /// <summary>
        /// 親タスクをセット
        /// </summary>
        /// <param name="parentTask">親タスク</param>
        public void SetParentTask(MapObjectBase parentTask)
        {
            m_parentMapObjectTask = parentTask;
        }
    }
}
