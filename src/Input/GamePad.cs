/*
 * Turns one XNA game pad's polled state into per-frame button records: each digital button, each
 * stick direction and each trigger gets a GamePadButtonState that reports held, newly pressed, a
 * held-sample count and, through Repeat, an auto-repeat pulse. GamePadProperty owns one
 * GamePadController for a PlayerIndex and forwards Update and vibration calls to it. Each
 * controller Update first advances the timed vibration, then moves the current snapshot to
 * Previous, polls the pad and feeds every record. The held counts, repeat intervals and vibration
 * lengths are all measured in Update calls, so Update belongs once per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    /// <summary>
    /// Per-input state built from successive samples: Pressed, JustPressed and ContinueCnt are kept
    /// here, while the inherited Repeat machine tracks auto-repeat from the same samples, so both
    /// views stay in step as long as every sample goes through Update or UpdateStick.
    /// </summary>
    public class GamePadButtonState : Repeat , I_ButtonState
    {
        /// <summary>
        /// Held flag from the last sample; it also serves as the previous state for the next Update
        /// or UpdateStick, so a record fed by both methods compares each sample against whichever
        /// ran last.
        /// </summary>
        private bool isPressed;

        public bool Pressed { get { return isPressed; } }

        private bool isJustPressed;

        public bool JustPressed { get { return isJustPressed; } }

        /// <summary>
        /// Number of consecutive held samples, counting the one that pressed the input; 0 whenever
        /// the last sample was released.
        /// </summary>
        private ushort m_uContinueCnt;

        public ushort ContinueCnt { get { return m_uContinueCnt; } }

        /// <summary>
        /// The base constructor stores the intervals first; the Update(Released) call then leaves
        /// every flag false, the count at 0 and the repeat state Released, so a record read before
        /// the first poll reports nothing held.
        /// </summary>
        public GamePadButtonState(ushort uFirstInterval, ushort uRepeatInterval) :
        base(uFirstInterval, uRepeatInterval)
        {
            //初回のボタン情報
            Update(ButtonState.Released);
        }

        public void Update(ButtonState bsCurrent)
        {
            //現在の押下情報を保持
            ButtonState bsPrev;
            // The previous state is rebuilt from isPressed before that field is overwritten, so no
            // separate previous-state field is needed.
            if (isPressed)
            {
                bsPrev = ButtonState.Pressed;
            }
            else
            {
                bsPrev = ButtonState.Released;
            }

            //現在の押下を格納
            if( bsCurrent == ButtonState.Pressed )
            {
                isPressed = true;
            }
            else
            {
                isPressed = false;
            }

            //押下
            if (bsPrev == ButtonState.Released && bsCurrent == ButtonState.Pressed)
            {
                isJustPressed = true;
            }
            else
            {
                isJustPressed = false;
            }

            //継続情報
            if( bsCurrent == ButtonState.Pressed )
            {
                m_uContinueCnt++;
            }
            else
            {
                m_uContinueCnt = 0;
            }

            //リピート情報渡し
            base.Update(bsCurrent);
        }

        /// <summary>
        /// Treats an analog axis or trigger value as a digital button: only values of 0.9 or more
        /// count as pressed, and negative values never do, which is why each stick direction has
        /// its own record fed with a sign-adjusted value.
        /// </summary>
        public void UpdateStick(float fCurrent)
        {
            float fPrev;
            if (isPressed)
            {
                fPrev = 1.0f;
            }
            else
            {
                fPrev = 0.0f;
            }

            if (fCurrent >= 0.9f)
            {
                isPressed = true;
            }
            else
            {
                isPressed = false;
                // Zeroing a below-threshold value matters: base.UpdateStick resets only on exactly
                // 0.0, so a resting value such as 0.3 would otherwise advance the repeat machine
                // while Pressed reports released.
                fCurrent = 0.0f;
            }

            // Example: samples 0.5, 0.92, 0.95 give JustPressed false, true, false, because 0.5
            // was mapped to 0 and both later samples clear the threshold.
            if (fPrev == 0.0f && fCurrent != 0.0f)
            {
                isJustPressed = true;
            }
            else
            {
                isJustPressed = false;
            }

            if (fCurrent != 0.0f)
            {
                m_uContinueCnt++;
            }
            else
            {
                m_uContinueCnt = 0;
            }

            //リピート情報渡し
            base.UpdateStick(fCurrent);
        }
    };

    /// <summary>
    /// Holds one player's controller; callers poll through Update once per frame and read inputs
    /// through GamePadData.
    /// </summary>
    public sealed class GamePadProperty
    {
        private GamePadController gpGamePadController;

        public GamePadProperty(PlayerIndex pPadNum)
        {
            gpGamePadController = new GamePadController(pPadNum);
        }

        /// <summary>
        /// Returns the same controller every time, so records read through it change after each
        /// Update.
        /// </summary>
        public GamePadController GamePadData { get{return gpGamePadController;} }

        public void Update()
        {
            gpGamePadController.Update();
        }

        /// <summary>
        /// Reading or writing this is the same as using IsVibration on the controller, including
        /// the immediate motor stop when set to false.
        /// </summary>
        public bool VibFlag { get { return gpGamePadController.IsVibration; } set { gpGamePadController.IsVibration = value; } }

        public void VibrationInit(float l, float r, short vibCount )
        {
            gpGamePadController.VibrationInit(l, r, vibCount);
        }

        /// <summary>
        /// ゲームパッド入力情報
        /// </summary>
        public class GamePadController : I_GamePadState
        {
            /// <summary>
            /// ゲームパッドインデックス
            /// </summary>
            private enum GamePadButtonIndex
            {
                /// <summary>
                /// Each value is an index into m_gpButtons and the final entry GamePadButtonMAX, 24
                /// here, sizes the array, so a new entry must go before it and also needs a
                /// property and a line in Update, or its record stays released.
                /// </summary>
                START = 0,
                BACK,
                DPAD_UP,
                DPAD_DOWN,
                DPAD_LEFT,
                DPAD_RIGHT,
                A,
                B,
                X,
                Y,
                LEFT_STICK_UP,
                LEFT_STICK_DOWN,
                LEFT_STICK_LEFT,
                LEFT_STICK_RIGHT,
                RIGHT_STICK_UP,
                RIGHT_STICK_DOWN,
                RIGHT_STICK_LEFT,
                RIGHT_STICK_RIGHT,
                LEFT_SHOULDER,
                RIGHT_SHOULDE,
                LEFT_STICK,
                RIGHT_STICK,
                LEFT_TRIGGER,
                RIGHT_TRIGGER,
                GamePadButtonMAX,
            };

            /// <summary>
            /// プレーヤーインデックス
            /// </summary>
            private PlayerIndex pPlayerID;

            /// <summary>
            /// プレーヤーインデックスプロパティ
            /// </summary>
            public PlayerIndex PlayerID { get { return pPlayerID; } }


            /// <summary>
            /// バイブレーション弱
            /// </summary>
            private float m_fVibLeft;

            /// <summary>
            /// バイブレーション強
            /// </summary>
            private float m_fVibRight;

            /// <summary>
            /// バイブレーション継続フレーム数
            /// </summary>
            private short m_sVibCount;

            /// <summary>
            /// ゲームパッドの状態情報(前)
            /// </summary>
            private GamePadState m_gpsPrev;
            /// <summary>
            /// ゲームパッドの状態情報(後)
            /// </summary>
            private GamePadState m_gpsCurr;

            /// <summary>
            /// ゲームパッドの状態プロパティ(Previous)
            /// </summary>
            public GamePadState Previous { get { return m_gpsPrev; } }
            /// <summary>
            /// ゲームパッドの状態プロパティ(Current)
            /// </summary>
            public GamePadState Current { get { return m_gpsCurr; } }

            /// <summary>
            /// ゲームパッドボタン情報
            /// </summary>
            private GamePadButtonState[] m_gpButtons;

            /// <summary>
            /// 挿されているかどうか
            /// </summary>
            public bool IsConnect { get { return Current.IsConnected; } }

            /// <summary>
            /// バイブレーションを行うかどうか
            /// </summary>
            private bool isVibration;

            /// <summary>
            /// バイブレーションを行うかどうかプロパティ
            /// </summary>
            public bool IsVibration
            { 
                get { return isVibration; } 
                set
                {
                    isVibration = value;
                    // Turning vibration off sends zero strength at once, because VibrationUpdate
                    // skips SetVibration while the flag is false and the motors would otherwise
                    // keep their last level; turning it on sends nothing until the next Update.
                    if (!isVibration)
                    {
                        GamePad.SetVibration(pPlayerID, 0.0f, 0.0f);
                    }
                }
            }

            public I_ButtonState START
            {
                // Each input property returns the record object held in m_gpButtons, so callers
                // see the values from the most recent Update.
                get { return m_gpButtons[(byte)GamePadButtonIndex.START]; }
            }

            public I_ButtonState BACK
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.BACK]; }
            }

            public I_ButtonState DPAD_UP
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.DPAD_UP]; }
            }

            public I_ButtonState DPAD_DOWN
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.DPAD_DOWN]; }
            }

            public I_ButtonState DPAD_LEFT
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.DPAD_LEFT]; }
            }

            public I_ButtonState DPAD_RIGHT
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.DPAD_RIGHT]; }
            }
            
            public I_ButtonState A
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.A]; }
            }

            public I_ButtonState B
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.B]; }
            }

            public I_ButtonState X
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.X]; }
            }

            public I_ButtonState Y
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.Y]; }
            }

            public I_ButtonState LEFT_SHOULDER
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.LEFT_SHOULDER]; }
            }

            public I_ButtonState RIGHT_SHOULDE
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.RIGHT_SHOULDE]; }
            }

            public I_ButtonState LEFT_STICK
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK]; }
            }

            public I_ButtonState RIGHT_STICK
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK]; }
            }

            /// <summary>
            /// Stick-direction records are fed by UpdateStick with sign-adjusted axis values, so
            /// each counts as pressed only when the stick is tilted at least 0.9 toward that
            /// direction.
            /// </summary>
            public I_ButtonState LEFT_STICK_UP
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_UP]; }
            }

            public I_ButtonState LEFT_STICK_DOWN
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_DOWN]; }
            }
            public I_ButtonState LEFT_STICK_LEFT
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_LEFT]; }
            }

            public I_ButtonState LEFT_STICK_RIGHT
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_RIGHT]; }
            }

            public I_ButtonState RIGHT_STICK_UP
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_UP]; }
            }

            public I_ButtonState RIGHT_STICK_DOWN
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_DOWN]; }
            }


            public I_ButtonState RIGHT_STICK_LEFT
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_LEFT]; }
            }

            public I_ButtonState RIGHT_STICK_RIGHT
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_RIGHT]; }
            }

            /// <summary>
            /// Trigger records count as pressed only once the pull reaches 0.9.
            /// </summary>
            public I_ButtonState LEFT_TRIGGER
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.LEFT_TRIGGER]; }
            }

            public I_ButtonState RIGHT_TRIGGER
            {
                get { return m_gpButtons[(byte)GamePadButtonIndex.RIGHT_TRIGGER]; }
            }

            /// <summary>
            /// The raw thumbstick and trigger values come straight from the current snapshot,
            /// without the 0.9 threshold the records apply.
            /// </summary>
            public float THUMBSTICK_LEFT_X
            {
                get { return m_gpsCurr.ThumbSticks.Left.X; }
            }

            public float THUMBSTICK_LEFT_Y
            {
                // Y is negated, so pushing the stick down gives a positive value and up a negative
                // one, the opposite of the XNA sign.
                get { return -m_gpsCurr.ThumbSticks.Left.Y; }
            }

            public float THUMBSTICK_RIGHT_X
            {
                get { return m_gpsCurr.ThumbSticks.Right.X; }
            }

            public float THUMBSTICK_RIGHT_Y
            {
                get { return -m_gpsCurr.ThumbSticks.Right.Y; }
            }

            public float TRIGGER_LEFT
            {
                get { return m_gpsCurr.Triggers.Left; }
            }

            public float TRIGGER_RIGHT
            {
                get { return m_gpsCurr.Triggers.Right; }
            }

            /// <summary>
            /// インスタンス構築
            /// </summary>
            /// <param name="pPlayerID">プレーヤーインデックス</param>
            public GamePadController(PlayerIndex pPlayerID)
            {
                // The button array must exist before the Update call at the end, which indexes
                // every entry.
                this.pPlayerID = pPlayerID;

                //ゲームパッドボタン情報
                m_gpButtons = new GamePadButtonState[(byte)GamePadButtonIndex.GamePadButtonMAX];
                for (byte i = 0; i < m_gpButtons.Length; i++)
                {
                    // Every record waits 30 samples before the first repeat and 5 between repeats;
                    // Repeat shows how these turn into pulse timing.
                    m_gpButtons[i] = new GamePadButtonState(30, 5);
                }

                //初期化
                isVibration = true;
                // Zero strength and count, with isVibration just set true, make the Update below
                // send zero vibration to the pad during construction.
                VibrationInit(0f , 0f , 0);

                //初回入力情報
                Update();
            }


            /// <summary>
            /// バイブレーション設定
            /// </summary>
            /// <param name="l">低周波数バイブレーション設定値</param>
            /// <param name="r">高周波数バイブレーション設定値</param>
            /// <param name="vibCount">バイブレーション継続フレーム数</param>
            public void VibrationInit( float l , float r , short vibCount )
            {
                // Replaces any running effect at once; the values reach the pad only on the next
                // Update, vibCount is the number of Updates that send them, and a count of 0 or
                // below makes the next Update send zero.
                m_fVibLeft = l;
                m_fVibRight = r;
                m_sVibCount = vibCount;
            }

            /// <summary>
            /// バイブレーションの更新
            /// </summary>
            private void VibrationUpdate()
            {
                // Example: VibrationInit(0.5, 1.0, 3) sends 0.5/1.0 on the next three Updates
                // while the count falls 3, 2, 1, 0, and the fourth Update finds 0, clears both
                // strengths and sends zero.
                if (m_sVibCount > 0)
                {
                    m_sVibCount--;
                }
                else
                {
                    m_fVibLeft = 0.0f;
                    m_fVibRight = 0.0f;
                }

                // The count runs down even while vibration is disabled, so an effect whose count
                // runs out in that time is not replayed when vibration is turned back on.
                if (isVibration)
                {
                    GamePad.SetVibration(pPlayerID, m_fVibLeft, m_fVibRight);
                }
            }

            public void StopVibration()
            {
                // Only the count is cleared; the strengths are zeroed and sent on the next Update,
                // so the motors keep running until then.
                m_sVibCount = 0;
            }

            /// <summary>
            /// ゲームパッドの状態情報更新
            /// </summary>
            public void Update()
            {
                //振動情報更新
                VibrationUpdate();

                //前の状態情報を取得
                m_gpsPrev = m_gpsCurr;

                //現在の状態情報を取得
                m_gpsCurr = GamePad.GetState(pPlayerID);

                //各ボタン
                m_gpButtons[(byte)GamePadButtonIndex.START].Update(m_gpsCurr.Buttons.Start);
                m_gpButtons[(byte)GamePadButtonIndex.BACK].Update(m_gpsCurr.Buttons.Back);

                // Digital inputs go through the ButtonState overload, so each counts as pressed
                // exactly when XNA reports Pressed for that sample.
                m_gpButtons[(byte)GamePadButtonIndex.DPAD_UP].Update(m_gpsCurr.DPad.Up);
                m_gpButtons[(byte)GamePadButtonIndex.DPAD_DOWN].Update(m_gpsCurr.DPad.Down);
                m_gpButtons[(byte)GamePadButtonIndex.DPAD_LEFT].Update(m_gpsCurr.DPad.Left);
                m_gpButtons[(byte)GamePadButtonIndex.DPAD_RIGHT].Update(m_gpsCurr.DPad.Right);

                m_gpButtons[(byte)GamePadButtonIndex.A].Update(m_gpsCurr.Buttons.A);
                m_gpButtons[(byte)GamePadButtonIndex.B].Update(m_gpsCurr.Buttons.B);
                m_gpButtons[(byte)GamePadButtonIndex.X].Update(m_gpsCurr.Buttons.X);
                m_gpButtons[(byte)GamePadButtonIndex.Y].Update(m_gpsCurr.Buttons.Y);

                m_gpButtons[(byte)GamePadButtonIndex.LEFT_SHOULDER].Update(m_gpsCurr.Buttons.LeftShoulder);
                m_gpButtons[(byte)GamePadButtonIndex.RIGHT_SHOULDE].Update(m_gpsCurr.Buttons.RightShoulder);

                m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK].Update(m_gpsCurr.Buttons.LeftStick);
                m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK].Update(m_gpsCurr.Buttons.RightStick);

                //スティック
                m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_UP].UpdateStick(m_gpsCurr.ThumbSticks.Left.Y);
                // Each axis feeds two records with opposite signs: a Left.Y of -0.95 gives DOWN
                // 0.95, pressed, and UP -0.95, released; near the center both sides are below 0.9
                // and released.
                m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_DOWN].UpdateStick(-m_gpsCurr.ThumbSticks.Left.Y);
                m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_LEFT].UpdateStick(-m_gpsCurr.ThumbSticks.Left.X);
                m_gpButtons[(byte)GamePadButtonIndex.LEFT_STICK_RIGHT].UpdateStick(m_gpsCurr.ThumbSticks.Left.X);
                m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_UP].UpdateStick(m_gpsCurr.ThumbSticks.Right.Y);
                m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_DOWN].UpdateStick(-m_gpsCurr.ThumbSticks.Right.Y);
                m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_LEFT].UpdateStick(-m_gpsCurr.ThumbSticks.Right.X);
                m_gpButtons[(byte)GamePadButtonIndex.RIGHT_STICK_RIGHT].UpdateStick(m_gpsCurr.ThumbSticks.Right.X);

                //トリガー
                m_gpButtons[(byte)GamePadButtonIndex.LEFT_TRIGGER].UpdateStick(m_gpsCurr.Triggers.Left);
                // Trigger values run from 0 to 1, so no sign change is needed and only a pull of
                // 0.9 or more presses.
                m_gpButtons[(byte)GamePadButtonIndex.RIGHT_TRIGGER].UpdateStick(m_gpsCurr.Triggers.Right);
            }
        }

    };


}
