/*
 * Defines hit-test attributes and shapes. Each attribute sits in its own hex digit (bits 0, 4, 8
 * up to 28), so the combined masks below are ORs of them and can be tested with a bitwise AND.
 */
namespace Belsatia
{
    //! 当たり判定の属性
    public enum eHitAttr
    {
        HitAttr_None        = 0,
        HitAttr_Player      = 0x00000001,
        HitAttr_Enemy       = 0x00000010,
        HitAttr_Needle      = 0x00000100,
        HitAttr_MapObject   = 0x00001000,
        HitAttr_MapShadow   = 0x00010000,
        HitAttr_Arrow       = 0x00100000,
        HitAttr_Item        = 0x01000000,
        HitAttr_Goal        = 0x10000000,

        /// <summary>
        /// Every attribute except Player: 0x10 | 0x100 | 0x1000 | 0x10000 | 0x100000 | 0x1000000 |
        /// 0x10000000 = 0x11111110.
        /// </summary>
        HitAttr_PlayerIsHit = HitAttr_Enemy | HitAttr_Needle | HitAttr_MapObject | HitAttr_MapShadow
                            | HitAttr_Arrow | HitAttr_Item | HitAttr_Goal,
        /// <summary>
        /// Bees carry only the Player bit.
        /// </summary>
        HitAttr_BeeHit      = HitAttr_Player,
        HitAttr_KangarooHit = HitAttr_Player | HitAttr_Needle | HitAttr_MapObject | HitAttr_MapShadow,
        HitAttr_PlariaHit   = HitAttr_Player | HitAttr_Needle | HitAttr_MapObject | HitAttr_Arrow,
        HitAttr_NeedleHit   = HitAttr_Player | HitAttr_Enemy | HitAttr_MapObject,
    }

    //! 当たり判定の形状
    public enum eHitType
    {
        HitType_None,
        HitType_Circle,
        HitType_Squar,
        HitType_Sphere,
        HitType_Box,

        HitType_MAX,
    }
}
