/*
 * Counts samples while an input stays held and raises a one-sample pulse on the first press and
 * then at fixed intervals. Three Update overloads accept a bool, an XNA ButtonState or a float and
 * run the same state machine; each treats false, Released or exactly 0.0 as release, which clears
 * every counter and returns to Released. Callers read Repeated for the pulse, State for the phase
 * and RepeatIntervalCnt for the number of pulses since the press began.
 */
namespace Belsatia
{
    /// <summary>
    /// 押しつづけた際にイベントを連続反応させるクラス
    /// </summary>
    public class Repeat
    {
        /// <summary>
        /// 現在の状態
        /// </summary>
        public enum RepeatState : byte
        {
            /// <summary>
            /// リリース
            /// </summary>
            Released = 0,

            /// <summary>
            /// 初回押下
            /// </summary>
            FirstPress = 1,

            /// <summary>
            /// 初回押下後のインターバル中
            /// </summary>
            FirstInterval = 2,

            /// <summary>
            /// リピート押下
            /// </summary>
            RepeatPress = 3,

            /// <summary>
            /// リピート中のインターバル
            /// </summary>
            RepeatInterval = 4,
        }

        /// <summary>
        /// 初回押し後のインターバルカウンタ
        /// </summary>
        private ushort m_uFirstIntervalCnt;

        /// <summary>
        /// リピート押し後のインターバルカウンタ
        /// </summary>
        private ushort m_uRepeatIntervalCnt;

        /// <summary>
        /// リピートした回数
        /// </summary>
        private ushort m_uCount;

        /// <summary>
        /// リピートした回数の取得プロパティ
        /// </summary>
        public ushort RepeatIntervalCnt { get { return m_uCount; } }

        /// <summary>
        /// 初回押下から初回押下潜伏期間
        /// </summary>
        private ushort m_uFirstInterval;

        /// <summary>
        /// 初回押下潜伏期間セッタゲッタ
        /// </summary>
        public ushort FirstInterVal { get {return m_uFirstInterval;} set {m_uFirstInterval = value;} }

        /// <summary>
        /// リピート押下から潜伏期間
        /// </summary>
        private ushort m_uRepeatInterval;

        /// <summary>
        /// リピート押下から潜伏期間セッタゲッタ
        /// </summary>
        public ushort RepeatInterval { get { return m_uRepeatInterval; } set { m_uRepeatInterval = value; } }

        /// <summary>
        /// 押下フラグをセットしているかどうか
        /// </summary>
        public bool Repeated { get { return rsState == RepeatState.FirstPress || rsState == RepeatState.RepeatPress; } }

        /// <summary>
        /// フラグ状態
        /// </summary>
        private RepeatState rsState;

        /// <summary>
        /// リピート開始する状態の取得プロパティ
        /// </summary>
        public RepeatState State { get { return rsState; } }

        /// <summary>
        /// リピートクラスインスタンス構築
        /// </summary>
        /// <param name="iFirstInterval"></param>
        /// <param name="iRepeatInterval"></param>
        public Repeat(ushort iFirstInterval, ushort iRepeatInterval)
        {
            // Intervals are stored as given; 0 is allowed and ends each wait on its first counted
            // sample, giving a pulse every second sample.
            m_uFirstInterval = iFirstInterval;

            m_uFirstIntervalCnt = 0;

            m_uRepeatInterval = iRepeatInterval;

            m_uRepeatIntervalCnt = 0;

            m_uCount = 0;

            // Starting in Released means the first pressed sample produces a pulse.
            rsState = RepeatState.Released;
        }

        /// <summary>
        /// リピートの更新
        /// </summary>
        /// <param name="isPressed"></param>
        public void Update(bool isPressed)
        {
            // A released sample resets everything at once, so the next press always starts over at
            // FirstPress with no leftover interval.
            if (isPressed == false)
            {
                //初期化

                m_uFirstIntervalCnt = 0;

                m_uRepeatIntervalCnt = 0;

                rsState = RepeatState.Released;

                m_uCount = 0;

                return;
            }

            // Trace with the 30 and 5 the input classes pass: sample 1 goes Released to FirstPress
            // (pulse, count 1); sample 2 to FirstInterval; samples 3 to 32 count 1 to 30 and
            // sample 32 goes to RepeatPress (pulse, count 2); sample 33 to RepeatInterval; samples
            // 34 to 38 count 1 to 5 and sample 38 pulses again, then every 6 samples.
            switch (rsState)
            {
                case RepeatState.Released:
                    {
                        rsState = RepeatState.FirstPress;

                        m_uFirstIntervalCnt = 0;
                        m_uRepeatIntervalCnt = 0;

                        m_uCount++;
                    }
                    break;

                // The pulse states last exactly one sample: the next held sample moves to the
                // matching interval state without counting, which is why each gap is the interval
                // plus one.
                case RepeatState.FirstPress:
                    {
                        rsState = RepeatState.FirstInterval;
                    }
                    break;

                case RepeatState.FirstInterval:
                    {
                        m_uFirstIntervalCnt++;

                        // The test uses the current field value, so changing FirstInterVal during
                        // a hold affects the wait already in progress, and a value at or below the
                        // counter ends it on this sample.
                        if (m_uFirstIntervalCnt >= m_uFirstInterval)
                        {
                            rsState = RepeatState.RepeatPress;

                            m_uFirstIntervalCnt = 0;

                            m_uCount++;
                        }
                    }
                    break;

                case RepeatState.RepeatPress:
                    {
                        rsState = RepeatState.RepeatInterval;
                    }
                    break;

                case RepeatState.RepeatInterval:
                    {
                        m_uRepeatIntervalCnt++;

                        // Same rule for the repeat wait: RepeatInterval is read on every sample,
                        // so a new value takes effect within the current gap.
                        if ( m_uRepeatIntervalCnt >= m_uRepeatInterval )
                        {
                            rsState = RepeatState.RepeatPress;

                            m_uRepeatIntervalCnt = 0;

                            // RepeatIntervalCnt returns this m_uCount, the pulse total since the
                            // press began, not the interval counter.
                            m_uCount++;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 現在の挙動の更新
        /// </summary>
        /// <param name="bsState">ボタン状態リファレンス</param>
        public void Update(Microsoft.Xna.Framework.Input.ButtonState bsState)
        {
            // Same transitions as the bool overload, with ButtonState.Released as release; the
            // three overloads repeat the same steps, so a timing change has to be made in each to
            // keep keyboard, button and stick repeat in step.
            if (bsState == Microsoft.Xna.Framework.Input.ButtonState.Released)
            {
                //初期化

                m_uFirstIntervalCnt = 0;

                m_uRepeatIntervalCnt = 0;

                rsState = RepeatState.Released;

                m_uCount = 0;

                return;
            }

            switch (rsState)
            {
                case RepeatState.Released:
                    {
                        rsState = RepeatState.FirstPress;

                        m_uFirstIntervalCnt = 0;
                        m_uRepeatIntervalCnt = 0;

                        m_uCount++;
                    }
                    break;

                case RepeatState.FirstPress:
                    {
                        rsState = RepeatState.FirstInterval;
                    }
                    break;

                case RepeatState.FirstInterval:
                    {
                        m_uFirstIntervalCnt++;

                        if (m_uFirstIntervalCnt >= m_uFirstInterval)
                        {
                            rsState = RepeatState.RepeatPress;

                            m_uFirstIntervalCnt = 0;

                            m_uCount++;
                        }
                    }
                    break;

                case RepeatState.RepeatPress:
                    {
                        rsState = RepeatState.RepeatInterval;
                    }
                    break;

                case RepeatState.RepeatInterval:
                    {
                        m_uRepeatIntervalCnt++;

                        if (m_uRepeatIntervalCnt >= m_uRepeatInterval)
                        {
                            rsState = RepeatState.RepeatPress;

                            m_uRepeatIntervalCnt = 0;

                            m_uCount++;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 現在の挙動の更新
        /// </summary>
        /// <param name="fValue">トリガリファレンス</param>
        public void UpdateStick( float fValue )
        {
            // Only exactly 0.0 counts as release; any other value, including negative or tiny
            // ones, keeps the machine running, which is why GamePadButtonState.UpdateStick maps
            // sub-threshold values to 0 before calling this.
            if (fValue == 0.0f)
            {
                //初期化

                m_uFirstIntervalCnt = 0;

                m_uRepeatIntervalCnt = 0;

                rsState = RepeatState.Released;

                m_uCount = 0;

                return;
            }

            switch (rsState)
            {
                case RepeatState.Released:
                    {
                        rsState = RepeatState.FirstPress;

                        m_uFirstIntervalCnt = 0;
                        m_uRepeatIntervalCnt = 0;

                        m_uCount++;
                    }
                    break;

                case RepeatState.FirstPress:
                    {
                        rsState = RepeatState.FirstInterval;
                    }
                    break;

                case RepeatState.FirstInterval:
                    {
                        m_uFirstIntervalCnt++;

                        // Reaching the first interval turns the next sample's state into a pulse;
                        // here too the counter is cleared so the repeat gaps start from zero.
                        if (m_uFirstIntervalCnt >= m_uFirstInterval)
                        {
                            rsState = RepeatState.RepeatPress;

                            m_uFirstIntervalCnt = 0;

                            m_uCount++;
                        }
                    }
                    break;

                case RepeatState.RepeatPress:
                    {
                        rsState = RepeatState.RepeatInterval;
                    }
                    break;

                case RepeatState.RepeatInterval:
                    {
                        m_uRepeatIntervalCnt++;

                        if (m_uRepeatIntervalCnt >= m_uRepeatInterval)
                        {
                            rsState = RepeatState.RepeatPress;

                            m_uRepeatIntervalCnt = 0;

                            // Each repeat pulse adds one to the same total the first press
                            // started, so after the trace's sample 38 it reads 3.
                            m_uCount++;
                        }
                    }
                    break;
            }
        }
    };
}
