/*
 * A sprite showing the press-start text, centred on screen once LoadContent runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia {
	/// <summary>
	/// ゲーム開始待ちのメッセージ（スタートボタンを押すまで表示）
	/// </summary>
	class GameStartMassage : ObjectTask {
		/// <summary>
		/// コンテンツデータロード
		/// </summary>
		/// <param name="content"></param>
		public override void LoadContent( ContentManager content ) {
			// Using the Texture property rather than the field also sets Rect to the whole image.
			Texture = content.Load<Texture2D>( "img/str/str_press_start" );
			m_origin = new Vector2( m_tex.Width / 2.0f, m_tex.Height / 2.0f );
			m_pos = new Vector2( Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT );
		}
	}
}
