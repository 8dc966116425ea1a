/*
 * Defines bits for button help images and ids for help messages. Image ids are spaced four bits
 * apart in a long, so several can be ORed into one mask, as the stage select menu does.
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
    //--------------------------------------------------------------------
    //enum宣言
    
    //! ボタンヘルプの画像ID
    public enum eButtonHelpImageId : long
    {
        ButtonHelpImageId_No            = 0,
        ButtonHelpImageId_A             = 1,
        ButtonHelpImageId_B             = 1 << 4,
        ButtonHelpImageId_X             = 1 << 8,
        ButtonHelpImageId_Y             = 1 << 12,

        ButtonHelpImageId_DPad_UD       = 1 << 16,
        ButtonHelpImageId_DPad_LR       = 1 << 20,
        ButtonHelpImageId_DPad_UDLR     = 1 << 24,

        ButtonHelpImageId_BACK          = 1 << 28,
        /// <summary>
        /// From bit 32 up, the shift is done on a long. Shifting an int by 32 would give 1, because
        /// C# masks an int shift count to five bits.
        /// </summary>
        ButtonHelpImageId_START         = (long)0x01 << 32,

        /// <summary>
        /// The next four-bit slot after START.
        /// </summary>
        ButtonHelpImageId_MAX           = (long)0x01 << 36,
    }

    //! ボタンヘルプのメッセージID
    public enum eButtonHelpMessageId
    {
        /// <summary>
        /// These ids index ButtonHelpMessage.buttonHelp, as the stage select menu does.
        /// </summary>
        ButtonHelpMessageId_Decide,
        ButtonHelpMessageId_Cancel,
        ButtonHelpMessageId_Yes,
        ButtonHelpMessageId_No,
        ButtonHelpMessageId_Next,
        ButtonHelpMessageId_Back,
        ButtonHelpMessageId_Move,
        ButtonHelpMessageId_Start,
        ButtonHelpMessageId_Select,
        ButtonHelpMessageId_Config,
        ButtonHelpMessageId_AllDefault,
    }
}
