/*
 * Sets the window title and back buffer size from the Common constants. All further work goes to a
 * GameManager registered as a game component, so the XNA game loop drives it.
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
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameMain : Microsoft.Xna.Framework.Game
    {
        private GameManager m_gameManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameMain()
        {
            // The GraphicsDeviceManager registers itself with the game's services, so no field
            // holds it. The preferred sizes below apply because they are set in the constructor,
            // before the device is created.
            GraphicsDeviceManager graphicsMgr = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphicsMgr.PreferredBackBufferWidth = Common.SCREEN_WIDTH;
            graphicsMgr.PreferredBackBufferHeight = Common.SCREEN_HEIGHT;
            Window.Title = Common.GAME_NAME;

            m_gameManager = new GameManager(this);
            Components.Add(m_gameManager);
        }
    }

}
