/*
 * Converts XNA keyboard polling into per-key records for the arrow keys, Enter, Space, Escape and
 * the letters A to Z. KeyboardPropaerty owns one KeyboardInput and forwards Update to it; each
 * Update keeps the previous KeyboardState, takes a new one and feeds every tracked key's down flag
 * to its KeyboardInputState. Each record reports held, newly pressed and a held-sample count, plus
 * an auto-repeat pulse from the inherited Repeat machine. All of these count Update calls, so
 * Update belongs once per frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    /// <summary>
    /// Same outputs as GamePadButtonState but driven by a plain bool, with the flags set inside the
    /// pressed and released branches instead of being derived from a rebuilt previous state.
    /// </summary>
    public class KeyboardInputState : Repeat , I_ButtonState
    {
        private bool m_isPressed;

        public bool Pressed { get { return m_isPressed; } }

        private bool m_isJustPressed;

        public bool JustPressed { get { return m_isJustPressed; } }

        private ushort m_uContinueCnt;

        public ushort ContinueCnt { get { return m_uContinueCnt; } }

        /// <summary>
        /// The Update(false) call after the base constructor leaves the key released with a zero
        /// count, matching the base's initial Released state.
        /// </summary>
        public KeyboardInputState(UInt16 uFirstInterval, UInt16 uRepeatInterval) :
            base(uFirstInterval, uRepeatInterval)
        {
            //初回のボタン情報
            Update(false);
        }

        public void Update(bool isPressed)
        {
            // The old value is copied before m_isPressed is overwritten, because the newly-pressed
            // test below needs it.
            bool isPrevPressed = m_isPressed;

            //現在の押下を格納
            if (isPressed)
            {
                // While held, the count goes 1, 2, 3 on successive samples; it is a ushort, so it
                // holds at most 65535.
                m_isPressed = true;

                //継続情報
                m_uContinueCnt++;

                //押下
                if (!isPrevPressed)
                {
                    // True only on the first held sample after a released one; the following held
                    // samples set it back to false.
                    m_isJustPressed = true;
                }
                else
                {
                    m_isJustPressed = false;
                }
            }
            else
            {
                // Any released sample clears all three values, so a tap lasting one sample shows
                // JustPressed on that sample only.
                m_isPressed = false;

                m_isJustPressed = false;

                //継続情報
                m_uContinueCnt = 0;
            }

            //リピート情報渡し
            base.Update(isPressed);
        }
    };

    /// <summary>
    /// キーボード制御クラス
    /// </summary>
    public sealed class KeyboardPropaerty
    {
        /// <summary>
        /// Created once in the constructor and handed out by reference through GetKeyboardInput, so
        /// all callers share the same per-key records.
        /// </summary>
        private KeyboardInput m_KeyboardInput;

        public KeyboardInput GetKeyboardInput { get { return m_KeyboardInput; } }

        /// <summary>
        /// インスタンス構築
        /// </summary>
        public KeyboardPropaerty()
        {
            m_KeyboardInput = new KeyboardInput();
        }

        /// <summary>
        /// 毎フレーム入力処理
        /// </summary>
        public void Update()
        {
            // Forwards to the single KeyboardInput; every held count and repeat interval counts
            // these calls, so one call per frame keeps the timing in frames.
            m_KeyboardInput.Update();
        }

        /// <summary>
        /// キーボード入力情報
        /// </summary>
        public class KeyboardInput : I_KeyboardState
        {
            /// <summary>
            /// キーボードインデックス
            /// </summary>
            private enum KeyboardKeyIndex
            {
                /// <summary>
                /// Each value is an index into m_kbButtons and KEYBOARD_KEY_MAX, 33 here, is the
                /// array length; a key added before it also needs a property and a line in Update,
                /// or its record stays released.
                /// </summary>
                ARROW_UP = 0,
                ARROW_DOWN,
                ARROW_LEFT,
                ARROW_RIGHT,
                ENTER,
                SPACE,
                ESCAPE,
                A,
                B,
                C,
                D,
                E,
                F,
                G,
                H,
                I,
                J,
                K,
                L,
                M,
                N,
                O,
                P,
                Q,
                R,
                S,
                T,
                U,
                V,
                W,
                X,
                Y,
                Z,
                KEYBOARD_KEY_MAX,
            };

            /// <summary>
            /// キーボードの状態情報(前)
            /// </summary>
            private KeyboardState m_kbPrev;
            /// <summary>
            /// キーボードの状態情報(後)
            /// </summary>
            private KeyboardState m_kbCurr;

            /// <summary>
            /// キーボードボタン情報
            /// </summary>
            private KeyboardInputState[] m_kbButtons;

            /// <summary>
            /// Each getter returns the record object in the array, so its values reflect the last
            /// Update call.
            /// </summary>
            public I_ButtonState ARROW_UP
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.ARROW_UP]; }
            }
            public I_ButtonState ARROW_DOWN
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.ARROW_DOWN]; }
            }
            public I_ButtonState ARROW_LEFT
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.ARROW_LEFT]; }
            }
            public I_ButtonState ARROW_RIGHT
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.ARROW_RIGHT]; }
            }
            public I_ButtonState ENTER
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.ENTER]; }
            }
            public I_ButtonState SPACE
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.SPACE]; }
            }
            public I_ButtonState ESCAPE
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.ESCAPE]; }
            }
            public I_ButtonState A
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.A]; }
            }
            public I_ButtonState B
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.B]; }
            }
            public I_ButtonState C
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.C]; }
            }
            public I_ButtonState D
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.D]; }
            }
            public I_ButtonState E
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.E]; }
            }
            public I_ButtonState F
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.F]; }
            }
            public I_ButtonState G
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.G]; }
            }
            public I_ButtonState H
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.H]; }
            }
            public I_ButtonState I
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.I]; }
            }
            public I_ButtonState J
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.J]; }
            }
            public I_ButtonState K
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.K]; }
            }
            public I_ButtonState L
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.L]; }
            }
            public I_ButtonState M
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.M]; }
            }
            public I_ButtonState N
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.N]; }
            }
            public I_ButtonState O
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.O]; }
            }
            public I_ButtonState P
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.P]; }
            }
            public I_ButtonState Q
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.Q]; }
            }
            public I_ButtonState R
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.R]; }
            }
            public I_ButtonState S
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.S]; }
            }
            public I_ButtonState T
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.T]; }
            }
            public I_ButtonState U
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.U]; }
            }
            public I_ButtonState V
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.V]; }
            }
            public I_ButtonState W
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.W]; }
            }
            public I_ButtonState X
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.X]; }
            }
            public I_ButtonState Y
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.Y]; }
            }
            public I_ButtonState Z
            {
                get { return m_kbButtons[(byte)KeyboardKeyIndex.Z]; }
            }
            
            /// <summary>
            /// The array is allocated before the Update call, which writes every slot; after that
            /// first Update m_kbCurr holds a real snapshot and m_kbPrev the default KeyboardState.
            /// </summary>
            public KeyboardInput()
            {
                //キーボードボタン情報
                m_kbButtons = new KeyboardInputState[(byte)KeyboardKeyIndex.KEYBOARD_KEY_MAX];
                for (byte j = 0; j < m_kbButtons.Length; j++)
                {
                    // 30 and 5 give the same repeat timing as the game pad records.
                    m_kbButtons[j] = new KeyboardInputState(30, 5);
                }

                //初回入力情報
                Update();
            }

            /// <summary>
            /// キーボードの状態情報更新
            /// </summary>
            public void Update()
            {
                //前の状態情報を取得
                m_kbPrev = m_kbCurr;

                //現在の状態情報を取得
                m_kbCurr = Keyboard.GetState();

                //各ボタン
                m_kbButtons[(byte)KeyboardKeyIndex.ARROW_UP].Update(m_kbCurr.IsKeyDown(Keys.Up));
                // Every key is read from the single snapshot taken above, so all records advance
                // from the same moment of keyboard state.
                m_kbButtons[(byte)KeyboardKeyIndex.ARROW_DOWN].Update(m_kbCurr.IsKeyDown(Keys.Down));
                m_kbButtons[(byte)KeyboardKeyIndex.ARROW_LEFT].Update(m_kbCurr.IsKeyDown(Keys.Left));
                m_kbButtons[(byte)KeyboardKeyIndex.ARROW_RIGHT].Update(m_kbCurr.IsKeyDown(Keys.Right));
                m_kbButtons[(byte)KeyboardKeyIndex.ENTER].Update(m_kbCurr.IsKeyDown(Keys.Enter));
                m_kbButtons[(byte)KeyboardKeyIndex.SPACE].Update(m_kbCurr.IsKeyDown(Keys.Space));
                m_kbButtons[(byte)KeyboardKeyIndex.ESCAPE].Update(m_kbCurr.IsKeyDown(Keys.Escape));
                m_kbButtons[(byte)KeyboardKeyIndex.A].Update(m_kbCurr.IsKeyDown(Keys.A));
                m_kbButtons[(byte)KeyboardKeyIndex.B].Update(m_kbCurr.IsKeyDown(Keys.B));
                m_kbButtons[(byte)KeyboardKeyIndex.C].Update(m_kbCurr.IsKeyDown(Keys.C));
                m_kbButtons[(byte)KeyboardKeyIndex.D].Update(m_kbCurr.IsKeyDown(Keys.D));
                m_kbButtons[(byte)KeyboardKeyIndex.E].Update(m_kbCurr.IsKeyDown(Keys.E));
                m_kbButtons[(byte)KeyboardKeyIndex.F].Update(m_kbCurr.IsKeyDown(Keys.F));
                m_kbButtons[(byte)KeyboardKeyIndex.G].Update(m_kbCurr.IsKeyDown(Keys.G));
                m_kbButtons[(byte)KeyboardKeyIndex.H].Update(m_kbCurr.IsKeyDown(Keys.H));
                m_kbButtons[(byte)KeyboardKeyIndex.I].Update(m_kbCurr.IsKeyDown(Keys.I));
                m_kbButtons[(byte)KeyboardKeyIndex.J].Update(m_kbCurr.IsKeyDown(Keys.J));
                m_kbButtons[(byte)KeyboardKeyIndex.K].Update(m_kbCurr.IsKeyDown(Keys.K));
                m_kbButtons[(byte)KeyboardKeyIndex.L].Update(m_kbCurr.IsKeyDown(Keys.L));
                m_kbButtons[(byte)KeyboardKeyIndex.M].Update(m_kbCurr.IsKeyDown(Keys.M));
                m_kbButtons[(byte)KeyboardKeyIndex.N].Update(m_kbCurr.IsKeyDown(Keys.N));
                m_kbButtons[(byte)KeyboardKeyIndex.O].Update(m_kbCurr.IsKeyDown(Keys.O));
                m_kbButtons[(byte)KeyboardKeyIndex.P].Update(m_kbCurr.IsKeyDown(Keys.P));
                m_kbButtons[(byte)KeyboardKeyIndex.Q].Update(m_kbCurr.IsKeyDown(Keys.Q));
                m_kbButtons[(byte)KeyboardKeyIndex.R].Update(m_kbCurr.IsKeyDown(Keys.R));
                m_kbButtons[(byte)KeyboardKeyIndex.S].Update(m_kbCurr.IsKeyDown(Keys.S));
                m_kbButtons[(byte)KeyboardKeyIndex.T].Update(m_kbCurr.IsKeyDown(Keys.T));
                m_kbButtons[(byte)KeyboardKeyIndex.U].Update(m_kbCurr.IsKeyDown(Keys.U));
                m_kbButtons[(byte)KeyboardKeyIndex.V].Update(m_kbCurr.IsKeyDown(Keys.V));
                m_kbButtons[(byte)KeyboardKeyIndex.W].Update(m_kbCurr.IsKeyDown(Keys.W));
                m_kbButtons[(byte)KeyboardKeyIndex.X].Update(m_kbCurr.IsKeyDown(Keys.X));
                m_kbButtons[(byte)KeyboardKeyIndex.Y].Update(m_kbCurr.IsKeyDown(Keys.Y));
                // This is the last tracked key; a key not listed in these lines is never read,
                // even though m_kbCurr holds its state.
                m_kbButtons[(byte)KeyboardKeyIndex.Z].Update(m_kbCurr.IsKeyDown(Keys.Z));
            }
        }
    }
}
