using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Belsatia
{
    //--------------------------------------------------------------
    //!
    //! @brief      キーボードステートインターフェイス
    //!
    //! @date       5/24/2014
    //--------------------------------------------------------------
    public interface I_KeyboardState
    {
        /// <summary>
        /// Keys use the same I_ButtonState as the pad, so press, just-pressed and repeat queries
        /// are shared. Only these listed keys are exposed.
        /// </summary>
        I_ButtonState ARROW_UP { get; }		//UPキー
        I_ButtonState ARROW_DOWN { get; }	//DOWNキー
        I_ButtonState ARROW_LEFT { get; }	//LEFTキー
        I_ButtonState ARROW_RIGHT { get; }	//RIGHTキー

        /// <summary>
        /// Keys for confirm, space and escape.
        /// </summary>
        I_ButtonState ENTER { get; }		//ENTERキー
        I_ButtonState SPACE { get; }		//SPACEキー
        I_ButtonState ESCAPE { get; }		//ESCキー

        /// <summary>
        /// The full letter row from A to Z follows.
        /// </summary>
        I_ButtonState A { get; }			//Aキー
        I_ButtonState B { get; }		//Bキー
        I_ButtonState C { get; }		//Cキー
        I_ButtonState D { get; }		//Dキー
        I_ButtonState E { get; }		//Eキー
        I_ButtonState F { get; }		//Fキー
        I_ButtonState G { get; }		//Gキー
        I_ButtonState H { get; }		//Hキー
        I_ButtonState I { get; }		//Iキー
        I_ButtonState J { get; }		//Jキー
        I_ButtonState K { get; }		//Kキー
        I_ButtonState L { get; }		//Lキー
        I_ButtonState M { get; }		//Mキー
        I_ButtonState N { get; }		//Nキー
        I_ButtonState O { get; }		//Oキー
        I_ButtonState P { get; }		//Pキー
        I_ButtonState Q { get; }		//Qキー
        I_ButtonState R { get; }		//Rキー
        I_ButtonState S { get; }		//Sキー
        I_ButtonState T { get; }		//Tキー
        I_ButtonState U { get; }		//Uキー
        I_ButtonState V { get; }		//Vキー
        I_ButtonState W { get; }		//Wキー
        I_ButtonState X { get; }		//Xキー
        I_ButtonState Y { get; }		//Yキー
        I_ButtonState Z { get; }		//Zキー
    }
}
