/*
 * Keeps one shared registry of the game's actors. Init loads one skinned model per actor id from
 * MODEL_PATH. Add gives an actor its model, registers its hit task with HitManager and puts it in
 * the list, and Update, Draw and the move calls then run over that list. Actors that report IsKill
 * during an Update are queued and only removed at the start of the next Update, so the list is
 * never changed inside its own foreach. The static AddEnemy and Release act on the single
 * instance, so CreateActorManager must run before them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using XNAnimation;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// アクター管理クラス
    /// </summary>
    public class ActorManager
    {
        // キャラのモデルパス
        private static readonly string[] MODEL_PATH = 
        { 
            "model/actor/fati/fati",
            "model/enemy/bee/teki01_01",
            "model/enemy/kangaroo/teki02_01",
            "model/enemy/plaria/teki03_01"
        };

        // アクターオブジェクトクラスリスト
        private List<ActorBase> m_actorObjectList;
        /// <summary>
        /// Actors flagged IsKill in the last Update, waiting to be removed at the start of the next
        /// one.
        /// </summary>
        private List<ActorBase> m_deleteActorObjectList;

        // プレイヤーのモデル
        private SkinnedModel[] m_model;

        // singletonクラスのインスタンス
        static ActorManager m_instance = null;


        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <returns></returns>
        public static ActorManager CreateActorManager()
        {
            // Lazy creation: later calls return the same instance until Release clears it.
            if( m_instance == null )
            {
                m_instance = new ActorManager();
            }
            return m_instance;
        }


        /// <summary>
        // コンストラクタ
        //    privateなのに注意！
        /// </summary>
        private ActorManager()
        {
            m_actorObjectList = new List<ActorBase>();
            m_deleteActorObjectList = new List<ActorBase>();
        }



        /// <summary>
        /// 初期化
        /// </summary>
        public void Init( ContentManager content )
        {
            // Sized by EnemyId_MAX, so an id at or past that value has no model and Add would
            // index past the array.
            m_model = new SkinnedModel[(int)eActorId.EnemyId_MAX];

            for( int i=0; i<m_model.Length; ++i )
            {
                m_model[i] = content.Load<SkinnedModel>(MODEL_PATH[i]);
            }
        }


        /// <summary>
        /// アクターの追加
        /// </summary>
        /// <param name="actor"> 追加するアクター </param>
        /// <param name="id"> モデルの種類 </param>
        public void Add(ActorBase actor, eActorId id)
        {
            // Needs Init to have run first; the actor gets the shared model for its id rather than
            // loading its own.
            actor.SetModelData(m_model[(int)id]);
            HitManager.Add(actor.CreateHitTask());
            m_actorObjectList.Add(actor);
        }


        /// <summary>
        /// アクターの更新処理
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="gameTime"></param>
        public void Update(Camera camera, GameTime gameTime)
        {
            // 死亡しているオブジェクトを実際に削除
            for (short i = 0; i < m_deleteActorObjectList.Count; ++i)
            {
                // Removing here, before the foreach below, keeps m_actorObjectList from changing
                // while it is enumerated; an actor killed in one Update therefore stays in the
                // list, and is still drawn and sent StartMove/StopMove, until the next Update
                // begins.
                ActorBase actor = m_deleteActorObjectList[i];

                m_actorObjectList.Remove(actor);
				actor = null;
            }
		
			// Cleared after the removals so each queued actor is removed only once.
			m_deleteActorObjectList.Clear();
			
			// アクター更新
            foreach (ActorBase actor in m_actorObjectList)
            {
                actor.Update(camera, gameTime);

                if (actor.IsKill)
                {
                    // Only queued; adding to the other list is allowed here because
                    // m_actorObjectList itself is the one being enumerated.
                    m_deleteActorObjectList.Add(actor);
                }
            }
		}

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="basicEffect"></param>
        public void Draw(Camera camera, BasicEffect basicEffect)
        {
            foreach( ActorBase actor in m_actorObjectList )
            {
                actor.Draw(camera, basicEffect);
            }
        }


        /// <summary>
        /// 移動始めさせる
        /// </summary>
        public void StartActorMove()
        {
            foreach (ActorBase actor in m_actorObjectList)
            {
                actor.StartMove();
            }
        }


        /// <summary>
        /// 移動を止める
        /// </summary>
        public void StopMove()
        {
            foreach (ActorBase actor in m_actorObjectList)
            {
                actor.StopMove();
            }
        }


        /// <summary>
        /// 敵の追加（外部からこれを呼ぶ）
        /// </summary>
        /// <param name="actor"></param>
        public static void AddEnemy(ActorBase actor, eActorId id)
        {
            // Throws NullReferenceException if called before CreateActorManager or after Release,
            // since m_instance is null then.
            m_instance.Add(actor, id);
        }


        /// <summary>
        /// 解放
        /// </summary>
        public static void Release()
        {
            // Only drops the static reference; a later CreateActorManager builds a fresh manager
            // with empty lists, and Init must run again before Add.
            m_instance = null;
        }
    }
}
