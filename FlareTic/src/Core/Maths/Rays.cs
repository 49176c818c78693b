using System;
using SharpDX;

namespace FlareTic.Core.Maths
{
    public class Rays
    {
        /// <summary>
        /// ivp is the inverse view-projection; screen depth 0 and 1 give the near and far points,
        /// and their difference gives the direction.
        /// </summary>
        public static Ray GetRay(Vector2 screenpoint, Matrix ivp)
        {
            Vector3 ss_pos = new Vector3(screenpoint.X, screenpoint.Y, 0);
            Vector3 ss_dir = new Vector3(screenpoint.X, screenpoint.Y, 1);

            ss_pos = Vector3.TransformCoordinate(ss_pos, ivp);
            ss_dir = Vector3.TransformCoordinate(ss_dir, ivp);

            return new Ray(ss_pos, Vector3.Normalize(ss_dir - ss_pos));
        }

        /// <summary>
        /// Direction here is the far point itself, not normalized, so callers get both segment ends
        /// rather than a usable ray direction.
        /// </summary>
        public static Ray GetRaySegment(Vector2 screenpoint, Matrix ivp)
        {
            Vector3 ss_pos = new Vector3(screenpoint.X, screenpoint.Y, 0);
            Vector3 ss_dir = new Vector3(screenpoint.X, screenpoint.Y, 1);

            ss_pos = Vector3.TransformCoordinate(ss_pos, ivp);
            ss_dir = Vector3.TransformCoordinate(ss_dir, ivp);

            return new Ray(ss_pos, ss_dir);
        }

        public static Ray TransformRay(Ray ray, SharpDX.Matrix matrix)
        {
            ray.Position = Vector3.TransformCoordinate(ray.Position, matrix);
            // TransformNormal ignores translation, and the direction is not renormalized, so
            // distances are in the scaled space of matrix.
            ray.Direction = Vector3.TransformNormal(ray.Direction, matrix);
            return ray;
        }
    }
}
