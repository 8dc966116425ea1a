/*
 * Polled wrapper around the asynchronous Guide message box. Call ShowMessageBox every frame: it
 * opens the box once and returns null until the callback stores a result. Then it returns that
 * button index, or -1 when the box closed without one, and resets for the next use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.Collections.Generic;
using System;

namespace Belsatia
{
    public class MessageBoxManager
    {
        static int? m_pDialogResult = null;

        public static bool IsVisible
        {
            get;
            set;
        }

        public static int? ShowMessageBox(string title, string text, IEnumerable<string> buttons, short focusButtonIdx,
            MessageBoxIcon icon)
        {
            int? ret;
            ret = null;

            if (Guide.IsVisible == true)
            {
                return (ret);
            }

            if (m_pDialogResult == null)
            {
                // 映っていなければ映す
                if (IsVisible == false)
                {
                    IsVisible = true;
                    Guide.BeginShowMessageBox(title, text, buttons, focusButtonIdx, icon, MessageBoxEnd, null);
                }
            }
            else
            {
                ret = m_pDialogResult;
                m_pDialogResult = null;
                IsVisible = false;
            }

            return (ret);
        }


        /// <summary>
        /// Runs when the box closes; the result waits in m_pDialogResult for the next
        /// ShowMessageBox call.
        /// </summary>
        static void MessageBoxEnd(IAsyncResult result)
        {
            m_pDialogResult = Guide.EndShowMessageBox(result);

            if (m_pDialogResult == null)
            {
                m_pDialogResult = -1;
            }
        }
    }
}
