/*
 * Declares the four states a scene can be in and the two directions a scene transition can take.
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
    //! @brief      シーンのステート
    //!
    //! @date       5/27/2014
    //--------------------------------------------------------------
    public enum SceneState
    {
        /// <summary>
        /// Values run from 0 in the order a scene is listed here: coming on, active, going off,
        /// hidden.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    };

    //--------------------------------------------------------------
    //!
    //! @brief      シーンの遷移タイプ
    //!
    //! @date       5/27/2014
    //--------------------------------------------------------------
    public enum SceneTransitionType
    {
        /// <summary>
        /// The two transition types have explicit opposite signs, -1 and 1, and no member equals 0.
        /// </summary>
        SceneTransitionOn = -1,
        SceneTransitionOFF = 1,
    };
}
