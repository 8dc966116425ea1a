/*
 * Lists nine anchor points for a menu image, grouped by horizontal position (left, center, right),
 * each with top, center and under.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Belsatia
{
    //--------------------------------------------------------------
    //!
    //! @brief メニュー画像の原点位置
    //!
    //! @date      2/26/2014
    //--------------------------------------------------------------
    public enum eMenuImageOrigin
	{
        /// <summary>
        /// Values run 0 to 8, so value / 3 gives the column and value % 3 the row. For example,
        /// RightCenter is 7: 7 / 3 = 2 (right) and 7 % 3 = 1 (center).
        /// </summary>
        MenuImageOrigin_LeftTop,
        MenuImageOrigin_LeftCenter,
        MenuImageOrigin_LeftUnder,

        MenuImageOrigin_CenterTop,
        MenuImageOrigin_CenterCenter,
        MenuImageOrigin_CenterUnder,

        MenuImageOrigin_RightTop,
        MenuImageOrigin_RightCenter,
        MenuImageOrigin_RightUnder,

        MenuImageOrigin_MAX,
	}
}
