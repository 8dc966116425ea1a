/*
 * Configures a static ground model for the map. The constructor tags the task with its type name,
 * and SetModelData stores the model and fixes its uniform scale, its depth and its orientation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNAnimation;

namespace Belsatia {
	/// <summary>
	/// マップ上の一部オブジェクトに使われるクラスです
	/// </summary>
	class MapObject_Ground_Meadow : MapObjectBase {
		private static readonly float Z_DEPTH = -5.0f;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="graphicsDevice"></param>
		public MapObject_Ground_Meadow(GraphicsDevice graphicsDevice): base( graphicsDevice ) {
			m_sTaskName = this.ToString();
		}

		/// <summary>
		/// モデルデータをセットする
		/// </summary>
		/// <param name="model"></param>
		public override void SetModelData( Model model ) {
			m_model = model;
			m_scale_v3 = new Vector3( Common.MAP_SCALE );
			Depth = Z_DEPTH;
			// Tips the model by -90 degrees about its pitch axis, stored in radians.
			m_fPitch = MathHelper.ToRadians( -90.0f );
		}
	}
}
