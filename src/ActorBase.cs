/*
 * Base class for skinned, animated actors that face one of four directions. Subclasses supply the
 * model and animation through SetModelData, then drive m_eMoveState in their own Update. The
 * facing is stored three ways: the enum in m_eMoveDirect, degrees in m_nDirectDegree and radians
 * in the yaw. SetMoveDirect sets all three together, reading DIRECT_DEGREE_TBL and
 * DIRECT_RADIAN_TBL at the enum value as index. ChangeMoveDirect turns the facing and m_fSpeed
 * into a per-update step, CalcRotateStanby arms timer 0 for a gradual turn, and Draw renders the
 * bone transforms computed in the last Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XNAnimation.Controllers;
using XNAnimation.Effects;
using XNAnimation;


namespace Belsatia
{
    /// <summary>
    ///  アクター
    /// </summary>
    /// <remarks>
    ///  モデルデータを用いて３Ｄ空間上に描画対象物を描画する
    /// </remarks>
    public class ActorBase : ModelObjectTask
    {
        // [アクターオブジェクト情報]
        /// <summary> モデルオブジェクト </summary>
        protected SkinnedModel m_model;
        /// <summary> アニメーションコントローラー </summary>
        protected AnimationController m_animationController;
        /// <summary> 移動スピード </summary>
        protected float m_fSpeed;
        /// <summary> 向きの角度 </summary>
        protected short m_nDirectDegree;
        /// <summary> 回転方向 </summary>
        protected short m_nRotateDirect;

        /// <summary> 移動方向 </summary>
        protected eActorMoveDirect m_eMoveDirect;
    
        /// <summary>
        /// Setting this only stores the enum. The yaw, the degree value and the move step stay as
        /// they were until SetMoveDirect and ChangeMoveDirect are called, as EnemyKangaroo does in
        /// SetModelData.
        /// </summary>
        public eActorMoveDirect MoveDirect
        {
            get { return m_eMoveDirect; }
            set { m_eMoveDirect = value; }
        }

        /// <summary> 移動方向Degreeテーブル </summary>
        protected short[] DIRECT_DEGREE_TBL = new short[] { 180, -90, 0, 90 };

        /// <summary> 移動方向テーブル </summary>
        protected float[] DIRECT_RADIAN_TBL = new float[] { MathHelper.ToRadians(180), MathHelper.ToRadians(-90), 
                                                            MathHelper.ToRadians(0), MathHelper.ToRadians(90)};
        /// <summary> 移動量 </summary>
        protected Vector2 m_moveVct;

        /// <summary> 移動状態 </summary>
        protected eActoreMoveState m_eMoveState;

        /// <summary> 回転スピード </summary>
        protected short m_nRotateSpeed;

        /// <summary> 影判定 </summary>
        protected bool m_isShadow;


        /// <summary>
        ///  コンストラクター
        /// </summary>
        /// <param name="graphicsDevice"> グラフィックスデバイス </param>
        public ActorBase (GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        
        {
            // [アクターオブジェクト情報]
            // モデルオブジェクト
            this.m_model = null;
            // アニメーションコントローラー
            this.m_animationController = null;
            // 拡大率
            this.m_scale_v3 = Vector3.One;
            // 回転方向
            this.m_nRotateDirect = 1;
            // 移動スピード
            this.m_fSpeed = 0;
            // 移動量
            this.m_moveVct = Vector2.Zero;
            // 移動状態
            this.m_eMoveState = eActoreMoveState.ActoreMoveState_Stop;
            // 回転スピード
            this.m_nRotateSpeed = 0;
            // 影判定
            this.m_isShadow = false;
        }


        /// <summary>
        /// モデルデータを登録する
        /// </summary>
        /// <param name="model"> モデルデータ </param>
        virtual public void SetModelData(SkinnedModel model)
        {
        }

        /// <summary>
        /// 移動を開始する
        /// </summary>
        virtual public void StartMove()
        {
            // Only the state changes here; subclasses read m_eMoveState in Update to decide what
            // to do.
            m_eMoveState = eActoreMoveState.ActoreMoveState_Move;
        }

        /// <summary>
        /// 移動を停止する
        /// </summary>
        virtual public void StopMove()
        {
            m_eMoveState = eActoreMoveState.ActoreMoveState_Stop;
        }


        /// <summary>
        ///  アニメーションを開始する
        /// </summary>
        /// <param name="animeName"> 開始するアニメーションの名前 </param>
        protected void SetAnimationData(string animeName)
        {
            // The clip is looked up by name on m_model, so SetModelData must have assigned both
            // m_model and m_animationController first.
            m_animationController.StartClip(m_model.AnimationClips[animeName]);
        }


        /// <summary>
        /// 進行方向から移動量を決める
        /// </summary>
        /// <param name="moveDirect"> 進行方向 </param>
        protected void ChangeMoveDirect(eActorMoveDirect moveDirect)
        {
            float rad;
            // The step has length m_fSpeed, with X from the sine and Y from the cosine, so 0°
            // points along +Y. Example: the 180° entry gives (sin π · speed, -speed). Because sin
            // π is a tiny non-zero value in floating point, the checks below snap it to 0, leaving
            // (0, -speed). The -90° entry gives (-speed, 0).
            rad = DIRECT_RADIAN_TBL[(int)moveDirect];
            m_moveVct.X = (float)System.Math.Sin(rad) * m_fSpeed;
            m_moveVct.Y = (float)System.Math.Cos(rad) * m_fSpeed;
            // The 0.001 threshold clears rounding residue, so a speed below 0.001 is snapped to no
            // movement at all.
            if (System.Math.Abs(m_moveVct.X) < 0.001f)
            {
                m_moveVct.X = 0;
            }
            if (System.Math.Abs(m_moveVct.Y) < 0.001f)
            {
                m_moveVct.Y = 0;
            }
        }

        /// <summary>
        /// 進行方向を決める
        /// </summary>
        /// <param name="moveDirect"> 進行方向 </param>
        protected void SetMoveDirect(eActorMoveDirect moveDirect)
        {
            // The enum, yaw and degree value are set together; the move step is left unchanged
            // until ChangeMoveDirect is called.
            this.m_eMoveDirect = moveDirect;
            this.m_fYaw = DIRECT_RADIAN_TBL[(int)moveDirect];

            this.m_nDirectDegree = DIRECT_DEGREE_TBL[(int)moveDirect];
        }


        /// <summary>
        /// 回転開始判定
        /// </summary>
        protected void CalcRotateStanby(short targetDirectDegree)
        {
            short baseDegree;

            // The two checks below unwrap the ±180 seam so the turn takes the 90° path. From -90
            // to 180, the target becomes -180, a turn of -90. From 180 to -90, it becomes 270, a
            // turn of +90.
            baseDegree = this.m_nDirectDegree;           

            if ((baseDegree < 0) &&
                (90 < targetDirectDegree))
            {
                targetDirectDegree -= 360;
            }
            if ((90 < baseDegree) &&
                (targetDirectDegree < 0))
            {
                targetDirectDegree += 360;
            }

            // The sign, +1 or -1, is later multiplied by m_nRotateSpeed on each rotation step.
            this.m_nRotateDirect = CalcRotateDirect(baseDegree, targetDirectDegree);
            short diffDegree;
            diffDegree = (short)System.Math.Abs(targetDirectDegree - baseDegree);

            short rotateTime;

            // Integer division gives the number of timer ticks for the turn; for example, 90° at
            // speed 2 gives 45. m_nRotateSpeed must be non-zero here, and the constructor leaves
            // it at 0, so a subclass must set it first.
            rotateTime = (short)(diffDegree / m_nRotateSpeed);
            SetTimer(0, rotateTime);
        }


        /// <summary>
        /// 回転方向
        /// </summary>
        /// <param name="baseDegree"> 基準の角度 </param>
        /// <param name="targetDegree"> 目的に角度 </param>
        /// <returns> 回転方向 </returns>
        protected short CalcRotateDirect(short baseDegree, short targetDegree)
        {
            if (baseDegree < targetDegree)
            {
                return 1;
            }

            return -1;
        }


        public override void Update(Camera camera, GameTime gameTime)
        {
            // The animation controller is updated after the base update, using m_worldMatrix. Draw
            // sets no world matrix and takes its bones from here, so what is drawn reflects the
            // last Update, which needs the controller created by SetModelData.
            base.Update(camera, gameTime);

            // アニメーションの更新をする
            m_animationController.Update(gameTime.ElapsedGameTime, m_worldMatrix);
        }

        public override void Draw(Camera camera, BasicEffect basicEffect)
        {
            if (m_isVisible == false)
            {
                return;
            }

            SkinnedModelBasicEffect effect;

            foreach (ModelMesh mesh in m_model.Model.Meshes)
            {
                
                // エフェクト情報
                foreach (Effect meshEffect in mesh.Effects)
                {
                    // The cast throws unless every mesh effect is a SkinnedModelBasicEffect.
                    // Material colours are copied from the shared basicEffect that is passed in.
                    effect = (SkinnedModelBasicEffect)meshEffect;
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;
                    effect.Bones = m_animationController.SkinnedBoneTransforms;

                    effect.Material.DiffuseColor = basicEffect.DiffuseColor;
                    effect.Material.SpecularColor = basicEffect.SpecularColor;
                    effect.Material.SpecularPower = basicEffect.SpecularPower;

                    // A shadowed actor is drawn unlit. Otherwise one white point light is placed
                    // at the shared directional light's direction with X and Z negated; for
                    // example, direction (1, -2, 3) gives position (-1, -2, -3).
                    if (m_isShadow == true)
                    {
                        effect.LightEnabled = false;
                    }
                    else
                    {
                        effect.AmbientLightColor = basicEffect.AmbientLightColor;
                        effect.LightEnabled = true;
                        effect.EnabledLights = EnabledLights.One;
                        effect.PointLights[0].Color = Vector3.One;

                        Vector3 pos = basicEffect.DirectionalLight0.Direction;
                        pos = new Vector3(-pos.X, pos.Y, -pos.Z);
                        effect.PointLights[0].Position = pos;
                    }
                }
                
                mesh.Draw();
            }
        }
    }
}
