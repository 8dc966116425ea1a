// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices Guide (the Xbox LIVE Guide, a
// sign-in and marketplace service that MonoGame does not have). There is no Guide overlay
// and no system dialog here: the Guide is never visible, the game is always a trial
// (unpaid) unless a test's own code sets IsTrialMode, and a message box completes at once
// with its focused button.
using System;
using System.Collections.Generic;
using System.Linq;
using XnaStubs;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>The icon shown with a Guide message box (only the one the game uses).</summary>
    public enum MessageBoxIcon
    {
        Alert,
    }

    /// <summary>The Guide: its visibility, the purchase check and message boxes.</summary>
    public static class Guide
    {
        private static readonly object s_messageBoxOwner = new object();

        /// <summary>Whether the Guide overlay is on screen: never, here.</summary>
        public static bool IsVisible => false;

        /// <summary>
        /// Whether the game runs as a trial (unpaid). True unless code sets it: nothing
        /// outside the program (environment, files, options) changes it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>
        /// Shows a message box. With no dialog to show, it completes at once: the answer is
        /// <paramref name="focusButton"/> and <paramref name="callback"/> is called before this returns.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return CompletedAsyncResult.Complete(s_messageBoxOwner, (int?)focusButton, callback, state);
        }

        /// <summary>Gets the index of the button chosen in a message box.</summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            // Never null here, since every box answers with its focused button; in XNA it is null
            // when the player cancels the box.
            return (int?)CompletedAsyncResult.End(s_messageBoxOwner, result);
        }
    }
}
