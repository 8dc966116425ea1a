/*
 * Enemy actor that stays in place and, while in the Move state, fires a needle straight ahead at a
 * fixed interval. StartMove arms timer 0. Each time the timer expires in Update, it is rearmed and
 * a MapObject_Needle is created one MAP_SIZE ahead along the yaw, then registered directly with
 * MapObjectManager. A player hit switches the bee to Stop, which ends the firing, and a map-shadow
 * hit on the bee's own row or column marks it to be drawn unlit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNAnimation;
using XNAnimation.Controllers;


namespace Belsatia
{
    /// <summary>
    ///  アクターEnemyBeeクラス
    /// </summary>
    /// <remarks>
    ///  アクターオブジェクトを投げてくる
    /// </remarks>
    public class EnemyBee : ActorBase
    {
        /// <summary> グラフィックスデバイス </summary>
        GraphicsDevice m_graphicsDevice;

        /// <summary>
        /// Interval between needles in timer ticks: 60 * 3 = 180.
        /// </summary>
        static readonly short ATTACK_TIMER = 60 * 3;
        public EnemyBee(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            this.m_sTaskName = this.ToString();
            // Kept because each needle it creates needs the device.
            this.m_graphicsDevice = graphicsDevice;
        }


        public override void SetModelData(SkinnedModel model)
        {
            this.m_model = model;

            this.m_animationController = new AnimationController(this.m_model.SkeletonBones);
            SetAnimationData("Take 001");

            // スケール設定
            m_scale_v3 = new Vector3(Common.ENEMY_SCALE);
            Depth = 0.5f;
        }


        public override void Update(Camera camera, GameTime gameTime)
        {
            switch (m_eMoveState)
            {
                case eActoreMoveState.ActoreMoveState_Move:
                    // The timer is rearmed before the needle is created, so the next needle comes
                    // one full interval later.
                    if (CheckTimer(0) == true)
                    {
                        // 移動アクターを介さずに、登録する
                        SetTimer(0, ATTACK_TIMER);
                        MapObject_Needle mapObject = new MapObject_Needle(m_graphicsDevice);
                        float shotAngle = m_fYaw;

                        mapObject.SetMove(shotAngle);

                        // The offset uses the same convention as ChangeMoveDirect: sine for X,
                        // cosine for Y. With yaw 0, the needle starts MAP_SIZE along +Y from the
                        // bee. Z gets no offset.
                        Vector3 v3Add = new Vector3((float)System.Math.Sin(shotAngle) * Common.MAP_SIZE, 
                                                    (float)System.Math.Cos(shotAngle) * Common.MAP_SIZE, 0.0f);
                        mapObject.Yaw = m_fYaw;
                        mapObject.WorldPos = v3Add + m_worldPos;
                        mapObject.ParentTask = this;
                        MapObjectManager.AddObject(mapObject, eMapObjectId.MapObjectId_Needle);
                    }
                    break;

                case eActoreMoveState.ActoreMoveState_Stop:
                    // 何もしない
                    break;
            }
            base.Update(camera, gameTime);
        }


        public override HitTask CreateHitTask()
        {
            // The hit box spans ±MAP_QUART_SIZE on every axis around the actor, and it reacts to
            // the player attribute.
            Vector3 maxVct = new Vector3(Common.MAP_QUART_SIZE);
            Vector3 minVct = new Vector3(-Common.MAP_QUART_SIZE);

            // 当たり判定生成
            m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_Enemy, eHitAttr.HitAttr_Player, this, new BoundingBox());
            m_hitTask.BoxMAX = maxVct;
            m_hitTask.BoxMIN = minVct;

            return (m_hitTask);
        }


        public override void CalcHit(HitTask srcHitTask, HitTask dstHitTask)
        {
            switch (dstHitTask.HitAttr)
            {
                case eHitAttr.HitAttr_Player:
                    // プレイヤーと当たったら、止まる
                    m_eMoveState = eActoreMoveState.ActoreMoveState_Stop;
                    break;

                case eHitAttr.HitAttr_MapShadow:
                    MapObjectBase mapObj;

                    mapObj = (MapObjectBase)dstHitTask.Task;

                    Vector2 srcPos;
                    Vector2 dstPos;

                    // Positions are truncated to whole units. The shadow counts only when the
                    // checked coordinate matches: Y when facing north or south, X when facing west
                    // or east. Example: a bee at (3.7, 5.2) facing north and a shadow at (8.0,
                    // 5.9) both truncate to Y 5, so the bee is shadowed.
                    srcPos = new Vector2((int)m_worldPos.X, (int)m_worldPos.Y);
                    dstPos = new Vector2((int)mapObj.WorldPos.X, (int)mapObj.WorldPos.Y);

                    switch (m_eMoveDirect)
                    {
                        case eActorMoveDirect.ActorMoveDirect_North:
                        case eActorMoveDirect.ActorMoveDirect_South:
                            if ((int)srcPos.Y != (int)dstPos.Y)
                            {
                                return;
                            }
                            break;

                        case eActorMoveDirect.ActorMoveDirect_West:
                        case eActorMoveDirect.ActorMoveDirect_East:
                            if ((int)srcPos.X != (int)dstPos.X)
                            {
                                return;
                            }
                            break;
                    }

                    m_isShadow = true;
                    break;
            }
        }

        public override void StartMove()
        {
            base.StartMove();
            // Arming timer 0 here delays the first needle by a full ATTACK_TIMER after the start.
            SetTimer(0, ATTACK_TIMER);
        }
    }
}
