/*
 * Holds the stack of scenes for the game and drives their update, input and drawing, while sharing
 * the sound, game data, storage and loading objects with them. Scenes join through AddScene and
 * leave through RemoveScene, and later entries sit on top. Update walks a snapshot of the stack
 * from top to bottom, so only the topmost active scene reads the controller, and a visible loading
 * screen blocks input to all of them. Draw goes from bottom to top and paints the loading screen
 * last.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace Belsatia
{
    /// <summary>
    /// Sceneを管理するクラス
    /// </summary>
    public class GameManager : DrawableGameComponent
    {
        /// <summary>
        /// シーン管理リスト
        /// </summary>
        List<SceneBase> m_Scene = new List<SceneBase>();
        /// <summary>
        /// Per-frame copy of m_Scene that Update consumes from the end, so scenes added during the
        /// loop wait until the next frame.
        /// </summary>
        List<SceneBase> m_SceneToUpdate = new List<SceneBase>();

        /// <summary>コントローラ</summary>
        ControllerManager m_controller;
        /// <summary>サウンド管理クラス</summary>
        SoundManager m_soundManager;
        /// <summary>ゲームデータ</summary>
        GameData m_gameData;
        /// <summary>記憶装置管理クラス</summary>
        StorageDeviceManager m_storageDeviceManager;

        /// <summary>初期化確認フラグ</summary>
        bool m_isInitialize;

        /// <summary>ローディング</summary>
        Loading m_loading;
        /// <summary>サウンド管理クラス（外部参照用）</summary>
        public SoundManager SoundManager
        {
            get
            {
                return m_soundManager;
            }
        }
        /// <summary>ゲームデータ（外部参照用）</summary>
        public GameData GameData
        {
            get { return m_gameData; }
        }
        /// <summary>記憶装置管理クラス（外部参照用）</summary>
        public StorageDeviceManager StorageDeviceManager
        {
            get
            {
                return m_storageDeviceManager;
            }
        }
        /// <summary>ローディング（外部参照用）</summary>
        public Loading LoadingScene
        {
            get
            {
                return m_loading;
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="game"></param>
        public GameManager(Game game)
            : base(game)
        {

        }
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // Base Initialize
            base.Initialize();
            // ゲーマーサービスの生成
            Game.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(Game));

            // 初期化終了
            m_isInitialize = true;

            // ローディング実行
            m_loading.ShowLoading(eFadeType.FadeType_Wipe,false,0.0f,1.0f,new SceneBase[]{new SceneBootBack()});
        }
        /// <summary>
        /// ロード
        /// </summary>
        protected override void LoadContent()
        {
            // XNA's DrawableGameComponent.Initialize calls LoadContent, so these objects,
            // m_loading included, exist by the time Initialize goes on to call ShowLoading.
            m_controller = new ControllerManager();
            m_soundManager = SoundManager.CreateSoundManager();
            m_gameData = GameData.CreateGameData();
            m_storageDeviceManager = new StorageDeviceManager();
            m_loading = new Loading(this);
            m_loading.LoadContent();
        }
        /// <summary>
        /// アンロード
        /// </summary>
        protected override void UnloadContent()
        {
            foreach (SceneBase n in m_Scene)
            {
                n.UnloadContent();
            }

            // Called on the class, not on m_soundManager, and only after every scene has unloaded.
            SoundManager.Release();
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // Sound keeps updating even while the Guide overlay is open; controller reading and
            // scene updates are skipped then.
            m_soundManager.Update();

            // ゲーマーサービスが動作していた場合は処理を終了する
            if (Guide.IsVisible) { return; }

            m_controller.Update();

            m_SceneToUpdate.Clear();

            foreach (SceneBase c in m_Scene)
            {
                m_SceneToUpdate.Add(c);
            }

            bool otherScreenHasFocus = false;

            // The loading screen updates first; while it is anything but Hidden,
            // otherScreenHasFocus starts true and no scene gets HandleInput this frame.
            m_loading.Update(gameTime, false);
            if (m_loading.SceneState != SceneState.Hidden)
            {
                // ローディング中は入力を受け付けない
                otherScreenHasFocus = true;
            }

            while (m_SceneToUpdate.Count > 0)
            {
                SceneBase scene = m_SceneToUpdate[m_SceneToUpdate.Count - 1];

                m_SceneToUpdate.RemoveAt(m_SceneToUpdate.Count - 1);

                // Every scene updates, but only the first one found from the top in TransitionOn
                // or Active gets HandleInput, which then marks focus as taken for every scene
                // below it. For a stack [back, menu], menu updates and reads input, while back
                // updates without input.
                scene.Update(gameTime, otherScreenHasFocus);

                if (scene.SceneState == SceneState.TransitionOn || scene.SceneState == SceneState.Active)
                {
                    // 一番上のシーン以外は入力を受け付けない
                    if (!otherScreenHasFocus)
                    {
                        scene.HandleInput(m_controller);
                        otherScreenHasFocus = true;
                    }
                }
            }
        }
        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // 必要であるシーンのDraw関数を呼び出す
            foreach (SceneBase s in m_Scene)
            {
                if (s.SceneState == SceneState.Hidden)
                {
                    continue;
                }
                s.Draw(gameTime);
            }

            // Drawn after all scenes, so the loading screen covers them.
            m_loading.Draw(gameTime);

            base.Draw(gameTime);
        }
        /// <summary>
        /// 管理するシーンの追加
        /// </summary>
        /// <param name="sceneBase"></param>
        public void AddScene(SceneBase sceneBase,PlayerIndex? controllerIdx = null)
        {
            sceneBase.ControllerIndex = controllerIdx;
            sceneBase.GameManagerRef = this;
            sceneBase.IsExiting = false;

            // 初期化終了後はシーンを呼び出された時点でロードする
            if (m_isInitialize)
            {
                // Before Initialize finishes, AddScene does not call LoadContent; after it, the
                // scene loads at once, inside the caller's frame.
                sceneBase.LoadContent();
            }

            m_Scene.Add(sceneBase);
        }
        /// <summary>
        /// 管理するシーンの解放
        /// </summary>
        /// <param name="sceneBase"></param>
        public void RemoveScene(SceneBase sceneBase)
        {
            if (m_isInitialize)
            {
                // Unloading mirrors AddScene and happens only after initialization. Removing the
                // scene from m_SceneToUpdate as well stops a scene removed during Update from
                // being updated later in the same loop.
                sceneBase.UnloadContent();
            }

            m_Scene.Remove(sceneBase);
            m_SceneToUpdate.Remove(sceneBase);
        }
        /// <summary>
        /// いま管理しているシーンの情報を配列にして返す（外部参照用）
        /// </summary>
        /// <returns></returns>
        public SceneBase[] GetSceneBase()
        {
            // ToArray returns a new array, so callers can index it, but changes to it do not touch
            // m_Scene.
            return m_Scene.ToArray();
        }
    }
}
