/*
 * The title screen's top menu: four image entries (tutorial, game start, options, end) stacked
 * down the screen centre, plus a button-help bar for move, decide and back. Selecting an entry
 * asks this scene and the scene currently last in GameManager's list to exit, then pushes a
 * backdrop scene and a menu scene for the next screen. Cancel returns to the title through the
 * loading screen. Every texture, including the help bar's, comes from this scene's own
 * ContentManager and is freed together in UnloadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    /// <summary>
    /// タイトルシーンのメニュー画面
    /// </summary>
    public class SceneTopMenu : SceneMenuBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneTopMenu()
        {
        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        public override void LoadContent()
        {
            // Each scene has its own ContentManager, so UnloadContent releases only what this menu
            // loaded, including the ButtonHelp icons and font loaded through it below.
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            // メニューはそれぞれの項目は100座標間隔で配置
            short menuEntryPosY = 270;

            // テクスチャデータ
            Texture2D normalTex = null;
            Texture2D selectTex = null;

            // とくべつなあそびほうテクスチャ
            normalTex = m_contentManager.Load<Texture2D>("img/menu/title_how_to_1");
            selectTex = m_contentManager.Load<Texture2D>("img/menu/title_how_to_2");

            // Each entry gets a normal and a selected texture and is centred on its position; the
            // entries sit at Y 270, 370, 470 and 570, in the order they are added.
            MenuEntry tutorialEntry = new MenuEntry(normalTex, selectTex, new Vector2(Common.SCREEN_HALF_WIDTH,menuEntryPosY), 
                                                    eMenuImageOrigin.MenuImageOrigin_CenterCenter, Vector2.One, 0.0f);
            tutorialEntry.Selected += OnSelectTutorial;
            m_menuEntryList.Add(tutorialEntry);

            menuEntryPosY += 100;

            // げーむはじめテクスチャ
            normalTex = m_contentManager.Load<Texture2D>("img/menu/title_game_1");
            selectTex = m_contentManager.Load<Texture2D>("img/menu/title_game_2");

            MenuEntry gameStartEntry = new MenuEntry(normalTex, selectTex, new Vector2(Common.SCREEN_HALF_WIDTH, menuEntryPosY),
                                                    eMenuImageOrigin.MenuImageOrigin_CenterCenter, Vector2.One, 0.0f);
            gameStartEntry.Selected += OnSelectGameStart;
            m_menuEntryList.Add(gameStartEntry);

            menuEntryPosY += 100;

            // おぷしょん テクスチャ
            normalTex = m_contentManager.Load<Texture2D>("img/menu/title_option_1");
            selectTex = m_contentManager.Load<Texture2D>("img/menu/title_option_2");

            // おぷしょん
            MenuEntry optionEntry = new MenuEntry(normalTex, selectTex, new Vector2(Common.SCREEN_HALF_WIDTH, menuEntryPosY),
                                                    eMenuImageOrigin.MenuImageOrigin_CenterCenter, Vector2.One, 0.0f);
            optionEntry.Selected += OnSelectOption;
            m_menuEntryList.Add(optionEntry);

            menuEntryPosY += 100;

            // おわり テクスチャ
            normalTex = m_contentManager.Load<Texture2D>("img/menu/title_end_1");
            selectTex = m_contentManager.Load<Texture2D>("img/menu/title_end_2");

            // おわり
            MenuEntry endEntry = new MenuEntry(normalTex, selectTex, new Vector2(Common.SCREEN_HALF_WIDTH, menuEntryPosY),
                                                    eMenuImageOrigin.MenuImageOrigin_CenterCenter, Vector2.One, 0.0f);
            endEntry.Selected += OnSelectEnd;
            m_menuEntryList.Add(endEntry);

            // ボタン説明
            ButtonHelp.LoadContent(m_contentManager);
            // Flags UD, A and B are set; SetButtonHelpInfo adds icons in the order UD, A, B, so
            // the captions are listed as Move, Decide, Back to sit beside the matching icons.
            long buttonHelpId = (long)eButtonHelpImageId.ButtonHelpImageId_DPad_UD | (long)eButtonHelpImageId.ButtonHelpImageId_A | (long)eButtonHelpImageId.ButtonHelpImageId_B;
            ButtonHelp.SetButtonHelpInfo(buttonHelpId, new string[] { ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Move], ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Decide], ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Back] });


		}


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Unloads every asset held by m_contentManager, the menu textures and the help bar's
            // together.
            m_contentManager.Unload();
        }


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Base Foreground Draw
            base.Draw(gameTime);

            // ボタンの説明
            ButtonHelp.Draw(GameManagerRef.GraphicsDevice);
        }


        #region Handle Input
        /// <summary>
        /// キャンセルが選ばれたときにさらに１つ前のメニューに戻るためのハンドルメソッド
        /// </summary>
        protected override void OnCancel()
        {
            // Goes back to the title by handing SceneBackSky and SceneTitleBack to the loading
            // screen with a wipe fade, rather than adding them directly.
            GameManagerRef.LoadingScene.ShowLoading(eFadeType.FadeType_Wipe, false, 0.5f, 0.5f, false,
                                                                                new SceneBase[] { new SceneBackSky(), new SceneTitleBack() });
        }
        /// <summary>
        /// とくべつなあそびほうメニューの項目が選ばれたときに呼び出されるハンドルメソッド
        /// </summary>
        void OnSelectTutorial(object sender, PlayerIndexEventArgs e)
        {
            // 存在中のシーンの終了予約
            this.ExitScreen();
            // Besides this menu, whatever scene is last in GameManager's list is told to exit;
            // GetSceneBase builds a fresh array on each of these two calls.
            GameManagerRef.GetSceneBase()[GameManagerRef.GetSceneBase().Length - 1].ExitScreen();

            // 次のメニュー画面へ移行
            GameManagerRef.AddScene(new SceneTutorialMenuBack(), null);
            // The menu is added after its backdrop, so it sits on top and GameManager.Update gives
            // it the input.
            GameManagerRef.AddScene(new SceneTutorialMenu(), null);
            return;
        }
        /// <summary>
        /// げーむはじめメニューの項目が選ばれたときに呼び出されるハンドルメソッド
        /// </summary>
        void OnSelectGameStart(object sender, PlayerIndexEventArgs e)
        {
            // 始めはステージ1を設定
            GameData.Instance.CurrentStage = eStageId.StageId_Stage01;

            // 存在中のシーンの終了予約
            this.ExitScreen();
            // The stage was set to Stage01 before the stage-select scenes are created, so it is
            // already in GameData when AddScene loads them.
            GameManagerRef.GetSceneBase()[GameManagerRef.GetSceneBase().Length - 1].ExitScreen();

            // 次のメニュー画面へ移行
            GameManagerRef.AddScene(new SceneStageSelectBack(), null);
            // Same push order as the other handlers: SceneStageSelectBack below and
            // SceneStageSelectMenu on top.
            GameManagerRef.AddScene(new SceneStageSelectMenu(), null);
            return;
        }
        /// <summary>
        /// おぷしょんメニューの項目が選ばれたときに呼び出されるハンドルメソッド
        /// </summary>
        void OnSelectOption(object sender, PlayerIndexEventArgs e)
        {
            // 存在中のシーンの終了予約
            this.ExitScreen();
            // Same exit pattern as the tutorial handler.
            GameManagerRef.GetSceneBase()[GameManagerRef.GetSceneBase().Length - 1].ExitScreen();

            // おぷしょんメニュー画面へ移行
            GameManagerRef.AddScene(new SceneOptionMenuBack(), null);
            // The options menu goes on top of its backdrop.
            GameManagerRef.AddScene(new SceneOptionMenu(), null);
            return;
        }
        /// <summary>
        /// おわりの項目が選ばれたときに呼び出されるハンドルメソッド
        /// </summary>
        void OnSelectEnd(object sender, PlayerIndexEventArgs e)
        {
			// 終了シーンの遷移フェード開始
            Common.NextSceneEnd(GameManagerRef, 1.0f, 0.5f);
        }
        #endregion

    }
}
