/*
 * A single shared instance loads one model per map-object id and hands that model to each object
 * added. It also registers each object's hit task with HitManager and keeps the object in a list
 * that it updates and draws. CreateMapObjectManager must run before AddObject, and Init before any
 * Add, because Add indexes the loaded model array. Objects flagged IsKill during an update are
 * queued and dropped from the list at the start of the next update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// マップオブジェクトをの作成・管理するクラス
    /// マップオブジェクトはすべてMapObjectManagerが管理する
    /// </summary>
    public class MapObjectManager
    {
        // モデルのパス
        private static readonly string[] MODEL_PATH =
        {
                "model/object/ki01",
                "model/object/ki03",
                "model/object/ki04",
                "model/object/ki_out_line",
                "model/object/iwa00",
                "model/object/iwa01",
                "model/object/iwa02",
                "model/object/iwa03",
                "model/object/kinoko01",
                "model/object/maruta_01",
                "model/object/cristal",
                "model/item/gold_01",
                "model/object/hari_01",
                "model/effect/hosi_01",
                "model/object/ki_kage",
                "model/object/iwa01_kage",
                "model/object/iwa02_kage",
                "model/object/iwa03_kage",
                "model/object/kinoko01_kage",
                "model/object/maruta_01_kage",
                "model/object/start",
                "model/object/goal",
        };

        // オブジェクトタスクリスト
        private List<MapObjectBase> m_mapObjectList;

        // 削除リスト
        private List<MapObjectBase> m_deleteMapObjectList;

        // モデルリスト
        private Model[] m_model;

        // インスタンス
        private static MapObjectManager m_instance;

        /// <summary>
        /// MapObjectManagerを生成する
        /// </summary>
        /// <returns></returns>
        public static MapObjectManager CreateMapObjectManager()
        {
            // Returns the existing instance when there is one, so repeated calls share the same
            // lists and models until Release clears it.
            if (m_instance == null)
            {
                m_instance = new MapObjectManager();
            }
            return m_instance;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private MapObjectManager()
        {
            m_mapObjectList = new List<MapObjectBase>();
            m_deleteMapObjectList = new List<MapObjectBase>();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="content">コンテンツ</param>
        public void Init(ContentManager content)
        {
            // Models are loaded by position: entry i of MODEL_PATH becomes the model for id i.
            // MODEL_PATH must therefore follow eMapObjectId order and hold at least
            // MapObjectId_MAX entries, or this loop throws.
            m_model = new Model[(int)eMapObjectId.MapObjectId_MAX];

            for (int t_i = 0; t_i < m_model.Length; t_i++)
            {
                m_model[t_i] = content.Load<Model>(MODEL_PATH[t_i]);
            }
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="mapObject">生成するマップオブジェクト</param>
        /// <param name="id">モデルID</param>
        public void Add(MapObjectBase mapObject, eMapObjectId id)
        {
            // Every object with the same id receives the same Model reference, and with it the
            // same mesh effects.
            mapObject.SetModelData(m_model[(int)id]);

            // CreateHitTask runs after SetModelData, so an override may rely on the model already
            // being set.
            HitManager.Add(mapObject.CreateHitTask());

            m_mapObjectList.Add(mapObject);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="gameTime">ゲーム時間</param>
        public void Update(Camera camera, GameTime gameTime)
        {
            // 削除
            for (short t_i = 0; t_i < m_deleteMapObjectList.Count; t_i++)
            {
                MapObjectBase t_pDeleteMapObject = m_deleteMapObjectList[t_i];
                // Removal is deferred to this point because removing from m_mapObjectList inside
                // the foreach below would throw InvalidOperationException. As a result, a killed
                // object stays in the list for any Draw called before the next Update.
                m_mapObjectList.Remove(t_pDeleteMapObject);
                t_pDeleteMapObject = null;
            }
            m_deleteMapObjectList.Clear();

            foreach (MapObjectBase t_pMapObject in m_mapObjectList)
            {
                t_pMapObject.Update(camera, gameTime);

                if (t_pMapObject.IsKill)
                {
                    m_deleteMapObjectList.Add(t_pMapObject);
                }
            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="camera">カメラ</param>
        /// <param name="basicEffect">ベースエフェクト</param>
        public void Draw(Camera camera, BasicEffect basicEffect)
        {
            foreach (MapObjectBase t_pMapObject in m_mapObjectList)
            {
                t_pMapObject.Draw(camera, basicEffect);
            }
        }

        /// <summary>
        /// 指定したマップオブジェクトタスクを取得する
        /// </summary>
        /// <param name="mapObjectTask">指定したマップオブジェクトタスク</param>
        /// <returns>取得したマップオブジェクトタスク</returns>
        public MapObjectBase GetMapObjectTask(MapObjectBase mapObjectTask)
        {
            // Returns the same reference when the object is in the list and null otherwise, so it
            // works as a membership check.
            int t_idx = m_mapObjectList.IndexOf(mapObjectTask);
            if (t_idx < 0)
            {
                return null;
            }
            return m_mapObjectList[t_idx];
        }

        /// <summary>
        /// 外部アクセス追加命令
        /// </summary>
        /// <param name="mapObject">生成するマップオブジェクト</param>
        public static void AddObject(MapObjectBase mapObject, eMapObjectId id)
        {
            // Throws NullReferenceException if called before CreateMapObjectManager or after
            // Release.
            m_instance.Add(mapObject, id);
        }

        // 解放
        public static void Release()
        {
            // Only drops the static reference. The next CreateMapObjectManager builds a new
            // manager with empty lists and no models, so Init has to be called again.
            m_instance = null;
        }
    }
}
