/*
 * A map object with no behaviour of its own beyond taking its model, a fixed depth of 0 and a
 * pitch of -90 degrees; everything else comes from MapObjectBase.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    class MapObject_WoodOutLine : MapObjectBase
    {
        private static readonly float Z_DEPTH = 0.0f;
        
        public MapObject_WoodOutLine(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            m_sTaskName = this.ToString();
        }

        public override void SetModelData(Model model)
        {
            m_model = model;
            this.Depth = Z_DEPTH;
            m_fPitch = MathHelper.ToRadians(-90);
        }

    }
}
