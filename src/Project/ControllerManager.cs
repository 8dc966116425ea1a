/*
 * Collects input from four gamepads and the keyboard and answers menu-style questions over all of
 * them. The constructor creates one GamePadProperty per PlayerIndex in a fixed table and points
 * each player field at the matching entry. SetControllerId can later re-point one player field at
 * whichever pad just pressed START. Update must run once per frame before any query, because the
 * queries read the per-frame JustPressed, Pressed and Repeated flags. The All helpers scan the
 * fixed table plus the keyboard, so they ignore which pad is assigned to which player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    /// <summary>
    /// コントローラー情報を取得するクラス
    /// </summary>
    public class ControllerManager
    {
        #region フィールド

        /// <summary>
        /// The player fields are references into the table, not copies. After a reassignment, two
        /// players can refer to the same pad object.
        /// </summary>
        GamePadProperty m_gamePadOneProp;	///< ゲームパッド１P情報
        GamePadProperty m_gamePadTwoProp;	///< ゲームパッド２P情報
        GamePadProperty m_gamePadThreeProp;	///< ゲームパッド３P情報
        GamePadProperty m_gamePadFourProp;	///< ゲームパッド４P情報
        /// <summary>
        /// Always four entries, with each index equal to its PlayerIndex value. Update and every
        /// All helper walk this table.
        /// </summary>
        GamePadProperty[] m_gamePadTblProp; ///< ゲームパッド情報テーブル

        KeyboardPropaerty m_keyboardProp; ///< キーボード情報

        #endregion

        #region プロパティ

        /// <summary>
        /// ゲームパッド１P情報の取得
        /// </summary>
        public GamePadProperty GamePadPlayerOneProp
        {
            get { return m_gamePadOneProp; }
        }
        /// <summary>
        /// ゲームパッド２P情報の取得
        /// </summary>
        public GamePadProperty GamePadPlayerTwoProp
        {
            get { return m_gamePadTwoProp; }
        }
        /// <summary>
        /// ゲームパッド３P情報の取得
        /// </summary>
        public GamePadProperty GamePadPlayerThreeProp
        {
            get { return m_gamePadThreeProp; }
        }
        /// <summary>
        /// ゲームパッド４P情報の取得
        /// </summary>
        public GamePadProperty GamePadPlayerFourProp
        {
            get { return m_gamePadFourProp; }
        }
        public KeyboardPropaerty KeyboardProp
        {
            get { return m_keyboardProp; }
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ControllerManager()
        {
            // ゲームパッドの数繰り返し
            m_gamePadTblProp = new GamePadProperty[4];
            // The cast maps 0..3 to PlayerIndex.One..Four. The player fields below rely on that
            // mapping.
            for (short i = 0; i < m_gamePadTblProp.Length; i++)
            {
                m_gamePadTblProp[i] = new GamePadProperty((PlayerIndex)i);
            }
           
            // プレイヤー用入力設定
            m_gamePadOneProp    = m_gamePadTblProp[(int)PlayerIndex.One];
            m_gamePadTwoProp    = m_gamePadTblProp[(int)PlayerIndex.Two];
            m_gamePadThreeProp  = m_gamePadTblProp[(int)PlayerIndex.Three];
            m_gamePadFourProp = m_gamePadTblProp[(int)PlayerIndex.Four];

            // キーボード用入力設定
            m_keyboardProp = new KeyboardPropaerty();
        }

        /// <summary>
        /// 指定したコントローラーをプレイヤー番号に割り当てる
        /// </summary>
        /// <param name="setId">セットする番号</param>
        /// <returns>割り当て成功の有無</returns>
        public bool SetControllerId(PlayerIndex setId)
        {
            // 判定用
            bool bGetControl = false;
            // Stays null unless a pad is found. It is only read when bGetControl is true.
            GamePadProperty setGamePadProp = null;

            // どれかのゲームパッドのSTARTが押されていたら指定したプレーヤーのコントローラに
            foreach (GamePadProperty gamePadProp in m_gamePadTblProp)
            {
                // If several pads press START on the same frame, the first one in table order
                // wins.
                if (gamePadProp.GamePadData.START.JustPressed)
                {
                    setGamePadProp = gamePadProp;
                    bGetControl = true;
                    break;
                }
            }

            // With no START press, the method returns false and every player field keeps its
            // current pad.
            if (bGetControl)
            {
                // PlayerIndex has only these four values, so every valid setId is handled.
                switch (setId)
                {
                    // 1P
                    case PlayerIndex.One:
                        m_gamePadOneProp = setGamePadProp;
                        break;

                    // 2P
                    case PlayerIndex.Two:
                        m_gamePadTwoProp = setGamePadProp;
                        break;

                    // 3P
                    case PlayerIndex.Three:
                        m_gamePadThreeProp = setGamePadProp;
                        break;

                    // 4P
                    case PlayerIndex.Four:
                        m_gamePadFourProp = setGamePadProp;
                        break;
                }
            }

            return bGetControl;
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // ゲームパッド数繰り返し
            for (short i = 0; i < m_gamePadTblProp.Length; i++)
            {
                // Pads first, then the keyboard. Both must be refreshed before the helper queries
                // on the same frame.
                m_gamePadTblProp[i].Update();
            }

            m_keyboardProp.Update();
        }

        // ----ヘルパ関数----
        /// <summary>
        /// 全てのボタンの方向キー入力リピート判定取得
        /// </summary>
        /// <param name="direct">方向</param>
        /// <returns>true : 入力　false : 未入力</returns>
        public bool IsDirectRepeatAll(DirectData direct)
        {
            // Checks the D-pad and the left stick of every pad, then the matching arrow key. The
            // break only leaves the pad loop, so the keyboard is still read, and the result is
            // true if any source fired. A DirectData value outside the four cases returns false.
            bool bPressFlag = false;

            switch (direct)
            {
                // 上
                case DirectData.UP:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_UP.Repeated ||
                            padProp.GamePadData.LEFT_STICK_UP.Repeated)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_UP.Repeated)
                    {
                        bPressFlag = true;
                    }
                    // This break leaves the switch, not the earlier foreach.
                    break;

                // 下
                case DirectData.DOWN:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_DOWN.Repeated ||
                            padProp.GamePadData.LEFT_STICK_DOWN.Repeated)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_DOWN.Repeated)
                    {
                        bPressFlag = true;
                    }
                    break;

                // 左
                case DirectData.LEFT:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_LEFT.Repeated ||
                            padProp.GamePadData.LEFT_STICK_LEFT.Repeated)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_LEFT.Repeated)
                    {
                        bPressFlag = true;
                    }
                    break;

                // 右
                case DirectData.RIGHT:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_RIGHT.Repeated ||
                            padProp.GamePadData.LEFT_STICK_RIGHT.Repeated)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_RIGHT.Repeated)
                    {
                        bPressFlag = true;
                    }
                    break;
            }

            return bPressFlag;
        }

        /// <summary>
        /// 全てのボタンの方向キー押下状態取得
        /// </summary>
        /// <param name="direct">方向</param>
        /// <returns>true : 入力　false : 未入力</returns>
        public bool IsDirectPressAll(DirectData direct)
        {
            // Same structure as IsDirectRepeatAll, but it reads the Pressed flag instead of
            // Repeated, on the same pad, stick and arrow inputs.
            bool bPressFlag = false;

            switch (direct)
            {
                // 上
                case DirectData.UP:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_UP.Pressed ||
                            padProp.GamePadData.LEFT_STICK_UP.Pressed)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_UP.Pressed)
                    {
                        bPressFlag = true;
                    }
                    break;

                // 下
                case DirectData.DOWN:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_DOWN.Pressed ||
                            padProp.GamePadData.LEFT_STICK_DOWN.Pressed)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_DOWN.Pressed)
                    {
                        bPressFlag = true;
                    }
                    break;

                // 左
                case DirectData.LEFT:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_LEFT.Pressed ||
                            padProp.GamePadData.LEFT_STICK_LEFT.Pressed)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_LEFT.Pressed)
                    {
                        bPressFlag = true;
                    }
                    break;

                // 右
                case DirectData.RIGHT:
                    foreach (GamePadProperty padProp in m_gamePadTblProp)
                    {
                        if (padProp.GamePadData.DPAD_RIGHT.Pressed ||
                            padProp.GamePadData.LEFT_STICK_RIGHT.Pressed)
                        {
                            bPressFlag = true;
                            break;
                        }
                    }

                    if (m_keyboardProp.GetKeyboardInput.ARROW_RIGHT.Pressed)
                    {
                        bPressFlag = true;
                    }
                    break;
            }

            return bPressFlag;
        }

        /// <summary>
        /// 全てのボタンの決定ボタン判定取得
        /// </summary>
        /// <returns>true : 入力　false : 未入力</returns>
        public bool IsDecideAll()
        {
            // Decide is A on any pad or Z on the keyboard, on the frame it was just pressed.
            bool bPressFlag = false;

            foreach (GamePadProperty padProp in m_gamePadTblProp)
            {
                if (padProp.GamePadData.A.JustPressed)
                {
                    bPressFlag = true;
                    break;
                }
            }

            if (m_keyboardProp.GetKeyboardInput.Z.JustPressed)
            {
                bPressFlag = true;
            }

            return bPressFlag;
        }

        /// <summary>
        /// 全てのボタンのキャンセルボタン判定取得
        /// </summary>
        /// <returns>true : 入力　false : 未入力</returns>
        public bool IsCancelAll()
        {
            // Cancel is B on any pad or X on the keyboard, checked the same way as decide.
            bool bPressFlag = false;

            foreach (GamePadProperty padProp in m_gamePadTblProp)
            {
                if (padProp.GamePadData.B.JustPressed)
                {
                    bPressFlag = true;
                    break;
                }
            }

            if (m_keyboardProp.GetKeyboardInput.X.JustPressed)
            {
                bPressFlag = true;
            }

            return bPressFlag;
        }

        /// <summary>
        /// 全てのボタンのスタートボタン判定取得
        /// </summary>
        /// <returns>true : 入力　false : 未入力</returns>
        public bool IsStartAll()
        {
            // Start is START on any pad or Enter on the keyboard. It reads the same START flag
            // that SetControllerId uses for assignment.
            bool bPressFlag = false;

            foreach (GamePadProperty padProp in m_gamePadTblProp)
            {
                if (padProp.GamePadData.START.JustPressed)
                {
                    bPressFlag = true;
                    break;
                }
            }

            if (m_keyboardProp.GetKeyboardInput.ENTER.JustPressed)
            {
                bPressFlag = true;
            }

            return bPressFlag;
        }
		
    }
}
