using UnityEngine;

namespace Cinemachine.Utility
{
    /// <summary>Rect math utilities</summary>
    public static class UnityRectExtensions
    {
        /// <summary>Return a larger or smaller rect, keeping the center</summary>
        public static Rect Inflated(this Rect r, Vector2 delta)
        {
            // Each side moves by delta, so size changes by twice delta: a 10-wide rect with
            // delta.x 2 becomes 14 wide. A negative delta shrinks it.
            return new Rect(
                r.xMin - delta.x, r.yMin - delta.y,
                r.width + delta.x * 2, r.height + delta.y * 2);
        }
    }
}
