/*
 * Shows the miss message texture centred on screen: LoadContent loads it and places its centre at
 * the screen midpoint, and DispString restarts it from zero alpha with a fade speed of 5.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XNAnimation;
using Microsoft.Xna.Framework;

namespace Belsatia
{
  internal class GameMissObject : GameStringObjectTask
  {
    public GameMissObject()
    {
    } //GameMissObject

    public override void LoadContent(ContentManager content)
    {
      Texture = content.Load<Texture2D>("img/str/str_miss");
      m_origin =  new Vector2(m_tex.Width / 2.0f, m_tex.Height / 2.0f);
      m_pos  = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);
    } //LoadContent

    public override void DispString() 
    {
      m_color.A = 0;
      m_nFadeSpeed = 5;
    } //DispString

  } //GameMissObject


} //Belsatia
