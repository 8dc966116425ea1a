/*
 * Shows a start string at the centre of the screen. LoadContent loads the image and pivots it on
 * its own centre, and DispString sets it to white and arms timer slot 0 with 3×60.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia {
	class GameStartObject : GameStringObjectTask {
		public GameStartObject() {
		}

		/// <summary>
		/// コンテンツデータロード
		/// </summary>
		/// <param name="content"></param>
		public override void LoadContent( ContentManager content ) {
			Texture = content.Load<Texture2D>( "img/str/str_start" );
			m_origin = new Vector2( m_tex.Width / 2.0f, m_tex.Height / 2.0f );
			m_pos = new Vector2( Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT );		
		}

		/// <summary>
		/// 文字出力開始
		/// </summary>
		public override void DispString() {
			m_color = Color.White;
			SetTimer( 0, 3*60 );
		}
	}
}
