using UnityEngine;

namespace elbeRo.Extensions
{
    public static class GeometryExtensions
    {
        /// <summary>
        /// The rect's corners in world space, as a rect lying in the x-y plane of an object at
        /// position, rotation and scale: bottom left, top left, top right, bottom right.
        /// </summary>
        public static Vector3[] GetWorldPoints(this Rect rect, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            var corners = new Vector3[]
            {
                new Vector3(rect.xMin, rect.yMin, 0f),
                new Vector3(rect.xMin, rect.yMax, 0f),
                new Vector3(rect.xMax, rect.yMax, 0f),
                new Vector3(rect.xMax, rect.yMin, 0f)
            };
            return corners.Transform(Matrix4x4.TRS(position, rotation, scale));
        }

        /// <summary>
        /// A new array of the points multiplied by the matrix.
        /// </summary>
        public static Vector3[] Transform(this Vector3[] points, Matrix4x4 matrix)
        {
            var result = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                result[i] = matrix.MultiplyPoint(points[i]);
            }
            return result;
        }

        /// <summary>
        /// The vector turned a quarter clockwise: (x, y) gives (y, -x).
        /// </summary>
        public static Vector2 RightNormal(this Vector2 vector)
        {
            return new Vector2(vector.y, -vector.x);
        }
    }
}
