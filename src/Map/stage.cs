using System.Xml.Serialization;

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
    //! @brief		ステージ情報管理enum定義
    //!
    //! @date		5/27/2014
    //--------------------------------------------------------------
    //! セーブデータ
    public enum eStageData : ulong
    {
        /// <summary>
        /// Each stage has its own hexadecimal digit, not its own bit, because the values are powers
        /// of 16. Stages 1 and 3 together are 0x101.
        /// </summary>
        StageData_Stage01   = 0x0000000000000001,
        StageData_Stage02   = 0x0000000000000010,
        StageData_Stage03   = 0x0000000000000100,
        StageData_Stage04   = 0x0000000000001000,
        StageData_Stage05   = 0x0000000000010000,
        StageData_Stage06   = 0x0000000000100000,
        StageData_Stage07   = 0x0000000001000000,
        StageData_Stage08   = 0x0000000010000000,
        /// <summary>
        /// Stage 9 is 16^8 = 2^32, beyond 32 bits, so the enum needs a ulong base.
        /// </summary>
        StageData_Stage09   = 0x0000000100000000,

        /// <summary>
        /// One digit past the last stage.
        /// </summary>
        StageData_MAX       = 0x0000001000000000,
    }

    //! ステージId
    public enum eStageId
    {
        /// <summary>
        /// Ids are zero-based, so stage N has id N - 1.
        /// </summary>
        StageId_Stage01     = 0x00,     //!< ステージ1
        StageId_Stage02     = 0x01,     //!< ステージ2
        StageId_Stage03     = 0x02,     //!< ステージ3
        StageId_Stage04     = 0x03,     //!< ステージ4
        StageId_Stage05     = 0x04,     //!< ステージ5
        StageId_Stage06     = 0x05,     //!< ステージ6
        StageId_Stage07     = 0x06,     //!< ステージ7
        StageId_Stage08     = 0x07,     //!< ステージ8
        StageId_Stage09     = 0x08,     //!< ステージ9

        /// <summary>
        /// Equals 9, the number of stages.
        /// </summary>
        StageId_MAX,                    //!< ステージ最大数
    }

    //! 光位置
    public enum eLightPosDirect
	{
        /// <summary>
        /// The order North, South, West, East indexes the mushroom shadow box tables, so keep both
        /// in step.
        /// </summary>
        LightPosDirect_North,           //!< ライト位置　北
        LightPosDirect_South,           //!< ライト位置　南
        LightPosDirect_West,            //!< ライト位置　西
        LightPosDirect_East,            //!< ライト位置　東

        /// <summary>
        /// Serves as an array length and, in the mushroom shadow, as a "no direction handled yet"
        /// marker.
        /// </summary>
        LightPosDirect_MAX,             //!< ライト位置　最大数
	}

    //! ステージシート画像Id
    public enum eStageSheetId
    {
        //クォータービュー用
        StageSheetId_Field = 0,				//!< [{"A"}] フィールド
        StageSheetId_PlayerGoal = 1,		//!< [{"A"}] ファティのゴール
        StageSheetId_GoldLeaf = 2,		    //!< [{"A"}] 黄金の葉っぱ

        /// <summary>
        /// Within a group, the last digit gives the direction in the order north, south, west,
        /// east.
        /// </summary>
        StageSheetId_PlayerStart_N = 10,	//!< [{"B"}] スタート地点（北）
        StageSheetId_PlayerStart_S = 11,	//!< [{"B"}] スタート地点（南）
        StageSheetId_PlayerStart_W = 12,	//!< [{"B"}] スタート地点（西）
        StageSheetId_PlayerStart_E = 13,	//!< [{"B"}] スタート地点（東）

        StageSheetId_MapObjectTree01 = 20,		//!< [{"C"}] マップオブジェクト（木1）
        StageSheetId_MapObjectTree02 = 21,		//!< [{"C"}] マップオブジェクト（木2）
        StageSheetId_MapObjectTree03 = 22,		//!< [{"C"}] マップオブジェクト（木3）

        StageSheetId_MapObjectRock00 = 30,		//!< [{"C"}] マップオブジェクト（岩1）
        StageSheetId_MapObjectRock01 = 31,		//!< [{"C"}] マップオブジェクト（岩2）
        StageSheetId_MapObjectRock02 = 32,		//!< [{"C"}] マップオブジェクト（岩3）
        StageSheetId_MapObjectRock03 = 33,		//!< [{"C"}] マップオブジェクト（岩4）

        StageSheetId_MapObjectMushroom = 40,		//!< [{"C"}] マップオブジェクト（キノコ）

        StageSheetId_MapObjectGimletTurnip = 50,	//!< [{"C"}] マップオブジェクト（ドリル大根）

        StageSheetId_MapObjectTree04_LU = 60,		//!< [{"C"}] マップオブジェクト（柱1　左上）
        StageSheetId_MapObjectTree04_LD = 61,		//!< [{"C"}] マップオブジェクト（柱2　左下）
        StageSheetId_MapObjectTree04_LUD = 62,		//!< [{"C"}] マップオブジェクト（柱3　左上下）

        StageSheetId_MapObjectTree04_RU = 70,		//!< [{"C"}] マップオブジェクト（柱4　右上）
        StageSheetId_MapObjectTree04_RD = 71,		//!< [{"C"}] マップオブジェクト（柱5　右下）
        StageSheetId_MapObjectTree04_RUD = 72,		//!< [{"C"}] マップオブジェクト（柱6　右上下）

        StageSheetId_MapObjectTree04_LRU = 80,		//!< [{"C"}] マップオブジェクト（柱7　左右上）
        StageSheetId_MapObjectTree04_LRD = 81,		//!< [{"C"}] マップオブジェクト（柱8　左右下）

        StageSheetId_MapObjectTree04_LRUD = 90,		//!< [{"C"}] マップオブジェクト（柱9　左右上下）

        /// <summary>
        /// Each enemy kind has its own hundreds block, with the same direction order in the last
        /// digit.
        /// </summary>
        StageSheetId_EnemyBee_N = 100,		//!< [{"D"}] 敵の蜂　（北）
        StageSheetId_EnemyBee_S = 101,		//!< [{"D"}] 敵の蜂　（南）
        StageSheetId_EnemyBee_W = 102,		//!< [{"D"}] 敵の蜂　（西）
        StageSheetId_EnemyBee_E = 103,		//!< [{"D"}] 敵の蜂　（東）

        StageSheetId_EnemyKangaroo_N = 200,		//!< [{"D"}] 敵のカンガルー	（北）
        StageSheetId_EnemyKangaroo_S = 201,		//!< [{"D"}] 敵のカンガルー	（南）
        StageSheetId_EnemyKangaroo_W = 202,		//!< [{"D"}] 敵のカンガルー	（西）
        StageSheetId_EnemyKangaroo_E = 203,		//!< [{"D"}] 敵のカンガルー	（東）

        StageSheetId_EnemyPlaria_N = 300,		//!< [{"D"}] 敵のプラリア	（北）
        StageSheetId_EnemyPlaria_S = 301,		//!< [{"D"}] 敵のプラリア	（南）
        StageSheetId_EnemyPlaria_W = 302,		//!< [{"D"}] 敵のプラリア	（西）
        StageSheetId_EnemyPlaria_E = 303,		//!< [{"D"}] 敵のプラリア	（東）
    }

    //! ステージシートのセル（ReadStageSheet用）
    public enum eStageSheet
    {
        /// <summary>
        /// These values reuse the eStageSheetId numbers, so change both together.
        /// </summary>
        CT_Goal = 1,                    //!< ゴール
        CT_Leaf = 2,                    //!< 金の葉
        CT_FatiDown = 10,               //!< ファティ（北）
        CT_FatiUp = 11,                 //!< ファティ（南）
        CT_FatiRight = 12,              //!< ファティ（西）
        CT_FatiLeft = 13,               //!< ファティ（東）
        CT_Tree01 = 20,                 //!< 木
        CT_Tree01_Shadow = 21,          //!< 木の影
        CT_Rock00 = 30,                 //!< 岩1
        CT_Rock01 = 31,                 //!< 岩2
        CT_Rock03 = 33,                 //!< 岩4
        CT_Mushroom = 40,               //!< キノコ
        CT_GimletTurnip = 50,           //!< ドリル大根
        CT_Wood01_Right = 60,           //!< 柱（左上）
        CT_Wood01_Left = 61,            //!< 柱（左下）
        CT_Wood01_Up = 62,              //!< 柱（左上下）
        CT_Wood01_Left_Up = 70,         //!< 柱（右上）
        CT_Wood01_Down = 71,            //!< 柱（右下）
        CT_Wood01_Right_Up = 72,        //!< 柱（右上下）
        CT_Wood01_Right_Down = 80,      //!< 柱（左右上）
        CT_Wood01_Left_Down = 81,       //!< 柱（左右下）
        CT_Wood01_Cross = 90,           //!< 柱（左右上下）
        CT_BeeDown = 100,               //!< 蜂（北）
        CT_BeeUp = 101,                 //!< 蜂（南）
        CT_BeeRight = 102,              //!< 蜂（西）
        CT_BeeLeft = 103,               //!< 蜂（東）
        CT_KangarooDown = 200,          //!< カンガルー（北）
        CT_KangarooUp = 201,            //!< カンガルー（南）
        CT_KangarooRight = 202,         //!< カンガルー（西）
        CT_KangarooLeft = 203,          //!< カンガルー（東）
        CT_PlariaDown = 300,            //!< プラリア（北）
        CT_PlariaUp = 301,              //!< プラリア（南）
        CT_PlariaRight = 302,           //!< プラリア（西）
        CT_PlariaLeft = 303,            //!< プラリア（東）
        /// <summary>
        /// Follows 303, so it is 304 and not a count of cells.
        /// </summary>
        CT_MAX,
    }
}
