/*
 * Draws a bar of controller-button hints along the bottom of the screen: a background strip tiled
 * five times, then icon and caption pairs laid out from right to left. LoadContent loads the
 * background, one icon per eButtonId value and the font. SetButtonHelpInfo then picks icons from a
 * bit mask and copies the captions, and Draw renders them only while the bar is visible.
 * LoadContent must run before SetButtonHelpInfo, because the latter indexes m_buttonList, which
 * stays empty until LoadContent fills it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    /// <summary>
    /// ボタンを説明するクラス
    /// </summary>
    public class ButtonHelp
    {
        /// <summary>ボタン識別番号</summary>
        enum eButtonId
        {
            /// <summary>左右</summary>
            ButtonId_DPad_LR,
            /// <summary>上下</summary>
            ButtonId_DPad_UD,
            /// <summary>左右上下</summary>
            ButtonId_DPad_UDLR,
            /// <summary>決定</summary>
            ButtonId_A,
            /// <summary>戻る</summary>
            ButtonId_B,
            /// <summary>X</summary>
            ButtonId_X,
            /// <summary>Y</summary>
            ButtonId_Y,
            /// <summary>Back</summary>
            ButtonId_Back,
            /// <summary>Start</summary>
            ButtonId_Start,
            /// <summary>ボタン数</summary>
            ButtonId_MAX,
        }

        /// <summary>背景</summary>
        ObjectTask m_backGound;
        /// <summary>ボタンリスト</summary>
        List<ObjectTask> m_buttonList;
        /// <summary>表示ボタンリスト</summary>
        List<ObjectTask> m_buttonDispList;
        /// <summary>
        /// Captions, index-aligned with m_buttonDispList: caption i is drawn just right of icon i,
        /// so the table passed to SetButtonHelpInfo needs at least as many entries as there are set
        /// flags, and in the same order.
        /// </summary>
        List<string> m_messageList;
        SpriteFont m_spriteFont;
        /// <summary>
        /// Starts false and is set by SetButtonHelpInfo or the IsVisible setter; while it is false,
        /// Draw returns at once.
        /// </summary>
        bool m_isVisible;
        public bool IsVisible { set { m_isVisible = value; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ButtonHelp()
        {
            m_backGound = new ObjectTask();
            m_buttonList = new List<ObjectTask>();
            m_buttonDispList = new List<ObjectTask>();
            m_messageList = new List<string>();
            m_isVisible = false;
        }
        /// <summary>
        /// コンテンツのロード関数
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            // 背景
            m_backGound.Texture = content.Load<Texture2D>("img/buttonHelp/buttonHelpBar");
            // Pos and Origin both come from the loaded texture's Rect; with a centred origin and X
            // at half the width, the first tile's left edge sits at screen X 0 and its vertical
            // centre at Y 670.
            m_backGound.Pos = new Vector2(m_backGound.Rect.Width / 2.0f, 670.0f);
            m_backGound.Origin = new Vector2(m_backGound.Rect.Width / 2.0f, m_backGound.Rect.Height / 2.0f);
            m_backGound.Depth = 1.0f;

            // ボタン
            for (short i = 0; i < (short)eButtonId.ButtonId_MAX; i++)
            {
                ObjectTask data = new ObjectTask();
                // Icon files are numbered from 1, so loop index 0 (ButtonId_DPad_LR) loads
                // button_1 and index 8 (ButtonId_Start) loads button_9, which keeps m_buttonList
                // aligned with eButtonId.
                data.Texture = content.Load<Texture2D>("img/buttonHelp/button_" + (i + 1));
                // Origin at the right edge and middle height, so Draw can place each icon by the X
                // where its right side should end.
                data.Origin = new Vector2(data.Rect.Width, data.Rect.Height / 2.0f);
                m_buttonList.Add(data);
            }

            m_spriteFont = content.Load<SpriteFont>("font/systemFont_Small");

            return;
        }
        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="graphicsDevice"></param>
        public void Draw(GraphicsDevice graphicsDevice)
        {
            if (!m_isVisible)
            {
                return;
            }

            // SpriteBatch変数の生成
            SpriteBatch spriteBatch = new SpriteBatch(graphicsDevice);

            // SpriteBatchの描画開始
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            // 背景描画
            for (short i = 0; i < 5; i++)
            {
                // Five copies step right by one texture width each; with a 300-pixel-wide texture
                // the centres fall at 150, 450, 750, 1050 and 1350.
                spriteBatch.Draw(m_backGound.Texture,
                                new Vector2(m_backGound.Pos.X + i * m_backGound.Rect.Width, m_backGound.Pos.Y),
                                m_backGound.Rect,
                                Color.White,
                                m_backGound.Radian,
                                m_backGound.Origin,
                                m_backGound.Scale,
                                SpriteEffects.None, m_backGound.Depth);
            }

            // 説明文メッセージ
            float xpos = Common.SCREEN_WIDTH - 75.0f;
            // Layout runs from the last pair to the first, moving left. Captions and icons both
            // have right-edge origins, so each is drawn ending at xpos, and xpos then drops by its
            // width. For three pairs the bar reads icon0 caption0 icon1 caption1 icon2 caption2,
            // ending 75 pixels from the right edge.
            float ypos = m_backGound.Pos.Y;
            for (int i = m_buttonDispList.Count - 1; i >= 0; i--)
            {
                // The measured width serves twice: as the right-aligned origin of the caption and
                // as the step left to the next icon.
                Vector2 size = m_spriteFont.MeasureString(m_messageList[i]);
                spriteBatch.DrawString(m_spriteFont, m_messageList[i],
                            new Vector2(xpos, ypos),
                            Color.White,
                            0.0f, new Vector2(size.X, size.Y / 2.0f), 1.0f,
                            SpriteEffects.None, 0.0f);
                xpos -= size.X;

                // ボタンを指定表示座標で描画
                spriteBatch.Draw(m_buttonDispList[i].Texture,
                                new Vector2(xpos, ypos),
                                m_buttonDispList[i].Rect,
                                Color.White,
                                m_buttonDispList[i].Radian,
                                m_buttonDispList[i].Origin,
                                m_buttonDispList[i].Scale,
                                SpriteEffects.None, m_buttonDispList[i].Depth);
                xpos -= m_buttonDispList[i].Rect.Width;
            }


            // SpriteBatchの描画終了
            spriteBatch.End();
            spriteBatch.Dispose();
        }
        /// <summary>
        /// ボタン説明の設定を行う関数
        /// </summary>
        /// <param name="buttonHelpId"></param>
        /// <param name="messageTable"></param>
        public void SetButtonHelpInfo(long buttonHelpId, string[] messageTable)
        {
            // 表示しない設定の場合
            if (buttonHelpId == 0)
            {
                // An id of 0 only hides the bar; the previous icon and caption lists are left as
                // they were.
                m_isVisible = false;
                return;
            }

            // 表示ボタンリストの作成
            m_isVisible = true;

            // Each flag is tested with a full-mask comparison, and its icon is appended in this
            // fixed order (LR, UD, UDLR, A, B, X, Y, START, BACK), whatever order the flags were
            // combined in. For DPad_UD|A|B the list becomes UD, A, B, so the captions must follow
            // that order.
            m_buttonDispList.Clear();
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_DPad_LR) == (long)eButtonHelpImageId.ButtonHelpImageId_DPad_LR)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_DPad_LR]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_DPad_UD) == (long)eButtonHelpImageId.ButtonHelpImageId_DPad_UD)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_DPad_UD]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_DPad_UDLR) == (long)eButtonHelpImageId.ButtonHelpImageId_DPad_UDLR)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_DPad_UDLR]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_A) == (long)eButtonHelpImageId.ButtonHelpImageId_A)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_A]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_B) == (long)eButtonHelpImageId.ButtonHelpImageId_B)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_B]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_X) == (long)eButtonHelpImageId.ButtonHelpImageId_X)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_X]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_Y) == (long)eButtonHelpImageId.ButtonHelpImageId_Y)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_Y]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_START) == (long)eButtonHelpImageId.ButtonHelpImageId_START)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_Start]);
            }
            if ((buttonHelpId & (long)eButtonHelpImageId.ButtonHelpImageId_BACK) == (long)eButtonHelpImageId.ButtonHelpImageId_BACK)
            {
                m_buttonDispList.Add(m_buttonList[(int)eButtonId.ButtonId_Back]);
            }

            // メッセージリストの作成
            m_messageList.Clear();
            // The strings are copied into m_messageList, so the caller's array is not kept; a null
            // messageTable throws here, after the icon list has already been rebuilt.
            foreach (string m in messageTable)
            {
                m_messageList.Add(m);
            }
        }
    }
}
