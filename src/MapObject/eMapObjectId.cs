/*
 * Numbers the kinds of map object from 0 in declaration order. MapObjectId_MAX equals the count of
 * 22 kinds, so it can size arrays indexed by this enum.
 */
namespace Belsatia
{
    //! マップオブジェクトId
    public enum eMapObjectId
    {
        MapObjectId_Tree01,
        MapObjectId_Tree03,
        MapObjectId_Tree04,
        MapObjectId_TreeOutLine,
        MapObjectId_Rock00,
        MapObjectId_Rock01,
        MapObjectId_Rock02,
        MapObjectId_Rock03,
        MapObjectId_Mushroom,
        MapObjectId_Gimlet,
        MapObjectId_Cristal,
        MapObjectId_GoldLeaf,
        MapObjectId_Needle,
        MapObjectId_EffectStar,
        MapObjectId_Tree01Shadow,
        MapObjectId_Rock01Shadow,
        MapObjectId_Rock02Shadow,
        MapObjectId_Rock03Shadow,
        MapObjectId_MushroomShadow,
        MapObjectId_GimletShadow,
        MapObjectId_Start,
        MapObjectId_Goal,

        MapObjectId_MAX,
    }
}
