/*
 * Counts down in update steps and reports once when the count reaches zero. SetTimer starts it,
 * Update takes one step off per call while a total is set, and CheckTimer returns true once at
 * zero, then switches the timer off.
 */
namespace Belsatia
{
    /// <summary>
    /// 時間を測るクラス
    /// </summary>
    public class Time
    {
        #region フィールド

        int m_nNowTime;     // 現在の時間
        int m_nTotalTime;   // 経過時間

        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Time()
        {
            m_nNowTime = m_nTotalTime = 0;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 時間のセット
        /// </summary>
        /// <param name="timer">時間</param>
        public void SetTimer(int timer)
        {
            // SetTimer(0) leaves the timer off: Update won't count and CheckTimer stays false.
            m_nTotalTime = timer;
            m_nNowTime = timer;
        }

        /// <summary>
        /// 時間の取得
        /// </summary>
        /// <returns>時間取得関数呼び出したら時間を０にする</returns>
        public bool CheckTimer()
        {
            bool bret = false;

            // For example, after SetTimer(3) and three Update calls, the count is 0. The next
            // CheckTimer returns true and clears the total, so later calls return false.
            if (m_nTotalTime != 0 && m_nNowTime == 0)
            {
                m_nTotalTime = 0;

                bret = true;
            }

            return bret;
        }
        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Counting continues below zero while the total is set. CheckTimer must therefore run
            // on the step that reaches exactly zero.
            if (m_nTotalTime != 0)
            {
                m_nNowTime--;
            }
        }

        #endregion
    }
}
