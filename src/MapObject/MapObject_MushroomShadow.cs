/*
 * A shadow that follows a parent map object and turns with the light. On each Update with a parent
 * set, it compares GameData.Instance.LightDirect with the direction saved last time. When they
 * differ, it sets its yaw and a position offset from the parent along the light axis, and resizes
 * its hit box from two tables indexed by light direction. The parent link comes from
 * SetParentTask; without it, the shadow's pose and box stay as they are.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// キノコ影クラス
    /// </summary>
    class MapObject_MushroomShadow : MapObjectBase
    {
        /// <summary>表示Z座標</summary>
        static readonly float Z_DEPTH = 0.0f;

        /// <summary>親task</summary>
        MapObjectBase m_parentMapObjectTask;
        /// <summary>前回UPDATEのライトの位置方向</summary>
        eLightPosDirect m_ePrevLightPosDirect;

        /// <summary>影の最大座標リスト</summary>
        static readonly Vector3[] SHADOW_MAX_LIST = new Vector3[(int)eLightPosDirect.LightPosDirect_MAX]
        {
            // eLightPosDirect.LightPosDirect_North
            new Vector3(Common.MAP_QUART_SIZE * 0.5f, Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE, 0),
            // eLightPosDirect.LightPosDirect_South
            new Vector3(Common.MAP_QUART_SIZE * 0.5f, 0, 0),
            // eLightPosDirect.LightPosDirect_West
            new Vector3(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE, Common.MAP_QUART_SIZE * 0.5f, 0),
            // eLightPosDirect.LightPosDirect_East
            new Vector3(0, Common.MAP_QUART_SIZE * 0.5f, 0)
        };

        /// <summary>影の最小座標リスト</summary>
        static readonly Vector3[] SHADOW_MIN_LIST = new Vector3[(int)eLightPosDirect.LightPosDirect_MAX]
        {
            // eLightPosDirect.LightPosDirect_North
            new Vector3(-(Common.MAP_QUART_SIZE * 0.5f), 0, 0),
            // eLightPosDirect.LightPosDirect_South
            new Vector3(-(Common.MAP_QUART_SIZE * 0.5f), -(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), 0),
            // eLightPosDirect.LightPosDirect_West
            new Vector3(0, -(Common.MAP_QUART_SIZE * 0.5f), 0),
            // eLightPosDirect.LightPosDirect_East
            new Vector3(-(Common.MAP_HARF_SIZE + Common.MAP_QUART_SIZE), -(Common.MAP_QUART_SIZE * 0.5f), 0)
        };

        /// <summary>
        /// Constructor
        /// </summary>
        public MapObject_MushroomShadow(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();

            m_parentMapObjectTask = null;
            // LightPosDirect_MAX matches no real direction, so the first Update after a parent is
            // set always recomputes the pose and box.
            m_ePrevLightPosDirect = eLightPosDirect.LightPosDirect_MAX;
        }

        /// <summary>
        /// モデルデータ設定
        /// </summary>
        /// <param name="model"></param>
        public override void SetModelData(Model model)
        {
            m_model = model;
            this.Depth = Z_DEPTH;

            // A starting yaw only; Update replaces it once the light direction is read.
            m_fYaw = MathHelper.ToRadians(90.0f);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="camera"></param>
        public override void Update(Camera camera, GameTime gameTime)
        {
            // 親TASKが存在すれば
            if (m_parentMapObjectTask != null)
            {
                // 親TASKのワールド位置を取得
                Vector3 parent_pos = m_parentMapObjectTask.WorldPos;

                // 前回UPDATE時のライトの位置と方向を比較
                // eLightPosDirect変数が違えば、方向が変わったので影の当たり判定を更新する
                if (m_ePrevLightPosDirect != GameData.Instance.LightDirect)
                {
                    // 当たり判定タスクを作成
                    HitTask hitTask = null;

                    // ライトの方向判定
                    switch (GameData.Instance.LightDirect)
                    {
                        // North: yaw 0, with the shadow placed Common.MAP_QUART_SIZE along +Y from
                        // the parent. With MAP_QUART_SIZE 10 and MAP_HARF_SIZE 20, the box spans X
                        // -5 to 5 and Y 0 to 30, so it reaches further along +Y.
                        case eLightPosDirect.LightPosDirect_North:
                            m_fYaw = MathHelper.ToRadians(0.0f);
                            // Z is set to 0 whatever the parent's Z is.
                            m_worldPos = new Vector3(parent_pos.X, parent_pos.Y + Common.MAP_QUART_SIZE, 0); ;
                            break;

                        // South mirrors North: a -Y offset, yaw 180, and a box whose Y runs from
                        // -(MAP_HARF_SIZE + MAP_QUART_SIZE) to 0.
                        case eLightPosDirect.LightPosDirect_South:
                            m_fYaw = MathHelper.ToRadians(180.0f);
                            m_worldPos = new Vector3(parent_pos.X, parent_pos.Y - Common.MAP_QUART_SIZE, 0); ;
                            break;

                        // West and East do the same along X: West offsets +X with yaw 90 and a box
                        // reaching into +X, and East offsets -X with yaw -90 and a box reaching
                        // into -X.
                        case eLightPosDirect.LightPosDirect_West:
                            m_fYaw = MathHelper.ToRadians(90.0f);
                            m_worldPos = new Vector3(parent_pos.X + Common.MAP_QUART_SIZE, parent_pos.Y, 0); ;
                            break;

                        case eLightPosDirect.LightPosDirect_East:
                            m_fYaw = MathHelper.ToRadians(-90.0f);
                            m_worldPos = new Vector3(parent_pos.X - Common.MAP_QUART_SIZE, parent_pos.Y, 0); ;
                            break;
                    }

                    // 当たり判定タスクを取得できれば
                    if ((hitTask = HitManager.Get(m_hitTask)) != null)
                    {
                        // 当たり判定の大きさを更新する
                        hitTask.BoxMAX = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
                        // The box is refreshed only if HitManager.Get returns the task. Either way
                        // the new direction is saved below, so a missed refresh is not retried
                        // until the light changes again.
                        hitTask.BoxMIN = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
                        m_hitTask = hitTask;
                    }

                    // ライトの位置と方向を保存
                    m_ePrevLightPosDirect = GameData.Instance.LightDirect;
                }
            }

            // Base Update runs on every call, whether or not the light changed.
            base.Update(camera, gameTime);
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="basicEffect"></param>
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            // 非表示であれば処理を抜ける
            if (!m_isVisible)
            {
                return;
            }

            // モデルを描画
            foreach (ModelMesh mesh in m_model.Meshes)
            {
                // メッシュのエフェクトを参照
                foreach (Effect effect in mesh.Effects)
                {
                    // Every mesh effect must be a BasicEffect, or this cast throws; each one gets
                    // the camera's View and Projection and this object's m_worldMatrix.
                    BasicEffect basicEffects = (BasicEffect)effect;

                    basicEffects.View = camera.View;
                    basicEffects.Projection = camera.Projection;
                    basicEffects.World = m_worldMatrix;
                }
                // メッシュを描画
                mesh.Draw();
            }
        }

        /// <summary>
        /// 当たり判定タスクを生成する
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            // ライトの方向に合わせて影Boxの大きさを設定する
            Vector3 shadow_maxBox = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
            // Indexed by the current light direction, in the same North, South, West, East order
            // as the tables.
            Vector3 shadow_minBox = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];

            // 当たり判定タスクを作成
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapShadow, eHitAttr.HitAttr_None, this, new BoundingBox());

            // 当たり判定に座標を設定する
            m_hitTask.BoxMAX = shadow_maxBox;
            m_hitTask.BoxMIN = shadow_minBox;

            return m_hitTask;
        }

        /// <summary>
        /// 親task設定
        /// </summary>
        /// <param name="parentTask"></param>
        public void SetParentTask(MapObjectBase parentTask)
        {
            // Called by the parent in its SetModelData before the shadow is registered.
            m_parentMapObjectTask = parentTask;
        }
    }
}
