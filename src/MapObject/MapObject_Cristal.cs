/*
 * Sets up a crystal map object: its model is pitched -90 degrees at three times scale, with a
 * goal-type hit box checked against player tasks. The created task is kept in m_hitTask so that
 * CalcHit can hide it once the hit system reports contact with a player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNAnimation;
using XNAnimation.Controllers;
using XNAnimation.Effects;

namespace Belsatia
{
  internal class MapObject_Cristal : MapObjectBase
  {
    private static readonly float Z_DEPTH = 3f;
    
    public MapObject_Cristal(GraphicsDevice graphicsDevice) : 
      base(graphicsDevice)
    {
      m_sTaskName = ToString();
    }
    
    public override void SetModelData(Model model) 
    {
      m_model = model;
      Depth   = Z_DEPTH;
      m_fPitch = MathHelper.ToRadians(-90f);
      m_scale_v3 = new Vector3(3f, 3f, 3f);
    } //SetModelData
    
    public override HitTask CreateHitTask()
    {
      // The box runs from -MAP_HARF_SIZE to +MAP_HARF_SIZE on every axis, and these bounds replace
      // the empty BoundingBox passed in just below.
      Vector3 max = new Vector3(Common.MAP_HARF_SIZE);
      Vector3 min = new Vector3(-Common.MAP_HARF_SIZE);
      m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_Goal, 
                                               eHitAttr.HitAttr_Player, 
                                               this, new BoundingBox()); 
      m_hitTask.BoxMAX = max;
      m_hitTask.BoxMIN = min;
      return m_hitTask;
      
    } //CreateHitTask
    
    public override void CalcHit(HitTask srcHitTask, HitTask dstHitTask)
    {
      if (dstHitTask.HitAttr == eHitAttr.HitAttr_Player)
      {
        m_hitTask.IsVisible = false;
      }
    } //CalcHit

  } //MapObject_Cristal
} //Belsatia
