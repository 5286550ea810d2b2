/*
 * Point is a grid cell coordinate stored as two shorts, with value equality, vector addition and
 * subtraction, and length helpers. DDALine walks the cells between two Points by stepping one cell
 * at a time along the axis with the larger change and rounding the other axis. Rasterize is lazy,
 * so cells are only produced as the caller enumerates them.
 */
using System;
using System.Collections.Generic;
namespace Core.NavMeshPlus
{
    #region Grid

    /// <summary>
    /// @brief
    /// 그리드의 셀 좌표를 표현하는 x,y 좌표 자료형
    /// </summary>
    public struct Point
    {
        public short x;
        public short y;

        /// <summary>
        /// Values are cast to short, so values outside the short range wrap instead of failing.
        /// </summary>
        public Point(int x, int y)
        {
            this.x = (short)x;
            this.y = (short)y;
        }
        public Point(short x, short y)
        {
            this.x = x;
            this.y = y;
        }
        [Newtonsoft.Json.JsonIgnore]
        public int sqrtMagnitude { get { return (int)(x * x) + (int)(y * y); } }

        [Newtonsoft.Json.JsonIgnore]
        public float magnitude { get { return (float)Math.Sqrt((int)(x * x) + (int)(y * y)); } }

        public override bool Equals(object obj)
        {
            return obj is Point && this == (Point)obj;
        }
        public override int GetHashCode()
        {
            // Equal points always hash alike, but mirrored points collide: (1,2) and (2,1) both
            // hash to 3.
            return this.x ^ this.y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", x, y);
        }

        public static Point operator +(Point lhs, Point rhs)
        {
            // The sum is computed as int and then narrowed by the int constructor.
            return new Point(lhs.x + rhs.x, lhs.y + rhs.y);
        }
        public static Point operator -(Point lhs, Point rhs)
        {
            return new Point(lhs.x - rhs.x, lhs.y - rhs.y);
        }

        public static bool operator ==(Point lhs, Point rhs)
        {
            return lhs.x == rhs.x && lhs.y == rhs.y;
        }
        public static bool operator !=(Point lhs, Point rhs)
        {
            return lhs.x != rhs.x || lhs.y != rhs.y;
        }
    }

    /// <summary>
    /// @brief
    /// 두 그리드 좌표 사이를 지나는 셀 좌표를 DDA 방식으로 차례대로 반환한다.
    /// </summary>
    public static class DDALine
    {
        /// <summary>
        /// beg is never yielded and end is always the last cell yielded. When beg equals end,
        /// nothing is yielded.
        /// </summary>
        public static IEnumerable<Point> Rasterize(Point beg, Point end)
        {
            int dx = end.x - beg.x, dy = end.y - beg.y;
            Point next = beg;
            // Example: from (0,0) to (4,2), yinc is 0.5. The running y values 0.5, 1, 1.5, 2 round
            // half to even, giving (1,0), (2,1), (3,2), (4,2).
            if (Math.Abs(dx) >= Math.Abs(dy))
            {
                short xinc = (dx > 0) ? (short)(1) : (short)(-1);
                double y = beg.y;
                double yinc = ((double)dy / (double)dx) * xinc;
                while (next.x != end.x)
                {
                    next.x += xinc;
                    y += yinc;
                    next.y = (short)(System.Math.Round(y));
                    yield return next;
                }
            }
            else
            {
                // This mirrors the branch above, with y as the stepping axis.
                short yinc = (dy > 0) ? (short)(1) : (short)(-1);
                double x = beg.x;
                double xinc = ((double)dx / (double)dy) * yinc;
                while (next.y != end.y)
                {
                    x += xinc;
                    next.y += yinc;
                    next.x = (short)(System.Math.Round(x));
                    yield return next;
                }
            }
        }
    }

    #endregion
}
