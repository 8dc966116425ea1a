using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Belsatia
{
    //--------------------------------------------------------------------
    //enum定義
    
    //! 移動方向
    public enum eActorMoveDirect
	{
        ActorMoveDirect_North,      //!< ファティの移動方向　北
        ActorMoveDirect_West,       //!< ファティの移動方向　西
        ActorMoveDirect_South,      //!< ファティの移動方向　南
        ActorMoveDirect_East,       //!< ファティの移動方向　東
        /// <summary>
        /// Count sentinel, not a direction: real directions are 0 to 3, so new directions go above
        /// this entry to keep it usable as a loop bound or array size.
        /// </summary>
        ActorMoveDirect_MAX,        //!< ファティの移動方向　MAX
    }

    //! 移動状態
    public enum eActoreMoveState
	{
        ActoreMoveState_Move,       //!< ファティの移動状態　移動中
        ActoreMoveState_Rotate,     //!< ファティの移動状態　回転中
        ActoreMoveState_Damage,     //!< ファティの移動状態　ダメージ
        ActoreMoveState_Damaged,    //!< ファティの移動状態　被ダメージ
        ActoreMoveState_Goal,       //!< ファティの移動状態　ゴールへの移動
        ActoreMoveState_GoalEnd,    //!< ファティの移動状態　移動後の状態
        ActoreMoveState_Stop,       //!< ファティの移動状態　静止中
        ActoreMoveState_MAX,        //!< ファティの状態　MAX
    }

    //! アクター種別
    public enum eActorId
	{
        ActorId_Fati,               //!< Actor種別   ファティ

        ActorId_Bee,                //!< Actor種別   弱敵(蜂)
        ActorId_Kangaroo,           //!< Actor種別   中(カンガルー)
        ActorId_Plaria,             //!< Actor種別   強敵(プラリア)    

        /// <summary>
        /// Counts every id including ActorId_Fati, so it is 4, one more than the number of enemy
        /// kinds.
        /// </summary>
        EnemyId_MAX,                //!< Actor種別   MAX
    }

    //! 矢印の方向
    public enum eArrowDirect
    {
        ArrowDirect_UP,
        ArrowDirect_DOWN,
        ArrowDirect_LEFT,
        ArrowDirect_RIGHT,

        ArrowDirect_MAX,
    }
}
