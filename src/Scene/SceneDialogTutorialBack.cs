/*
 * Shows one tutorial image at the centre of the screen and closes when cancel is pressed. The
 * constructor stores an index, and LoadContent uses it to pick the image, which it loads into a
 * content manager owned by this scene. LoadContent also sets up a single Back button hint, and
 * UnloadContent releases that content manager. Draw renders the image in its own sprite batch and
 * then draws the button hints.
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
	/// チュートリアル表示画面
	/// </summary>
	public class SceneDialogTutorialBack : SceneBase {
		ObjectTask m_windowBack = null;

		int m_tutorialIdx = 0;

		public SceneDialogTutorialBack( int idx ) {
			m_windowBack = new ObjectTask();
			m_tutorialIdx = idx;
		}
		
		public override void LoadContent() {
			m_contentManager = new ContentManager( GameManagerRef.Game.Services, "Content" );			
			string file = "";
			// Only 0 through 4 pick an image. The order matches the order in which
			// SceneTutorialMenu adds its entries, because that menu passes the index of the
			// selected entry in here.
			switch( m_tutorialIdx ) {
				case 0:
					{
						file = "img/windows/tutorial_fati";
					}
					break;
				case 1:
					{
						file = "img/windows/tutorial_arrow";
					}
					break;
				case 2:
					{
						file = "img/windows/tutorial_light";
					}
					break;
				case 3:
					{
						file = "img/windows/tutorial_gold_leaf";
					}
					break;
				case 4:
					{
						file = "img/windows/tutorial_enemy";
					}
					break;
			}
			m_windowBack.Texture = m_contentManager.Load<Texture2D>( file );
			// Centring the origin on the image makes Pos its midpoint, so the image sits exactly
			// at the centre of the screen.
			m_windowBack.Origin = new Vector2( m_windowBack.Rect.Width / 2.0f, m_windowBack.Rect.Height / 2.0f );
			m_windowBack.Pos = new Vector2( Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT );
			m_windowBack.Depth = 1.0f;

			this.ButtonHelp.LoadContent( m_contentManager );
			long buttonFlg = (long)eButtonHelpImageId.ButtonHelpImageId_B;
			string[] pMessage = new string[1] {
				ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Back]
			};
			this.ButtonHelp.SetButtonHelpInfo( buttonFlg, pMessage );
		}

		public override void UnloadContent() {
			m_contentManager.Unload();
		}

		public override void Update( GameTime gameTime, bool otherScreenHasFocus ) {
			base.Update( gameTime, otherScreenHasFocus );
		}

		public override void Draw( GameTime gameTime ) {
			// A sprite batch is created and disposed on every draw. The button hints are drawn
			// after End, so they appear over the image.
			SpriteBatch spriteBatch = new SpriteBatch( GameManagerRef.GraphicsDevice );
			spriteBatch.Begin( SpriteSortMode.BackToFront,
				BlendState.NonPremultiplied );
			m_windowBack.Draw( spriteBatch );
			spriteBatch.End();
			spriteBatch.Dispose();
			this.ButtonHelp.Draw( GameManagerRef.GraphicsDevice );
		}

		public override void HandleInput( ControllerManager input ) {
			if( input.IsCancelAll() ) {
				ExitScreen();
				GameManagerRef.SoundManager.PlaySE( Common.SE_CANCEL );
			}
		}
	}
}
