using Microsoft.Xna.Framework;

namespace Belsatia
{
    /// <summary>
    /// あたり判定に使用するクラス
    /// </summary>
    public class HitTask
    {
        #region プロパティ

        /// <summary>
        /// 半径 (HitType_Circle用)
        /// </summary>
        public float Radius { get; set; }
        /// <summary>
        /// 四角 (HitType_Squar用)
        /// </summary>
        public Rectangle Squar { get; set; }
        /// <summary>
        /// 球 (HitType_Sphere用)
        /// </summary>
        public BoundingSphere Shpere;
        /// <summary>
        /// 箱 (HitType_Box用)
        /// </summary>
        public BoundingBox Box;
        /// <summary>
        /// 当たり判定の形
        /// </summary>
        public eHitType HitType { get; set; }
        /// <summary>
        /// 当たり判定情報
        /// </summary>
        public eHitAttr HitAttr { get; set; }
        /// <summary>
        /// ダメージを受ける
        /// or
        /// レイキャスト用のダミー判定ですHitAttr_None
        /// </summary>
        public eHitAttr DstHitAttr { get; set; }
        /// <summary>
        /// 当たったときに判定を取ったオブジェクト
        /// </summary>
        public ObjectTask Task { get; set; }
        /// <summary>
        /// 表示非表示
        /// </summary>
        public bool IsVisible { get; set; }
        /// <summary>
        /// 破棄フラグ
        /// </summary>
        public bool IsKill { get; set; }
        /// <summary>
        /// オブジェクトの四点取り用(右下)
        /// </summary>
        public Vector2 SquarMAX { get; set; }
        /// <summary>
        /// オブジェクトの四点取り(左上)
        /// </summary>
        public Vector2 SquarMIN { get; set; }
        /// <summary>
        /// オブジェクトの六点取り(右下左)
        /// </summary>
        public Vector3 BoxMAX { get; set; }
        /// <summary>
        /// オブジェクトの六点取り(左上前)
        /// </summary>
        public Vector3 BoxMIN { get; set; }

        #endregion

        #region ヘルパ関数

        /// <summary>
        /// 円のあたり判定情報の作成
        /// </summary>
        /// <param name="attr">当たり判定情報</param>
        /// <param name="dstAttr">ダメージを受ける相手の当たり判定属性</param>
        /// <param name="objectTask">判定を取ったオブジェクト</param>
        /// <param name="radius">半径</param>
        /// <returns>完成したあたり判定構造体</returns>
        public static HitTask CreateHitTaskTypeCircle(eHitAttr attr, eHitAttr dstAttr,
            ObjectTask objectTask, float radius)
        {
            // Each factory fills only the shape that matches its HitType and passes defaults for
            // the rest: radius 0, an empty Rectangle, and a default box and sphere. A reader must
            // branch on HitType before using a shape.
            return CreateHitTask(eHitType.HitType_Circle, attr, dstAttr, objectTask,
                radius, new Rectangle(), new BoundingBox(), new BoundingSphere());
        }

        /// <summary>
        /// 四角のあたり判定情報の作成
        /// </summary>
        /// <param name="attr">当たり判定情報</param>
        /// <param name="dstAttr">ダメージを受ける相手の当たり判定属性</param>
        /// <param name="objectTask">判定を取ったオブジェクト</param>
        /// <param name="squar">四角の判定情報</param>
        /// <returns>完成したあたり判定構造体</returns>
        public static HitTask CreateHitTaskTypeSquar(eHitAttr attr,
            eHitAttr dstAttr, ObjectTask objectTask, Rectangle squar)
        {
            return CreateHitTask(eHitType.HitType_Squar, attr,
                dstAttr, objectTask, 0.0f, squar,
                new BoundingBox(), new BoundingSphere());
        }

        /// <summary>
        /// 球のあたり判定情報の作成
        /// </summary>
        /// <param name="attr">当たり判定情報</param>
        /// <param name="dstAttr">ダメージを受ける相手の当たり判定属性</param>
        /// <param name="objectTask">判定を取ったオブジェクト</param>
        /// <param name="boundingShpere">球の判定情報</param>
        /// <returns>完成したあたり判定構造体</returns>
        public static HitTask CreateHitTaskTypeShpere(eHitAttr attr, eHitAttr dstAttr,
            ObjectTask objectTask, BoundingSphere boundingShpere)
        {
            return CreateHitTask(eHitType.HitType_Sphere, attr, dstAttr, objectTask,
                0.0f, new Rectangle(), new BoundingBox(), boundingShpere);
        }

        /// <summary>
        /// 箱のあたり判定情報の作成
        /// </summary>
        /// <param name="attr">当たり判定情報</param>
        /// <param name="dstAttr">ダメージを受ける相手の当たり判定属性</param>
        /// <param name="objectTask">判定を取ったオブジェクト</param>
        /// <param name="boundingBox">箱の判定情報</param>
        /// <returns>完成したあたり判定構造体</returns>
        public static HitTask CreateHitTaskTypeBox(eHitAttr attr, eHitAttr dstAttr,
            ObjectTask objectTask, BoundingBox boundingBox)
        {
            // BoxMAX and BoxMIN stay at zero here; callers such as the map objects set them after
            // creation.
            return CreateHitTask(eHitType.HitType_Box, attr, dstAttr, objectTask, 0.0f, new Rectangle(), boundingBox, new BoundingSphere());
        }

        /// <summary>
        /// 当たり判定情報の作成
        /// </summary>
        /// <param name="type">当たり判定の型</param>
        /// <param name="attr">当たり判定情報</param>
        /// <param name="dstAttr">ダメージを受ける相手の当たり判定属性</param>
        /// <param name="objectTask">判定を取ったオブジェクト</param>
        /// <param name="radius">半径</param>
        /// <param name="squar">四角の判定情報</param>
        /// <param name="boundingBox">箱の判定情報</param>
        /// <param name="boundingShpere">球の判定情報</param>
        /// <returns>完成したあたり判定構造体</returns>
        private static HitTask CreateHitTask(eHitType type, eHitAttr attr,
            eHitAttr dstAttr, ObjectTask objectTask, float radius,
            Rectangle squar, BoundingBox boundingBox, BoundingSphere boundingShpere)
        {
            // Every new task starts visible and not marked for removal.
            HitTask hitTask = new HitTask();

            hitTask.Radius = radius;
            hitTask.Squar = squar;
            // Shpere and Box are fields, so callers can change their members in place. Squar is a
            // property and hands back a copy of the Rectangle.
            hitTask.Shpere = boundingShpere;
            hitTask.Box = boundingBox;
            hitTask.Task = objectTask;
            hitTask.HitType = type;
            hitTask.HitAttr = attr;
            // HitAttr is this side's attribute, and DstHitAttr is the attribute of the side it
            // acts on.
            hitTask.DstHitAttr = dstAttr;
            hitTask.IsVisible = true;
            hitTask.IsKill = false;

            return hitTask;
        }

        #endregion
    }
}
