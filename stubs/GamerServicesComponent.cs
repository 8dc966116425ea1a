// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent, which
// pumped the Xbox LIVE gamer services each frame. There are none here, so it does nothing.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>A game component that does nothing (no gamer services to run).</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
