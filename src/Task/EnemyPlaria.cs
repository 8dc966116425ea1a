/*
 * Drives an enemy that walks, turns at walls and arrows, blinks out after touching a needle, and
 * stops on meeting the player. Update applies the current state each frame, then calls
 * base.Update, and finally clears the shadow flag that a shadow contact sets in CalcHit. Movement
 * and turning follow the same scheme as the player's: a step of m_moveVct while moving, and
 * stepped rotation toward the heading given to CalcRotateStanby until timer 0 reports done.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNAnimation;
using XNAnimation.Controllers;

namespace Belsatia {
	/// <summary>
	/// 敵クラスのプレリア
	/// </summary>
	public class EnemyPlaria : ActorBase {
		static readonly short ROTATE_SPEED = 5;
		
		public EnemyPlaria( GraphicsDevice graphicsDevice ) : base( graphicsDevice ) {
			m_sTaskName = this.ToString();
		}

		public override void SetModelData( SkinnedModel model ) {
			m_model = model;
			m_animationController = new AnimationController( m_model.SkeletonBones );
			SetAnimationData( "Take 001" );
			m_scale_v3 = new Vector3( Common.ENEMY_SCALE );
			m_fSpeed = 0.25f;
			SetMoveDirect( m_eMoveDirect );
			ChangeMoveDirect( m_eMoveDirect );
			m_nRotateSpeed = ROTATE_SPEED;
		}

		public override void Update( Camera camera, GameTime gameTime ) {
			switch( m_eMoveState ) {
				case eActoreMoveState.ActoreMoveState_Move:
					m_worldPos = new Vector3( 
						m_worldPos.X + m_moveVct.X, 
						m_worldPos.Y + m_moveVct.Y, 
						m_worldPos.Z );
					break;
				case eActoreMoveState.ActoreMoveState_Rotate:
					{
						if( CheckTimer( 0 ) ) {
							ChangeMoveDirect( m_eMoveDirect );
							m_eMoveState = eActoreMoveState.ActoreMoveState_Move;
							m_nRotateDirect = 1;
						}
						else {
							m_nDirectDegree += (short)(m_nRotateSpeed * m_nRotateDirect);
							m_nDirectDegree = Common.CalcDegree( m_nDirectDegree );
							m_fYaw = MathHelper.ToRadians( m_nDirectDegree );
						}
					}
					break;
				case eActoreMoveState.ActoreMoveState_Damage:
					{
						// Timer 0 (60) ends the enemy. Timer 1 (5) is re-armed each time it fires
						// and flips visibility, so the enemy blinks roughly twelve times before
						// KillTask.
						if( CheckTimer( 0 ) ) {
							KillTask();
						}

						if( CheckTimer( 1 ) ) {
							SetTimer( 1, 5 );
							if( m_isVisible == true ) {
								m_isVisible = false;
							}
							else {
								m_isVisible = true;
							}
						}
					}
					break;
				// Damaged, Goal, GoalEnd and Stop do nothing here, so an enemy in any of these
				// states stays put.
				case eActoreMoveState.ActoreMoveState_Damaged:
					break;
				case eActoreMoveState.ActoreMoveState_Goal:
					break;
				case eActoreMoveState.ActoreMoveState_GoalEnd:
					break;
				case eActoreMoveState.ActoreMoveState_Stop:
				default:
					break;
			}

			base.Update( camera, gameTime );
			// Cleared after base.Update, so a shadow flag set by CalcHit holds only until the end
			// of the next update unless it is set again.
			m_isShadow = false;
		}

		/// <summary>
		/// HitTaskを生成する
		/// </summary>
		/// <returns></returns>
		public override HitTask CreateHitTask() {
			// The hit box spans -MAP_QUART_SIZE to +MAP_QUART_SIZE on each axis.
			Vector3 boxMax = new Vector3( Common.MAP_QUART_SIZE );
			Vector3 boxMin = new Vector3( -Common.MAP_QUART_SIZE );

			m_hitTask = HitTask.CreateHitTaskTypeBox( eHitAttr.HitAttr_Enemy, 
				eHitAttr.HitAttr_PlariaHit, 
				this, 
				new BoundingBox() );
			m_hitTask.BoxMAX = boxMax;
			m_hitTask.BoxMIN = boxMin;
			return m_hitTask;
		}

		/// <summary>
		/// 当たり判定(相手にあたった)
		/// </summary>
		/// <param name="srcHitTask"></param>
		/// <param name="dstHitTask"></param>
		public override void CalcHit( HitTask srcHitTask, HitTask dstHitTask ) {
			switch( dstHitTask.HitAttr ) {
				case eHitAttr.HitAttr_MapObject:
					{
						//元に戻す
						m_worldPos = new Vector3( 
							m_worldPos.X - m_moveVct.X, 
							m_worldPos.Y - m_moveVct.Y, 
							m_worldPos.Z );

						// This is the same wall turn as the player's: the next eActorMoveDirect
						// value, wrapping from the last one back to North.
						m_eMoveState = eActoreMoveState.ActoreMoveState_Rotate;
						int nDirect = (int)m_eMoveDirect;
						nDirect++;
						if( nDirect >= (int)eActorMoveDirect.ActorMoveDirect_MAX ) {
							nDirect = (int)eActorMoveDirect.ActorMoveDirect_North;
						}
						short nDeg = DIRECT_DEGREE_TBL[nDirect];
						CalcRotateStanby( nDeg );
						m_eMoveDirect = (eActorMoveDirect)nDirect;
					}
					break;
				case eHitAttr.HitAttr_Arrow:
					{
						if( m_eMoveState != eActoreMoveState.ActoreMoveState_Move ) {
							return;
						}
						MapObject_Arrow arrow = (MapObject_Arrow)dstHitTask.Task;
						int x = (int)m_worldPos.X;
						int y = (int)m_worldPos.Y;
						int ax = (int)arrow.WorldPos.X;
						int ay = (int)arrow.WorldPos.Y;
						// Only an arrow that shares the truncated coordinate on the travel axis
						// counts: Y when going north or south, X otherwise.
						switch( m_eMoveDirect ) {
							case eActorMoveDirect.ActorMoveDirect_North:
							case eActorMoveDirect.ActorMoveDirect_South:
								if( y != ay ) {
									return;
								}
								break;
							case eActorMoveDirect.ActorMoveDirect_West:
							case eActorMoveDirect.ActorMoveDirect_East:
							default:
								if( x != ax ) {
									return;
								}
								break;
						}
						//元に戻す
						m_worldPos = new Vector3( 
							m_worldPos.X - m_moveVct.X, 
							m_worldPos.Y - m_moveVct.Y, 
							m_worldPos.Z );
						// The arrow is hidden and its direction adopted even when the heading is
						// already the same, in which case no turn starts.
						arrow.SetUnDispArrow();
						m_eMoveDirect = (eActorMoveDirect)arrow.m_nArrowMoveDirect;
						short nDeg = DIRECT_DEGREE_TBL[(int)m_eMoveDirect];
						if( m_nDirectDegree == nDeg ) return; //同一方向は無視する
						CalcRotateStanby( nDeg );
						m_eMoveState = eActoreMoveState.ActoreMoveState_Rotate;
					}
					break;
				case eHitAttr.HitAttr_Needle:
					{
						// Needle contact hides the hit task and arms the removal and blink timers
						// that the Damage case reads.
						m_eMoveState = eActoreMoveState.ActoreMoveState_Damage;
						m_hitTask.IsVisible = false;
						SetTimer( 0, 60 );
						SetTimer( 1, 5 );
					}
					break;
				case eHitAttr.HitAttr_Player:
					{
						// Meeting the player sets Stop, in which Update neither moves nor turns
						// the enemy.
						m_eMoveState = eActoreMoveState.ActoreMoveState_Stop;
					}
					break;
				case eHitAttr.HitAttr_MapShadow:
					{
						this.m_isShadow = true;
					}
					break;
				default:
					break;
			}
		}
	}
}
