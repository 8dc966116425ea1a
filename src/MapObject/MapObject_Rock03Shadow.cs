/*
 * Places a shadow model next to a parent map object, on the side given by GameData's light
 * direction, and keeps a flat map-shadow hit box on that side. Update moves nothing until
 * SetParentTask has been called. After that, each Update compares the light direction with the
 * last one applied and, only when it has changed, recomputes yaw, position and box bounds before
 * calling the base update.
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
  internal class MapObject_Rock03Shadow : MapObjectBase
  {
    private static readonly float Z_DEPTH = 0f;
    /// <summary>
    /// Rows are read with (int)LightDirect. Rows 0 to 3 run MAP_SIZE + MAP_HARF_SIZE long in +Y,
    /// -Y, +X and -X, the sides the North, South, West and East cases shift the model to, and each
    /// is MAP_QUART_SIZE wide across. Z is zero, so the boxes are flat.
    /// </summary>
    private static readonly Vector3[] SHADOW_MAX_LIST = new Vector3[]
    {
      new Vector3(Common.MAP_QUART_SIZE /2.0f, Common.MAP_SIZE + Common.MAP_HARF_SIZE, 0f),
      new Vector3(Common.MAP_QUART_SIZE /2.0f, 0, 0f),
      new Vector3(Common.MAP_SIZE + Common.MAP_HARF_SIZE, Common.MAP_QUART_SIZE/2.0f, 0f),
      new Vector3(0f, Common.MAP_QUART_SIZE/2.0f, 0f),
    };
    private static readonly Vector3[] SHADOW_MIN_LIST = new Vector3[]
    {
      new Vector3(-(Common.MAP_QUART_SIZE /2.0f), 0, 0f),
      new Vector3(-(Common.MAP_QUART_SIZE /2.0f), -(Common.MAP_SIZE + Common.MAP_HARF_SIZE), 0f),
      new Vector3(0f, -(Common.MAP_QUART_SIZE/2.0f), 0f),
      new Vector3(-(Common.MAP_SIZE + Common.MAP_HARF_SIZE), -(Common.MAP_QUART_SIZE/2.0f), 0f),
    };

    private MapObjectBase m_parentMapObjectTask;
    private eLightPosDirect m_ePrevLightPosDirect;
    
    public MapObject_Rock03Shadow(GraphicsDevice graphicsDevice) : 
      base(graphicsDevice)
    {
      m_sTaskName = ToString();
      m_parentMapObjectTask = null;
      // Starting from MAX lets the first Update with a parent set register a change and place the
      // shadow.
      m_ePrevLightPosDirect = eLightPosDirect.LightPosDirect_MAX;
    }
    
    public override void SetModelData(Model model) 
    {
      m_model = model;
      Depth   = Z_DEPTH;
      m_fYaw = MathHelper.ToRadians(90f);
      
    } //SetModelData
    
    public override void Update(Camera camera, GameTime gameTime) 
    {
      if (m_parentMapObjectTask != null)
      {
        Vector3 vPos = m_parentMapObjectTask.WorldPos;
        // Because placement happens only on a direction change, a parent that moves is not
        // followed until the light direction next changes.
        if (m_ePrevLightPosDirect != GameData.Instance.LightDirect)
        {
          HitTask hitTask = null;

          switch (GameData.Instance.LightDirect)
          {
            case eLightPosDirect.LightPosDirect_North:
              m_fYaw = MathHelper.ToRadians(0f);
              // With the parent at (10, 20, 5) and light from the north, the shadow goes to (10,
              // 20 + MAP_QUART_SIZE, 0); each case zeroes Z.
              m_worldPos = new Vector3(vPos.X, vPos.Y + Common.MAP_QUART_SIZE, 0f);
              break;
              
            case eLightPosDirect.LightPosDirect_South:
              m_fYaw = MathHelper.ToRadians(180f);
              m_worldPos = new Vector3(vPos.X, vPos.Y - Common.MAP_QUART_SIZE, 0f);
              break;
              
            case eLightPosDirect.LightPosDirect_West:
              m_fYaw = MathHelper.ToRadians(90f);
              m_worldPos = new Vector3(vPos.X + Common.MAP_QUART_SIZE, vPos.Y, 0f);
              break;
              
            case eLightPosDirect.LightPosDirect_East:
              m_fYaw = MathHelper.ToRadians(-90f);
              m_worldPos = new Vector3(vPos.X - Common.MAP_QUART_SIZE, vPos.Y, 0f);
              break;
          }
          
          // The bounds are written to the task HitManager.Get returns for m_hitTask, and that task
          // then replaces m_hitTask.
          if ((hitTask = HitManager.Get(m_hitTask)) != null)
          {
            hitTask.BoxMAX = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
            hitTask.BoxMIN = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
            m_hitTask = hitTask;
          }
          m_ePrevLightPosDirect = GameData.Instance.LightDirect; 
        }
      }
      
      base.Update(camera, gameTime);
    } //Update
    
    public override void Draw(Camera camera, BasicEffect basicEffect) 
    {
      if (m_isVisible == false)
        return;
      foreach (var mesh in m_model.Meshes)
      {
        foreach (BasicEffect effect in mesh.Effects)
        {
          effect.View       = camera.View;
          effect.Projection = camera.Projection;
          effect.World      = m_worldMatrix;
        }
        mesh.Draw();
      } 
    } //Draw
    
    public override HitTask CreateHitTask()
    {
      // Bounds come from the light direction at creation, so a box made before the first Update
      // already lies on the current light's side.
      Vector3 vMax = SHADOW_MAX_LIST[(int)GameData.Instance.LightDirect];
      Vector3 vMin = SHADOW_MIN_LIST[(int)GameData.Instance.LightDirect];
      m_hitTask = HitTask.CreateHitTaskTypeBox(eHitAttr.HitAttr_MapShadow,
                                               eHitAttr.HitAttr_None, 
                                               this, new BoundingBox()); 
      m_hitTask.BoxMAX = vMax;
      m_hitTask.BoxMIN = vMin;
      return m_hitTask;
    } //CreateHitTask
    
    public void SetParentTask(MapObjectBase parentTask)
    {
      m_parentMapObjectTask = parentTask;
    } //SetParentTask
    
  } //MapObject_Rock03Shadow
} //Belsatia
