/*
 * Runs the title screen: it shows a background, a logo and a press-start string, starts the title
 * music, and steps through a small state machine that leads to the main menus. HandleInput acts
 * only in Normal mode, where it switches to Dialog. Update then either asks for a storage device
 * and adopts the chosen save data, or, in trial mode, skips that step. After a short timer it
 * hands the loading scene four new scenes, from SceneBackSky to SceneTopMenu. In trial mode a
 * notice that nothing is saved is shown first.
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
	/// タイトル背景画面
	/// </summary>
	public class SceneTitleBack : SceneBase {
		/// <summary>
		/// Modes only move forward: Normal, Dialog, Loading, then Trial in trial mode. MAX is a
		/// final value that no case handles, so Update does nothing once it is set.
		/// </summary>
		private enum eSceneTitleMode {
			SceneTitleMode_Normal = 0,
			SceneTitleMode_Dialog,
			SceneTitleMode_Loading,
			SceneTitleMode_Trial,
			SceneTitleMode_MAX
		}
		
		//////////////////////////////////////////////////////////////////////////////////
		// void
		//////////////////////////////////////////////////////////////////////////////////
		ObjectTask m_backGround = null;
		ObjectTask m_titleLogo = null;
		TitleStringObjectTask m_titlePressStart = null;
		eSceneTitleMode m_eMode = eSceneTitleMode.SceneTitleMode_Normal;
		/// <summary>
		/// Delay counter for Loading mode, armed by the Dialog branch.
		/// </summary>
		Time m_timer = null;

		//////////////////////////////////////////////////////////////////////////////////
		// constructure
		//////////////////////////////////////////////////////////////////////////////////
		public SceneTitleBack() {
			m_backGround = new ObjectTask();
			m_titleLogo = new ObjectTask();	
            m_titlePressStart = new TitleStringObjectTask();
			m_timer = new Time();
		}

		/// <summary>
		/// コンテンツデータの読み込み
		/// </summary>
		public override void LoadContent() {
			m_contentManager = new ContentManager( GameManagerRef.Game.Services, "Content" );
			m_backGround.Texture = m_contentManager.Load<Texture2D>( "img/bg/title_bg_1" );		
			m_backGround.Depth = 1.0f; //一番うしろ

			//タイトルロゴ
			m_titleLogo.Texture = m_contentManager.Load<Texture2D>( "img/system/title_logo" );
			m_titleLogo.Origin = new Vector2( m_titleLogo.Rect.Width / 2.0f, m_titleLogo.Rect.Height / 2.0f );
			m_titleLogo.Pos = new Vector2( Common.SCREEN_HALF_WIDTH, 150.0f );
			
			//Aボタンで開始のテキスト
			m_titlePressStart.Texture = m_contentManager.Load<Texture2D>( "img/str/str_press_start" );
			m_titlePressStart.Origin = new Vector2( m_titlePressStart.Rect.Width / 2.0f, m_titlePressStart.Rect.Height / 2.0f );
			m_titlePressStart.Pos = new Vector2( Common.SCREEN_HALF_WIDTH, 480.0f );

			GameManagerRef.SoundManager.PlayBGM( Common.BGM_TITLE );
		}

		/// <summary>
		/// アンロードする
		/// </summary>
		public override void UnloadContent() {
			m_contentManager.Unload();
		}

		/// <summary>
		/// 更新する
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="otherScreenHasFocus"></param>
		public override void Update( GameTime gameTime, bool otherScreenHasFocus ) {
			base.Update( gameTime, otherScreenHasFocus );

			switch( m_eMode ) {
				case eSceneTitleMode.SceneTitleMode_Normal:
					{
						// The press-start string is only updated in Normal mode, so it stops
						// changing once start is pressed.
						m_titlePressStart.Update();
					}
					break;
				case eSceneTitleMode.SceneTitleMode_Dialog:
					{
						if( Guide.IsTrialMode == false ) {
						
							SaveData saveData = new SaveData();
							// The storage box is requested on every update in this mode until it
							// returns true. Only then is the save data adopted, its volumes
							// applied and a 60-tick delay started.
							if( GameManagerRef.StorageDeviceManager.ShowSelectStorageDeviceBox( null, ref saveData ) == true ) {
								//セーブデータをコピー
								GameData.Instance.SaveData = saveData;
								m_eMode = eSceneTitleMode.SceneTitleMode_Loading;
						
								//音量設定
								GameManagerRef.SoundManager.VOLUME_BGM = saveData.BGM_Volume;
								GameManagerRef.SoundManager.VOLUME_SE = saveData.SE_Volume;

								m_timer.SetTimer( 60 ); //少し遅延させる
							}
						}
						else {
							// Trial mode skips choosing storage and setting volumes, and waits a
							// single tick.
							m_timer.SetTimer( 1 );
							m_eMode = eSceneTitleMode.SceneTitleMode_Loading;
						}
					}
					break;
				case eSceneTitleMode.SceneTitleMode_Loading:
					{
						m_timer.Update();
						// When the timer runs out, the full version starts loading straight away,
						// while trial mode first goes to the Trial notice.
						if( m_timer.CheckTimer() == true ) {
							//ローディング開始
							if( Guide.IsTrialMode == false ) {
								GameManagerRef.LoadingScene.ShowLoading( eFadeType.FadeType_FastReturn,
									false,
									0.5f,
									0.5f,
									false,
									new SceneBase[4] {
										new SceneBackSky(),
										new SceneMenuBack(),
										new SceneTopMenuBack(),
										new SceneTopMenu(),
									} );
							}
							else {
								m_eMode = eSceneTitleMode.SceneTitleMode_Trial;
							}
						}
					}
					break;
				case eSceneTitleMode.SceneTitleMode_Trial:
					{
						int? pRet = MessageBoxManager.ShowMessageBox( "確認",
							"お試し版ではゲームデータがセーブされません。",
							Common.MSG_OK,
							Common.MSG_SELECT_OK,
							MessageBoxIcon.Alert );
						// The notice is requested on every update until it returns a result.
						// Setting MAX before ShowLoading stops this branch from running again.
						if( pRet != null ) {
							m_eMode = eSceneTitleMode.SceneTitleMode_MAX;
							GameManagerRef.LoadingScene.ShowLoading( eFadeType.FadeType_FastReturn,
								false,
								0.5f,
								0.5f,
								false,
								new SceneBase[4] {
									new SceneBackSky(),
									new SceneMenuBack(),
									new SceneTopMenuBack(),
									new SceneTopMenu(),
								} );
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 描画する
		/// </summary>
		/// <param name="gameTime"></param>
		public override void Draw( GameTime gameTime ) {
			SpriteBatch spriteBatch = new SpriteBatch( GameManagerRef.GraphicsDevice );
			spriteBatch.Begin( SpriteSortMode.BackToFront,
				BlendState.NonPremultiplied );
			m_backGround.Draw( spriteBatch );
			m_titleLogo.Draw( spriteBatch );
			m_titlePressStart.Draw( spriteBatch );
			spriteBatch.End();
			spriteBatch.Dispose();
		}

		/// <summary>
		/// 入力処理
		/// </summary>
		/// <param name="input"></param>
		public override void HandleInput( ControllerManager input ) {
			// Input is ignored outside Normal mode, so a start press can only trigger the Dialog
			// step once.
			if( m_eMode != eSceneTitleMode.SceneTitleMode_Normal ) {
				return;
			}

			if( input.SetControllerId( PlayerIndex.One ) == true || input.IsStartAll() ) {
				m_eMode = eSceneTitleMode.SceneTitleMode_Dialog;
				GameManagerRef.SoundManager.PlaySE( Common.SE_START );
			}
		}
	}
}
