/*
 * Shows the time-up message centred on screen, restarting from zero alpha with a fade speed of 15
 * and arming timer 1 for 90 when displayed. Once Update finds that timer done, it sets the game
 * state to GameState_TimeUpEnd.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
  internal class GameTimeUpObject : GameStringObjectTask
  {
    public GameTimeUpObject()
    {
    } //GameTimeUpObject

    public override void LoadContent(ContentManager content)
    {
      Texture = content.Load<Texture2D>("img/str/str_timeUp");
      m_origin =  new Vector2(m_tex.Width / 2.0f, m_tex.Height / 2.0f);
      m_pos  = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);
    } //LoadContent

    public override void Update() 
    {
      base.Update();
      if (CheckTimer(1) == true)
        GameData.Instance.GameState = eGameState.GameState_TimeUpEnd;
    } //Update
    
    public override void DispString() 
    {
      m_color.A = 0;
      m_nFadeSpeed = 15;
      SetTimer(1, 90);
    } //DispString

  } //GameTimeUpObject


} //Belsatia
