/*
 * Declares the direction values used for input queries and the interfaces through which pad state
 * is read. I_ButtonState reports one input's pressed, just-pressed, repeat and hold-count status.
 * I_GamePadState exposes the previous and current XNA GamePadState, one I_ButtonState for each
 * button, stick direction and trigger, and the raw stick and trigger axis values.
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
    /// <summary>
    /// Passed to ControllerManager.IsDirectRepeatAll by the stage select menu. Values run UP = 0 to
    /// RIGHT = 3.
    /// </summary>
    public enum DirectData
    {
        UP = 0,
        DOWN,
        LEFT,
        RIGHT,
    };

    //--------------------------------------------------------------
    //!
    //! @brief      ゲームパッドボタンステートインターフェイス
    //!
    //! @date       5/24/2014
    //--------------------------------------------------------------
    public interface I_ButtonState
    {
        //リピートのインターバルステータスを取得
        ushort RepeatIntervalCnt { get; }

        //リピートのインターバルステータスを取得
        bool Repeated { get; }

        //押しているかどうか
        bool Pressed { get; }

        //押したかどうか
        bool JustPressed { get; }

        //連続で押しているカウント
        ushort ContinueCnt { get; }
    };

    //--------------------------------------------------------------
    //!
    //! @brief      ゲームパッドステートインターフェイス
    //!
    //! @date       5/24/2014
    //--------------------------------------------------------------
    public interface I_GamePadState
    {
        /// <summary>
        /// The XNA pad snapshots from the previous and current frames.
        /// </summary>
        GamePadState Previous { get; }
        GamePadState Current { get; }

        I_ButtonState START { get; }
        I_ButtonState BACK { get; }
        I_ButtonState DPAD_UP { get; }
        I_ButtonState DPAD_DOWN { get; }
        I_ButtonState DPAD_LEFT { get; }
        I_ButtonState DPAD_RIGHT { get; }
        I_ButtonState A { get; }
        I_ButtonState B { get; }
        I_ButtonState X { get; }
        I_ButtonState Y { get; }
        I_ButtonState LEFT_SHOULDER { get; }
        I_ButtonState RIGHT_SHOULDE { get; }
        I_ButtonState LEFT_STICK { get; }
        I_ButtonState RIGHT_STICK { get; }
        /// <summary>
        /// Stick directions and triggers are also offered as buttons, so they can be queried the
        /// same way as the D-pad.
        /// </summary>
        I_ButtonState LEFT_STICK_UP { get; }
        I_ButtonState LEFT_STICK_DOWN { get; }
        I_ButtonState LEFT_STICK_LEFT { get; }
        I_ButtonState LEFT_STICK_RIGHT { get; }
        I_ButtonState RIGHT_STICK_UP { get; }
        I_ButtonState RIGHT_STICK_DOWN { get; }
        I_ButtonState RIGHT_STICK_LEFT { get; }
        I_ButtonState RIGHT_STICK_RIGHT { get; }
        I_ButtonState LEFT_TRIGGER { get; }
        I_ButtonState RIGHT_TRIGGER { get; }

        /// <summary>
        /// Raw analog values, kept alongside the button-style views above.
        /// </summary>
        float THUMBSTICK_LEFT_X { get; }
        float THUMBSTICK_LEFT_Y { get; }
        float THUMBSTICK_RIGHT_X { get; }
        float THUMBSTICK_RIGHT_Y { get; }

        float TRIGGER_LEFT { get; }
        float TRIGGER_RIGHT { get; }
    }
}
