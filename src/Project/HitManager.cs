/*
 * Keeps one shared list of HitTask entries and judges them against each other every Update. Each
 * Update first drops entries whose own kill flag or owner's kill flag is set. It then collects
 * every ordered pair of visible tasks whose attribute masks match and whose shapes overlap on the
 * X-Y plane. After collecting, it calls CalcHit on the first task's owner for each pair.
 * CreateHitManager must run before the static Add, because Add goes straight through the instance.
 * Release drops the instance, so the next CreateHitManager starts with an empty list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Belsatia
{
    /// <summary>
    /// 当たり判定を管理するクラス
    /// 登録されたHitTask同士を毎フレーム判定し、当たった側のCalcHitを呼ぶ
    /// </summary>
    public class HitManager
    {
        // 当たり判定リスト
        private List<HitTask> m_hitTaskList;

        // インスタンス
        private static HitManager m_instance;

        /// <summary>
        /// HitManagerを生成する
        /// </summary>
        public static HitManager CreateHitManager()
        {
            // Repeat calls return the same instance, so tasks added earlier stay registered.
            if (m_instance == null)
            {
                m_instance = new HitManager();
            }
            return m_instance;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private HitManager()
        {
            m_hitTaskList = new List<HitTask>();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public static void Release()
        {
            // Tasks registered before this are no longer judged once a new instance is created.
            m_instance = null;
        }

        /// <summary>
        /// 外部アクセス追加命令
        /// </summary>
        public static void Add(HitTask hitTask)
        {
            // Needs an instance from CreateHitManager first.
            m_instance.AddHitTask(hitTask);
        }

        /// <summary>
        /// 登録されている当たり判定を取得する
        /// </summary>
        /// <returns>登録されていなければnull</returns>
        public static HitTask Get(HitTask hitTask)
        {
            // Returns its own argument when registered, so callers can use it as a membership
            // test.
            if (m_instance == null || !m_instance.m_hitTaskList.Contains(hitTask))
            {
                return null;
            }
            return hitTask;
        }

        /// <summary>
        /// 追加
        /// </summary>
        public void AddHitTask(HitTask hitTask)
        {
            // Duplicates are not rejected; a task added twice is judged twice against every other
            // task.
            if (hitTask != null)
            {
                m_hitTaskList.Add(hitTask);
            }
        }

        /// <summary>
        /// 更新（当たり判定）
        /// </summary>
        public void Update()
        {
            // Pruning here keeps killed tasks from being tested or notified this frame. Tasks
            // killed inside this frame's CalcHit calls are removed on the next Update.
            m_hitTaskList.RemoveAll(t => t.IsKill || t.Task.IsKill);

            // 先に当たった組をすべて集めてから通知する（通知で判定が消えても相手には届く）
            List<HitTask[]> hitList = new List<HitTask[]>();
            // Pairs are ordered, so A-B and B-A are tested separately, and n tasks make n*(n-1)
            // tests.
            foreach (HitTask src in m_hitTaskList)
            {
                foreach (HitTask dst in m_hitTaskList)
                {
                    // src's DstHitAttr must share at least one flag with dst's HitAttr. So if only
                    // A's mask matches B, only A is notified.
                    if (src != dst && src.IsVisible && dst.IsVisible
                        && (src.DstHitAttr & dst.HitAttr) != eHitAttr.HitAttr_None && IsHit(src, dst))
                    {
                        hitList.Add(new HitTask[] { src, dst });
                    }
                }
            }
            foreach (HitTask[] hit in hitList)
            {
                // Only the first task's owner is told, with itself as the first argument and the
                // other task as the second.
                hit[0].Task.CalcHit(hit[0], hit[1]);
            }
        }

        /// <summary>
        /// 二つの判定が重なっているか（マップ平面X・Yで判定）
        /// </summary>
        public static bool IsHit(HitTask src, HitTask dst)
        {
            if (src.HitType == eHitType.HitType_Sphere && dst.HitType == eHitType.HitType_Sphere)
            {
                // For example, radii 1 and 2 give 3, so a hit needs a squared distance of at most
                // 9; touching circles count.
                float radius = src.Shpere.Radius + dst.Shpere.Radius;
                return Vector2.DistanceSquared(GetPos(src), GetPos(dst)) <= radius * radius;
            }
            if (src.HitType == eHitType.HitType_Sphere)
            {
                // Mixed pairs are passed with the box first, whichever side it was on.
                return IsHitBoxSphere(dst, src);
            }
            if (dst.HitType == eHitType.HitType_Sphere)
            {
                return IsHitBoxSphere(src, dst);
            }
            Vector2 srcPos = GetPos(src);
            Vector2 dstPos = GetPos(dst);
            // Box extents are offsets from the owner's position, and the strict < means boxes that
            // only share an edge miss. Example: src at x 0 and dst at x 2, both with X extents -1
            // to 1: 2 + -1 = 1 is not less than 0 + 1 = 1, so no hit.
            return srcPos.X + src.BoxMIN.X < dstPos.X + dst.BoxMAX.X && dstPos.X + dst.BoxMIN.X < srcPos.X + src.BoxMAX.X
                && srcPos.Y + src.BoxMIN.Y < dstPos.Y + dst.BoxMAX.Y && dstPos.Y + dst.BoxMIN.Y < srcPos.Y + src.BoxMAX.Y;
        }

        /// <summary>
        /// 箱と球の判定
        /// </summary>
        private static bool IsHitBoxSphere(HitTask box, HitTask sphere)
        {
            Vector2 boxPos = GetPos(box);
            Vector2 center = GetPos(sphere);
            // Clamping the centre into the box gives the box point nearest to it. A centre inside
            // the box clamps to itself, giving distance 0.
            Vector2 nearest = Vector2.Clamp(center,
                new Vector2(boxPos.X + box.BoxMIN.X, boxPos.Y + box.BoxMIN.Y),
                new Vector2(boxPos.X + box.BoxMAX.X, boxPos.Y + box.BoxMAX.Y));
            // Strict < here, unlike the ≤ for two spheres, so a circle just touching the box
            // misses and a zero radius never hits.
            return Vector2.DistanceSquared(nearest, center) < sphere.Shpere.Radius * sphere.Shpere.Radius;
        }

        /// <summary>
        /// 判定を持つオブジェクトのマップ上の位置
        /// </summary>
        private static Vector2 GetPos(HitTask hitTask)
        {
            // The owner must be a ModelObjectTask or the cast throws; Z is dropped.
            Vector3 pos = ((ModelObjectTask)hitTask.Task).WorldPos;
            return new Vector2(pos.X, pos.Y);
        }
    }
}
