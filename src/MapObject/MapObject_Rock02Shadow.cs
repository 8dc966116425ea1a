/*
 * Places a rock's shadow beside its parent map object according to GameData's light direction, and
 * keeps a MapShadow box hit area in step with it. Update does nothing but the base update until
 * SetParentTask gives a parent. After that, the shadow's yaw, position and hit box are reset on
 * the first Update and again whenever the light direction changes. CreateHitTask builds the box
 * from the light direction current at creation. Both box tables are indexed by eLightPosDirect, so
 * their order must stay North, South, West, East.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    class MapObject_Rock02Shadow : MapObjectBase
    {
        static readonly float Z_DEPTH = 0.0f;
        /// <summary>
        /// Upper box corners per light direction, indexed in eLightPosDirect order. Paired with the
        /// lower table, North spans x from -MAP_QUART_SIZE/2 to MAP_QUART_SIZE/2 and y from 0 to
        /// MAP_HARF_SIZE+MAP_QUART_SIZE. West is the same strip turned onto +X.
        /// </summary>
        static readonly Vector3[] SHADOW_MAX_LIST =
        {
            new Vector3( Common.MAP_QUART_SIZE / 2.0f, Common.MAP_HARF_SIZE+Common.MAP_QUART_SIZE, 0 ),
            new Vector3( Common.MAP_QUART_SIZE / 2.0f, 0.0f, 0 ),
            new Vector3( Common.MAP_HARF_SIZE+Common.MAP_QUART_SIZE, Common.MAP_QUART_SIZE / 2.0f, 0 ),
            new Vector3( 0.0f,  Common.MAP_QUART_SIZE / 2.0f, 0 )
        };

        /// <summary>
        /// Lower box corners, the mirror of the upper table. South spans y from
        /// -MAP_HARF_SIZE-MAP_QUART_SIZE to 0, and East spans the same length on -X.
        /// </summary>
        static readonly Vector3[] SHADOW_MIN_LIST =
        {
            new Vector3( -Common.MAP_QUART_SIZE / 2.0f,0.0f,0 ),
            new Vector3( -Common.MAP_QUART_SIZE / 2.0f,-Common.MAP_HARF_SIZE-Common.MAP_QUART_SIZE,0 ),
            new Vector3( 0.0f,-Common.MAP_QUART_SIZE / 2.0f,0 ),
            new Vector3( -Common.MAP_HARF_SIZE-Common.MAP_QUART_SIZE,-Common.MAP_QUART_SIZE / 2.0f,0 )
        };

        /// <summary>
        /// Object whose WorldPos the shadow is placed from. It stays null until SetParentTask is
        /// called.
        /// </summary>
        MapObjectBase m_parentMapObjectTask;
        /// <summary>
        /// Last light direction applied. It starts at MAX, which matches no real direction, so the
        /// first Update with a parent always applies one.
        /// </summary>
        eLightPosDirect m_ePrevLightPosDirect;

        //--------------------------------------------------------------
        //!
        //! @brief  コンストラクタ
        //!
        //! @param[in] graphicsDevice		: 表示デバイス
        //!
        //! @date	11/24/2013
        //--------------------------------------------------------------
        public MapObject_Rock02Shadow(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = ToString();
            m_parentMapObjectTask = null;
            m_ePrevLightPosDirect = eLightPosDirect.LightPosDirect_MAX;
        }

        //--------------------------------------------------------------
        //!
        //! @brief  モデルの取得
        //!
        //! @param[in] model				: モデルデータ
        //!
        //! @date   5/27/2014
        //--------------------------------------------------------------
        public override void SetModelData(Model model)
        {
            m_model = model;

            Depth = Z_DEPTH;
            // This 90 degree yaw equals the West case. Update replaces it once a parent is set.
            m_fYaw = MathHelper.ToRadians(90);
        }

        //--------------------------------------------------------------
        //!
        //! @brief 更新
        //!
        //! @param[in] camera			: カメラ
        //! @param[in] gameTime			: 共通更新パラメータ
        //!
        //! @date 5/3/2014
        //--------------------------------------------------------------
        public override void Update(Camera camera, GameTime gameTime)
        {
            if (m_parentMapObjectTask != null)
            {
                Vector3 parentWPos = m_parentMapObjectTask.WorldPos;

                // Position, yaw and box are recomputed only when the light direction changes. A
                // parent that moves afterwards is not followed until the next change.
                if (m_ePrevLightPosDirect != GameData.Instance.LightDirect)
                {
                    HitTask hitTask = null;

                    // The box tables hold four entries, so LightDirect must be one of the four
                    // real directions here. A MAX value would index past them.
                    switch (GameData.Instance.LightDirect)
                    {
                        case eLightPosDirect.LightPosDirect_North:
                            m_fYaw = MathHelper.ToRadians(0);
                            // North light moves the shadow a quarter tile toward +Y. Every case
                            // also resets Z to 0.
                            m_worldPos = new Vector3(parentWPos.X, parentWPos.Y+Common.MAP_QUART_SIZE, 0);
                            break;
                        case eLightPosDirect.LightPosDirect_South:
                            m_fYaw = MathHelper.ToRadians(180);
                            m_worldPos = new Vector3(parentWPos.X, parentWPos.Y-Common.MAP_QUART_SIZE, 0);
                            break;
                        case eLightPosDirect.LightPosDirect_West:
                            m_fYaw = MathHelper.ToRadians(90);
                            m_worldPos = new Vector3( parentWPos.X+Common.MAP_QUART_SIZE, parentWPos.Y, 0);
                            break;
                        case eLightPosDirect.LightPosDirect_East:
                            m_fYaw = MathHelper.ToRadians(-90);
                            m_worldPos = new Vector3( parentWPos.X-Common.MAP_QUART_SIZE, parentWPos.Y, 0);
                            break;
                    }

                    // The box is updated only when HitManager.Get returns a task for m_hitTask,
                    // and the returned task then replaces m_hitTask.
                    if( (hitTask = HitManager.Get(m_hitTask)) != null )
                    {
                        hitTask.BoxMAX = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
                        hitTask.BoxMIN = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
                        m_hitTask = hitTask;
                    }

                    // Recording the direction keeps this block from running again until the light
                    // changes.
                    m_ePrevLightPosDirect = GameData.Instance.LightDirect;
                }
            }

            // Runs on every call, with or without a parent.
            base.Update( camera, gameTime );
        }

        //--------------------------------------------------------------
        //!
        //! @brief 描画
        //!
        //! @param[in] camera			: カメラ
        //! @param[in] basicEffect		: ベーシックエフェクト
        //!
        //! @date  3/5/2014
        //--------------------------------------------------------------
        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            if (m_isVisible == false)
                return;

            // Unlike the star effect, only the camera matrices and world matrix are set here; the
            // mesh's lighting is left as it is.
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

        //--------------------------------------------------------------
        //!
        //! @brief 当たり判定タスク作成
        //!
        //! @param void
        //!
        //! @return HitTask	: 当たり判定タスク
        //!
        //! @date 5/3/2014
        //--------------------------------------------------------------
        public override HitTask CreateHitTask()
        {
            // Reads the light direction current at creation; Update swaps the box later when the
            // light changes.
            Vector3 boxMax = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
            Vector3 boxMin = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];

            // Creates a box task with attribute MapShadow, HitAttr_None as the second attribute
            // and an empty BoundingBox. The corners are then overwritten from the tables.
            m_hitTask = HitTask.CreateHitTaskTypeBox(
                eHitAttr.HitAttr_MapShadow,
                eHitAttr.HitAttr_None,
                this,
                new BoundingBox());
            m_hitTask.BoxMAX = boxMax;
            m_hitTask.BoxMIN = boxMin;

            return m_hitTask;
        }

        //--------------------------------------------------------------
        //!
        //! @brief 親のタスクを設定
        //!
        //! @param[in] parentTask   : 親のタスク
        //!
        //! @date 2/26/2014
        //--------------------------------------------------------------
        public void SetParentTask(MapObjectBase parentTask)
        {
            // Once this is set, the next Update positions the shadow.
            m_parentMapObjectTask = parentTask;
        }
    }
}
