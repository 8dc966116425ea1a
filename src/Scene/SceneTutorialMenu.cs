/*
 * Builds the tutorial menu as five image entries stacked down the centre of the screen, and opens
 * the matching tutorial image when one is chosen. For each entry, LoadContent loads a normal and a
 * selected texture into this scene's content manager and subscribes the entry's Selected event to
 * OnSelectMenu. It also sets the move, decide and back button hints. OnCancel closes this menu and
 * the scene at the end of the scene list, then adds the top menu back and top menu scenes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Belsatia {
	/// <summary>
	/// チュートリアルメニュー画面
	/// </summary>
	public class SceneTutorialMenu : SceneMenuBase {
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SceneTutorialMenu() {
		}

		/// <summary>
		/// コンテンツデータの読み込み
		/// </summary>
		public override void LoadContent() {
			m_contentManager = new ContentManager( GameManagerRef.Game.Services, "Content" );
			// Entries start at y 165 and step down by 100 each, giving 165, 265, 365, 465 and 565.
			Vector2 menuPos = new Vector2( Common.SCREEN_HALF_WIDTH, 165.0f );
			Texture2D normalTex = null;
			Texture2D selectTex = null;

			normalTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_fati_1" );
			selectTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_fati_2" );
			MenuEntry fatiEntry = new MenuEntry( normalTex, 
				selectTex,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			fatiEntry.Selected += OnSelectMenu;
			// Each entry's position in m_menuEntryList becomes the index passed to
			// SceneDialogTutorialBack, so the order of these adds must follow the switch in that
			// scene.
			m_menuEntryList.Add( fatiEntry );

			menuPos.Y += 100;
			normalTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_direct_1" );
			selectTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_direct_2" );
			MenuEntry directEntry = new MenuEntry( normalTex, 
				selectTex,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			directEntry.Selected += OnSelectMenu;
			m_menuEntryList.Add( directEntry );

			menuPos.Y += 100;
			normalTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_light_1" );
			selectTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_light_2" );
			MenuEntry lightEntry = new MenuEntry( normalTex, 
				selectTex,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			lightEntry.Selected += OnSelectMenu;
			m_menuEntryList.Add( lightEntry );

			menuPos.Y += 100;
			normalTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_gold_1" );
			selectTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_gold_2" );
			MenuEntry goldEntry = new MenuEntry( normalTex, 
				selectTex,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			goldEntry.Selected += OnSelectMenu;
			m_menuEntryList.Add( goldEntry );

			menuPos.Y += 100;
			normalTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_enemy_1" );
			selectTex = m_contentManager.Load<Texture2D>( "img/menu/how_to_enemy_2" );
			MenuEntry enemyEntry = new MenuEntry( normalTex, 
				selectTex,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			enemyEntry.Selected += OnSelectMenu;
			m_menuEntryList.Add( enemyEntry );

			this.ButtonHelp.LoadContent( m_contentManager );
			// The three hint images are combined as bit flags into one value.
			long buttonFlg = (long)eButtonHelpImageId.ButtonHelpImageId_A |
							 (long)eButtonHelpImageId.ButtonHelpImageId_B |
							 (long)eButtonHelpImageId.ButtonHelpImageId_DPad_UD;
			string[] pMessage = new string[3] {
				ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Move],
				ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Decide],
				ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Back]
			};
			this.ButtonHelp.SetButtonHelpInfo( buttonFlg, pMessage );
		}

		/// <summary>
		/// アンロードする
		/// </summary>
		public override void UnloadContent() {
			m_contentManager.Unload();
		}

		public override void Update( GameTime gameTime, bool otherScreenHasFocus ) {
			base.Update( gameTime, otherScreenHasFocus );
		}

		public override void Draw( GameTime gameTime ) {
			// Button hints are drawn after the menu so they appear on top.
			base.Draw( gameTime );
			this.ButtonHelp.Draw( GameManagerRef.GraphicsDevice );
		}

		protected override void OnCancel() {
			ExitScreen();
			// GetSceneBase is read after ExitScreen, and its last element is also told to exit
			// before the top menu pair is added.
			SceneBase[] pBase = GameManagerRef.GetSceneBase();
			pBase[pBase.Length - 1].ExitScreen();
			GameManagerRef.AddScene( new SceneTopMenuBack(), null );
			GameManagerRef.AddScene( new SceneTopMenu(), null );
		}

		/// <summary>
		/// メニューが選択された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnSelectMenu( object sender, PlayerIndexEventArgs e ) {
			// The current m_nSelectedEntry decides which of the five tutorial images the dialog
			// loads.
			GameManagerRef.AddScene(
				new SceneDialogTutorialBack(m_nSelectedEntry),
				null );
		}
	}
}
