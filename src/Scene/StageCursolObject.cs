/*
 * Draws a small cursor image low on the screen whose alpha keeps falling. LoadContent places it at
 * 40% scale and depth 0, Update lowers the alpha, and Draw uses this class's m_color so the change
 * shows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia {
	/// <summary>
	/// カーソル
	/// </summary>
	public class StageCursolObject : ObjectTask {
		Color m_color = Color.White;

		public StageCursolObject() {
		}

		/// <summary>
		/// コンテンツデータロード
		/// </summary>
		/// <param name="content"></param>
		public override void LoadContent( ContentManager content ) {
			Texture = content.Load<Texture2D>( "img/system/select_image_cursol" );
			Pos = new Vector2( Common.SCREEN_HALF_WIDTH, Common.SCREEN_HEIGHT - 150.0f );
			Origin = new Vector2( Rect.Width / 2.0f, Rect.Height / 2.0f );
			Depth = 0.0f;
			Scale = new Vector2( 0.4f );
		}

		public override void Update() {
			base.Update();
			// Alpha is a byte, so in the default unchecked context it wraps past zero (for example
			// 5, 0, 251, 246), which gives a repeating fade.
			m_color.A -= 5;
		}

		public override void Draw( SpriteBatch spriteBatch ) {
			spriteBatch.Draw( m_tex,
				m_pos,
				m_rect,
				m_color,
				m_fRadian,
				m_origin,
				m_scale,
				SpriteEffects.None,
				m_fDepth );
		}
	}
}
