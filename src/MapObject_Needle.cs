/*
 * A needle projectile. SetMove gives it a velocity of 0.75 units per Update along an angle, and
 * Update applies that velocity while the game is in the OnGame or OnGameWait state. The needle is
 * removed once it leaves the area of ±200 in X and ±100 in Y. Its small box hit task destroys it
 * on any contact except with the task stored as ParentTask.
 */
using System;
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

namespace Belsatia
{
    internal class MapObject_Needle : MapObjectBase
    {
        private static readonly float Z_DEPTH = 5.0f;

        private Vector2 m_moveVct;
        private float m_fSpeed;
        /// <summary>
        /// The object that fired this needle; CalcHit ignores hits against it.
        /// </summary>
        private ObjectTask m_parentTask;

        public ObjectTask ParentTask
        {
            get { return m_parentTask; }
            set { m_parentTask = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphicsDevice"></param>
        public MapObject_Needle(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();
            // SetMove overwrites this speed. Without a SetMove call the velocity stays zero.
            m_fSpeed = 0.50f;
            m_moveVct = Vector2.Zero;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="model"></param>
        public override void SetModelData(Model model)
        {
            m_model = model;
            Depth = Z_DEPTH;
            m_fPitch = MathHelper.ToRadians(90.00f);
            m_scale_v3 = new Vector3(25);
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="gameTime"></param>
        public override void Update(Camera camera, GameTime gameTime)
        {
            if((GameData.Instance.GameState == eGameState.GameState_OnGame)
                ||(GameData.Instance.GameState == eGameState.GameState_OnGameWait)
                )
            {
                // Moves one velocity step per Update call; the step is not scaled by elapsed time.
                m_worldPos = new Vector3(m_worldPos.X + m_moveVct.X, m_worldPos.Y + m_moveVct.Y, m_worldPos.Z);
            }

            // 画面外に出たら削除
            if(m_worldPos.X > 200 || m_worldPos.X < -200 || m_worldPos.Y > 100 || m_worldPos.Y < -100)
            {
                KillTask();
            }

            base.Update(camera, gameTime);
        }

        public void SetMove(float fRadian)
        {
            m_fSpeed = 0.75f;
            // Sine gives X and cosine gives Y, so angle 0 points along +Y. For example, a fRadian
            // of π/2 gives (0.75, about 0).
            m_moveVct.X = (float)Math.Sin(fRadian) * m_fSpeed;
            m_moveVct.Y = (float)Math.Cos(fRadian) * m_fSpeed;
            // Near-zero components left over from floating-point sin and cos are snapped to 0, so
            // axis-aligned shots move exactly along one axis.
            if (Math.Abs(m_moveVct.X) < 0.001f) m_moveVct.X = 0.0f;
            if (Math.Abs(m_moveVct.Y) < 0.001f) m_moveVct.Y = 0.0f;
        }

        /// <summary>
        /// 当たり判定情報作成処理
        /// </summary>
        /// <returns></returns>
        public override HitTask CreateHitTask()
        {
            Vector3 maxVect = new Vector3(Common.MODEL_HIT_SIZE_SMALL);
            Vector3 minVect = new Vector3(-Common.MODEL_HIT_SIZE_SMALL);

            // The box is filled in after creation through BoxMAX and BoxMIN, as
            // ±MODEL_HIT_SIZE_SMALL on every axis.
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_Needle, eHitAttr.HitAttr_NeedleHit, this, new BoundingBox());
            m_hitTask.BoxMAX = maxVect;
            m_hitTask.BoxMIN = minVect;
            return m_hitTask;
        }

        public override void CalcHit(HitTask srcHitTask, HitTask dstHitTask)
        {
            // 自分が発射した針なら弾きます
            if (ParentTask == dstHitTask.Task) return;

            // Reached for any contact other than the shooter, and the needle is destroyed.
            KillTask();
        }
    }
}
