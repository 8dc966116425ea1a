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
			Vector2 menuPos = new Vector2( Common.SCREEN_HALF_WIDTH, 165.0f );
			Texture2D tex1 = null;
			Texture2D tex2 = null;

			tex1 = m_contentManager.Load<Texture2D>( "img/menu/how_to_fati_1" );
			tex2 = m_contentManager.Load<Texture2D>( "img/menu/how_to_fati_2" );
			MenuEntry menu1 = new MenuEntry( tex1, 
				tex2,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			menu1.Selected += OnSelectMenu;
			m_menuEntryList.Add( menu1 );

			menuPos.Y += 100;
			tex1 = m_contentManager.Load<Texture2D>( "img/menu/how_to_direct_1" );
			tex2 = m_contentManager.Load<Texture2D>( "img/menu/how_to_direct_2" );
			MenuEntry menu2 = new MenuEntry( tex1, 
				tex2,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			menu2.Selected += OnSelectMenu;
			m_menuEntryList.Add( menu2 );

			menuPos.Y += 100;
			tex1 = m_contentManager.Load<Texture2D>( "img/menu/how_to_light_1" );
			tex2 = m_contentManager.Load<Texture2D>( "img/menu/how_to_light_2" );
			MenuEntry menu3 = new MenuEntry( tex1, 
				tex2,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			menu3.Selected += OnSelectMenu;
			m_menuEntryList.Add( menu3 );

			menuPos.Y += 100;
			tex1 = m_contentManager.Load<Texture2D>( "img/menu/how_to_gold_1" );
			tex2 = m_contentManager.Load<Texture2D>( "img/menu/how_to_gold_2" );
			MenuEntry menu4 = new MenuEntry( tex1, 
				tex2,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			menu4.Selected += OnSelectMenu;
			m_menuEntryList.Add( menu4 );

			menuPos.Y += 100;
			tex1 = m_contentManager.Load<Texture2D>( "img/menu/how_to_enemy_1" );
			tex2 = m_contentManager.Load<Texture2D>( "img/menu/how_to_enemy_2" );
			MenuEntry menu5 = new MenuEntry( tex1, 
				tex2,
				menuPos,
				eMenuImageOrigin.MenuImageOrigin_CenterCenter,
				Vector2.One,
				0.0f );
			menu5.Selected += OnSelectMenu;
			m_menuEntryList.Add( menu5 );

			this.ButtonHelp.LoadContent( m_contentManager );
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
			base.Draw( gameTime );
			this.ButtonHelp.Draw( GameManagerRef.GraphicsDevice );
		}

		protected override void OnCancel() {
			ExitScreen();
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
			GameManagerRef.AddScene(
				new SceneDialogTutorialBack((int)m_nSelectedEntry),
				null );
		}
	}
}
