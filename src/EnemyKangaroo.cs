/*
 * Enemy actor that walks in one of four directions and turns to the next direction whenever it
 * runs into a map object. In the Move state, Update adds the per-step move vector. In the Rotate
 * state, it steps the yaw until timer 0 ends the turn. In the Damage state, it blinks and then
 * removes itself after a needle hit. CalcHit switches the state on each hit. The shadow effect it
 * sets (unlit drawing, half speed) is undone at the end of every Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNAnimation;
using XNAnimation.Controllers;

namespace Belsatia
{
    /// <summary>
    ///  アクターEnemyKangaroo
    /// </summary>
    /// <remarks>
    ///  モデルデータを用いて３Ｄ空間上に描画対象物を描画する
    /// </remarks>
    public class EnemyKangaroo : ActorBase
    {
        /// <summary> 回転スピード </summary>
        static readonly short ROTATE_SPEED = 2;

        /// <summary> 移動スピード </summary>
        static readonly float MOVE_SPEED = 0.3f;

        /// <summary>
        ///  コンストラクター
        /// </summary>
        /// <param name="graphicsDevice"> グラフィックスデバイス </param>
        public EnemyKangaroo(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)        
        {
            this.m_sTaskName = this.ToString();
        }


        /// <summary>
        /// モデルデータを登録する
        /// </summary>
        /// <param name="model"> モデルデータ </param>
        public override void SetModelData(SkinnedModel model)
        {
            this.m_model = model;

            this.m_animationController = new AnimationController(this.m_model.SkeletonBones);
            SetAnimationData("Take 001");

            // スケール設定
            m_scale_v3 = new Vector3(Common.ENEMY_SCALE);

            // Speed is set before ChangeMoveDirect because the step is scaled by m_fSpeed; for
            // example, 0.3 with the -90° entry gives (-0.3, 0). m_nRotateSpeed must also be set
            // before any turn, since CalcRotateStanby divides by it.
            m_fSpeed = MOVE_SPEED;

            // 動作方向を決める
            SetMoveDirect(this.m_eMoveDirect);
            ChangeMoveDirect(this.m_eMoveDirect);

            // 回転スピードを決める
            this.m_nRotateSpeed = ROTATE_SPEED;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public override void Update(Camera camera, GameTime gameTime)
        {
            switch (m_eMoveState)
            {
                // 移動状態
                case eActoreMoveState.ActoreMoveState_Move:
                    {
                        // Advances by the step from ChangeMoveDirect; Z stays unchanged.
                        m_worldPos = new Vector3(m_worldPos.X + m_moveVct.X, m_worldPos.Y + m_moveVct.Y, m_worldPos.Z);
                    }
                    break;

                // 回転状態
                case eActoreMoveState.ActoreMoveState_Rotate:
                    // 回転終了
                    if (CheckTimer(0) == true)
                    {
                        // When the turn ends, the step is recomputed for the new direction and the
                        // turn sign goes back to +1.
                        ChangeMoveDirect(this.m_eMoveDirect);
                        this.m_eMoveState = eActoreMoveState.ActoreMoveState_Move;
                        m_nRotateDirect = 1;
                    }
                    else
                    {
                        // 回転中
                        m_nDirectDegree += (short)(m_nRotateSpeed * m_nRotateDirect);
                        // Each tick turns m_nRotateSpeed degrees in the chosen sign, for example
                        // 2° per tick under the 45-tick timer of a 90° turn. The degree is passed
                        // through Common.CalcDegree and the yaw is rebuilt from it.
                        m_nDirectDegree = Common.CalcDegree(m_nDirectDegree);
                        m_fYaw = MathHelper.ToRadians(m_nDirectDegree);
                    }
                    break;

                case eActoreMoveState.ActoreMoveState_Damage:

                    // 終了
                    if (CheckTimer(0) == true)
                    {
                        // When the 60-tick damage timer ends, the task is killed; the blink check
                        // below still runs in this same update.
                        KillTask();
                    }
                    // 点滅
                    if (CheckTimer(1) == true)
                    {
                        // Timer 1 toggles visibility every 5 ticks, with the first toggle after
                        // the 4 set on the hit, so the enemy blinks during the damage time.
                        SetTimer(1, 5);
                        if (m_isVisible == true)
                        {
                            m_isVisible = false;
                        }
                        else
                        {
                            m_isVisible = true;
                        }
                    }
                    break;

                case eActoreMoveState.ActoreMoveState_Damaged:    
                    // なにもしない
                    break;

                case eActoreMoveState.ActoreMoveState_Goal:
                    break;

                case eActoreMoveState.ActoreMoveState_GoalEnd:
                    // なにもしない
                    break;

                case eActoreMoveState.ActoreMoveState_Stop:
                    // なにもしない
                    break;
            }

            // アニメーションの更新
            base.Update(camera, gameTime);

            // 影フラグを戻す
            m_isShadow = false;
            // Resets the shadow effect to full speed and a recomputed step. A halved step set by a
            // MapShadow hit before this Update is used by the Move step above and then replaced
            // here.
            m_fSpeed = MOVE_SPEED;
            ChangeMoveDirect(this.m_eMoveDirect);
        }


        /// <summary>
        /// 当たり判定の作成
        /// </summary>
        public override HitTask CreateHitTask()
        {
            Vector3 maxVct = new Vector3(Common.MAP_QUART_SIZE);
            Vector3 minVct = new Vector3(-Common.MAP_QUART_SIZE);

            // 当たり判定生成
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_Enemy, eHitAttr.HitAttr_KangarooHit, this, new BoundingBox());
            m_hitTask.BoxMAX = maxVct;
            m_hitTask.BoxMIN = minVct;

            return (m_hitTask);
        }


        /// <summary>
        /// 当たり判定計算
        /// </summary>
        /// <param name="srcHitTask"> 自身の当たり判定矩形情報 </param>
        /// <param name="dstHitTask"> 他者の当たり判定矩形情報 </param>
        public override void CalcHit(HitTask srcHitTask, HitTask dstHitTask)
        {
            switch (dstHitTask.HitAttr)
            {
                case eHitAttr.HitAttr_MapObject:
                    SetRotateState();   // 回転状態にする
                    break;

                case eHitAttr.HitAttr_Needle:
                    // Timer 0 sets the length of the damage state and timer 1 the blink interval;
                    // Update reads both.
                    m_eMoveState = eActoreMoveState.ActoreMoveState_Damage;     // ダメージ状態にする
                    m_hitTask.IsVisible = false;    // 当たり判定を消す
                    SetTimer(0, 60);                // 動作時間
                    SetTimer(1, 4);                 // フレーム数
                    break;
            

                case eHitAttr.HitAttr_Player:
                    // プレイヤーと当たったら、止まる
                    m_eMoveState = eActoreMoveState.ActoreMoveState_Stop;
                    break;

                case eHitAttr.HitAttr_MapShadow:
                    m_isShadow = true;
                    // Half speed is 0.15, and it takes effect at once through the recomputed step.
                    m_fSpeed = MOVE_SPEED / 2.0f;
                    ChangeMoveDirect(this.m_eMoveDirect);
                    break;
            }
        }


        /// <summary>
        /// 回転状態にする
        /// </summary>
        private void SetRotateState()
        {
            // 位置を戻す
            m_worldPos = new Vector3(m_worldPos.X - m_moveVct.X, m_worldPos.Y - m_moveVct.Y, m_worldPos.Z);
            
            // 回転
            this.m_eMoveState = eActoreMoveState.ActoreMoveState_Rotate;
            // The last step is undone first so the actor backs out of the object it hit. The next
            // direction is the next enum value, wrapping to North at ActorMoveDirect_MAX.
            // CalcRotateStanby gets the new degree while m_nDirectDegree still holds the old one.
            int newDirect = (int)this.m_eMoveDirect;
            newDirect++;
            if ((int)eActorMoveDirect.ActorMoveDirect_MAX <= newDirect)
            {
                newDirect = (int)eActorMoveDirect.ActorMoveDirect_North;
            }
            short newDirectDegree = DIRECT_DEGREE_TBL[newDirect];

            CalcRotateStanby(newDirectDegree);
            // The enum changes as the turn starts while the yaw catches up in Update. Update's
            // end-of-frame ChangeMoveDirect therefore already aims the step the new way, but the
            // step is only applied once the state is back to Move.
            this.m_eMoveDirect = (eActorMoveDirect)newDirect;
        }
    }
}
