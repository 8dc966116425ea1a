/*
 * Base class for menu scenes: derived scenes fill m_menuEntryList and this class handles
 * selection, input, updating and drawing. HandleInput moves m_nSelectedEntry up or down with
 * wraparound and plays the select sound. Decide passes the current index to OnSelect, which calls
 * that entry's OnSelect. Cancel calls OnCancel, which by default exits the screen. Update tells
 * each entry whether it is selected, and Draw draws all entries in one sprite batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;

using XNAnimation.Controllers;
using XNAnimation.Effects;
using XNAnimation;

namespace Belsatia
{
    //メニューシーンの基底クラス
    public abstract class SceneMenuBase : SceneBase
    {
        /// <summary>
        /// Entries are updated and drawn in list order, and the index in m_nSelectedEntry refers to
        /// a position in this list.
        /// </summary>
        protected List<MenuEntry> m_menuEntryList;

        /// <summary>
        /// Index of the highlighted entry; starts at 0 and is kept inside the list range by the
        /// wraparound in HandleInput.
        /// </summary>
        protected int m_nSelectedEntry;

        public SceneMenuBase()
        {
            m_menuEntryList = new List<MenuEntry>();
            m_nSelectedEntry = 0;
        }

        //入力処理
        public override void HandleInput(ControllerManager input)
        {
            // Up and down are tested separately, so if both report true in one frame the index
            // moves back and then forward again and the select sound plays twice.
            if (input.IsDirectRepeatAll(DirectData.UP))
            {
                // Move to the previous menu entry
                m_nSelectedEntry--;

                if (m_nSelectedEntry < 0)
                {
                    // Wraps from the first entry to the last; with 3 entries, pressing up at index
                    // 0 gives index 2.
                    m_nSelectedEntry = m_menuEntryList.Count - 1;
                }

                GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
            }

            if (input.IsDirectRepeatAll(DirectData.DOWN))
            {
                // Move to the next menu entry
                m_nSelectedEntry++;

                if (m_nSelectedEntry >= m_menuEntryList.Count)
                {
                    // Wraps from the last entry back to the first; with 3 entries, pressing down
                    // at index 2 gives 0.
                    m_nSelectedEntry = 0;
                }

                GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
            }

            // The else-if gives decide priority, so cancel is ignored in any frame where decide is
            // also pressed.
            if (input.IsDecideAll())
            {
                OnSelect(m_nSelectedEntry);
                GameManagerRef.SoundManager.PlaySE(Common.SE_DECIDE);
            }
            else if (input.IsCancelAll())
            {
                OnCancel();
                GameManagerRef.SoundManager.PlaySE(Common.SE_CANCEL);
            }
        }

        //メニュー項目の取捨選択
        protected virtual void OnSelect(int selectIdx)
        {
            // Pass off to whatever the derived type of the page is
            m_menuEntryList[selectIdx].OnSelect(PlayerIndex.One);
        }

        //メニュー項目からのキャンセル
        protected virtual void OnCancel()
        {
            // By default, cancelling a menu closes this screen; derived scenes can override this.
            ExitScreen();
        }

        //メニュー項目のキャンセル
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            // Lets cancel be wired to an event with a (sender, PlayerIndexEventArgs) signature;
            // the arguments are ignored, and the virtual OnCancel runs so overrides still apply.
            OnCancel();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);

            // Update each nested MenuEntry object.
            for (int i = 0; i < m_menuEntryList.Count; ++i)
            {
                // No entry is marked selected while the scene is inactive, so a covered menu shows
                // no highlight.
                bool isSelected = (IsActive && (i == m_nSelectedEntry));

                m_menuEntryList[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // A new SpriteBatch is created and disposed every frame; BackToFront sorting orders
            // sprites by the depth each entry uses.
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            for (int i = 0; i < m_menuEntryList.Count; i++)
            {
                m_menuEntryList[i].Draw(this, gameTime, spriteBatch);
            }

            spriteBatch.End();
            spriteBatch.Dispose();
        }
    }
}
