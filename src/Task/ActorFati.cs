/*
 * Drives the player character through a per-frame state machine and responds to its collisions.
 * Update advances the current state: it moves by m_moveVct, turns in steps toward a heading set by
 * CalcRotateStanby, or waits for a goal spin or a one-shot animation before setting a final game
 * state. CalcHit changes that state on contact. Walls and arrows turn the character, the goal
 * starts the clear sequence and items add gold leaf. Enemies, needles, and a shadow on the travel
 * line all call CalcDamage. The game state is set in two steps: Clear or GameOver on contact, then
 * ClearEnd or GameOverEnd once the animation ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNAnimation;
using XNAnimation.Controllers;

namespace Belsatia {
	/// <summary>
	/// ファティ（プレイヤー）クラス
	/// </summary>
	public class ActorFati : ActorBase {
		static readonly short ROTATE_SPEED = 5;
		/// <summary>
		/// Animation names are indexed by eFatiAction values, so the two lists must stay in the
		/// same order.
		/// </summary>
		static readonly string[] FATI_ACTION_LIST = new string[]{
			"walk",
			"joy",
			"sad",
			"Take 001"
		};

		//アニメーション配列の添え字
		enum eFatiAction {
			FatiAction_Walk = 0,
			FatiAction_Joy,
			FatiAction_Sad,
			FatiAction_MAX
		}

		GraphicsDevice m_graphicsDevice = null;
		bool m_doDamageShadow = false;

		public ActorFati( GraphicsDevice graphicsDevice ) : base( graphicsDevice ) {
			m_sTaskName = this.ToString();
			m_graphicsDevice = graphicsDevice;
		}

		public override void SetModelData( SkinnedModel model ) {
			m_model = model;
			m_animationController = new AnimationController( m_model.SkeletonBones );
			SetAnimationData( FATI_ACTION_LIST[(int)eFatiAction.FatiAction_Walk] );
			m_scale_v3 = new Vector3( Common.ENEMY_SCALE );
			m_fSpeed = 0.25f;
			SetMoveDirect( m_eMoveDirect );
			ChangeMoveDirect( m_eMoveDirect );
			m_nRotateSpeed = ROTATE_SPEED;
			m_doDamageShadow = false;
		}

		public override void Update( Camera camera, GameTime gameTime ) {
			// The shadow flag is cleared at the start of each update. It is only true again if a
			// shadow hit sets it or the damage case keeps it on.
			m_isShadow = false;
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
							// Each tick turns by m_nRotateSpeed in the sign of m_nRotateDirect.
							// With a speed of 5, a heading of 90 becomes 95, then 100, and so on,
							// each value normalised by Common.CalcDegree.
							m_nDirectDegree += (short)(m_nRotateSpeed * m_nRotateDirect);
							m_nDirectDegree = Common.CalcDegree( m_nDirectDegree );
							m_fYaw = MathHelper.ToRadians( m_nDirectDegree );
						}
					}
					break;
				case eActoreMoveState.ActoreMoveState_Damage:
					{
						if( m_animationController.IsPlaying == false ) {
							m_eMoveState = eActoreMoveState.ActoreMoveState_Stop;
							GameData.Instance.GameState = eGameState.GameState_GameOverEnd;
						}

						if( m_doDamageShadow == true ) {
							m_isShadow = true;
						}
					}
					break;
				case eActoreMoveState.ActoreMoveState_Goal:
					{
						if( CheckTimer( 0 ) ) {
							m_eMoveState = eActoreMoveState.ActoreMoveState_GoalEnd;
							SetAnimationData( FATI_ACTION_LIST[(int)eFatiAction.FatiAction_Joy] );
							m_animationController.LoopEnabled = false;
						}
						else {
							m_nDirectDegree += (short)(m_nRotateSpeed * m_nRotateDirect);
							// The goal spin only wraps upward: 355 plus 5 gives 360, which is
							// reset to 0.
							if( m_nDirectDegree >= 360 ) {
								m_nDirectDegree = 0;
							}
							m_fYaw = MathHelper.ToRadians( m_nDirectDegree );
						}
					}
					break;
				case eActoreMoveState.ActoreMoveState_GoalEnd:
					{
						if( m_animationController.IsPlaying == false ) {
							m_eMoveState = eActoreMoveState.ActoreMoveState_Stop;
							GameData.Instance.GameState = eGameState.GameState_ClearEnd;
						}
					}
					break;
				case eActoreMoveState.ActoreMoveState_Stop:
				default:
					break;
			}

			base.Update( camera, gameTime );
		}

		/// <summary>
		/// HitTaskを生成する
		/// </summary>
		/// <returns></returns>
		public override HitTask CreateHitTask() {
			// The hit box is a cube from -MODEL_HIT_SIZE_SMALL to +MODEL_HIT_SIZE_SMALL on every
			// axis. These bounds are set after creation through BoxMAX and BoxMIN.
			Vector3 boxMax = new Vector3( Common.MODEL_HIT_SIZE_SMALL );
			Vector3 boxMin = new Vector3( -Common.MODEL_HIT_SIZE_SMALL );

			m_hitTask = HitTask.CreateHitTaskTypeBox( eHitAttr.HitAttr_Player,
				eHitAttr.HitAttr_PlayerIsHit, 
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

						// A wall turns the character to the next eActorMoveDirect value, wrapping
						// from the last one back to North. The target heading comes from
						// DIRECT_DEGREE_TBL.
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
						// Arrows only take effect while the character is moving, so one reached
						// during a turn is ignored.
						if( m_eMoveState != eActoreMoveState.ActoreMoveState_Move ) {
							return;
						}
						MapObject_Arrow arrow = (MapObject_Arrow)dstHitTask.Task;
						int x = (int)m_worldPos.X;
						int y = (int)m_worldPos.Y;
						int ax = (int)arrow.WorldPos.X;
						int ay = (int)arrow.WorldPos.Y;
						// The truncated coordinate along the travel axis must match. Moving north
						// or south needs equal Y (for example 3.75 and 3.2 both give 3), and the
						// other directions need equal X.
						switch( m_eMoveDirect ) {
							case eActorMoveDirect.ActorMoveDirect_North:
							case eActorMoveDirect.ActorMoveDirect_South:
								if( y != ay ) return;
								break;
							case eActorMoveDirect.ActorMoveDirect_West:
							case eActorMoveDirect.ActorMoveDirect_East:
							default:
								if( x != ax ) return;
								break;
						}

						arrow.SetUnDispArrow();
						m_eMoveDirect = (eActorMoveDirect)arrow.m_nArrowMoveDirect;
						short nDeg = DIRECT_DEGREE_TBL[(int)m_eMoveDirect];
						// By this point the arrow is already hidden and its direction adopted,
						// even when no turn is needed.
						if( m_nDirectDegree == nDeg ) return; //同一方向は無視する
						CalcRotateStanby( nDeg );
						m_eMoveState = eActoreMoveState.ActoreMoveState_Rotate;
					}
					break;
				case eHitAttr.HitAttr_Goal:
					{
						m_eMoveState = eActoreMoveState.ActoreMoveState_Goal;
						short nDeg = 0; //南向きに回転
						// When already facing south no turn is needed, so a 1-tick timer lets
						// Update end the Goal state at its next check. Otherwise the character
						// first turns to heading 0.
						if( m_eMoveDirect == eActorMoveDirect.ActorMoveDirect_South ) { //南向き限定
							SetTimer( 0, 1 );
						}
						else {
							CalcRotateStanby( nDeg );
						}
						m_hitTask.IsVisible = false;

						//ゲーム終了処理
						GameData.Instance.GameState = eGameState.GameState_Clear;
					}
					break;
				case eHitAttr.HitAttr_Item:
					{
						GameData.Instance.GoldLeaf++;
						SoundManager.PlaySound( Common.SE_GET_GOLD_LEAF );
					}
					break;
				case eHitAttr.HitAttr_MapShadow:
					{
						MapObjectBase shadowObject = (MapObjectBase)dstHitTask.Task;
						int x = (int)m_worldPos.X;
						int y = (int)m_worldPos.Y;
						int ax = (int)shadowObject.WorldPos.X;
						int ay = (int)shadowObject.WorldPos.Y;
						// The shadow flag is set on any contact, but damage follows only when the
						// shadow lies on the travel axis, checked the same way as for arrows.
						this.m_isShadow = true;
						switch ( m_eMoveDirect ) {
							case eActorMoveDirect.ActorMoveDirect_North:
							case eActorMoveDirect.ActorMoveDirect_South:
								if( y != ay ) return;
								break;
							case eActorMoveDirect.ActorMoveDirect_West:
							case eActorMoveDirect.ActorMoveDirect_East:
							default:
								if( x != ax ) return;
								break;
						}
						CalcDamage();
						m_doDamageShadow = true; //影で死んだ場合は影の描画を継続する
					}
					break;
				case eHitAttr.HitAttr_Enemy:
				case eHitAttr.HitAttr_Needle:
					{
						CalcDamage();
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Puts the character into the damage state facing heading 0 and plays the sad animation
		/// once, so Update can detect its end. It then sets GameOver and spawns two star effects at
		/// the character's position, the second turned 180 degrees.
		/// </summary>
		void CalcDamage() {
			m_eMoveState = eActoreMoveState.ActoreMoveState_Damage;
			m_nDirectDegree = 0; //北方を向く
			m_fYaw = MathHelper.ToDegrees( m_nDirectDegree );
			m_hitTask.IsVisible = false;
			SetAnimationData( FATI_ACTION_LIST[(int)eFatiAction.FatiAction_Sad] );
			m_animationController.LoopEnabled = false;
			GameData.Instance.GameState = eGameState.GameState_GameOver;

			//星のエフェクトを生成
			ActorEffectStar pActorEffectStar = new ActorEffectStar( m_graphicsDevice );
			pActorEffectStar.WorldPos = m_worldPos;
			MapObjectManager.AddObject( pActorEffectStar, eMapObjectId.MapObjectId_EffectStar );
			pActorEffectStar = new ActorEffectStar( m_graphicsDevice );
			pActorEffectStar.WorldPos = m_worldPos;
			pActorEffectStar.Yaw = MathHelper.ToRadians( 180.0f );
			MapObjectManager.AddObject( pActorEffectStar, eMapObjectId.MapObjectId_EffectStar );
		}
	}
}
