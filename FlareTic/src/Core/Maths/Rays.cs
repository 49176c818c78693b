/*
 * Unprojects screen points into world rays and moves rays between spaces.
 */
using System;
using SharpDX;

namespace FlareTic.Core.Maths
{
    public class Rays
    {
        public static Ray GetRay(Vector2 screenpoint, Matrix ivp)
        {
            // Depths 0 and 1 are the near and far planes, so screenpoint must already be in
            // normalized device coordinates.
            Vector3 near = new Vector3(screenpoint.X, screenpoint.Y, 0);
            Vector3 far = new Vector3(screenpoint.X, screenpoint.Y, 1);

            near = Vector3.TransformCoordinate(near, ivp);
            far = Vector3.TransformCoordinate(far, ivp);

            return new Ray(near, Vector3.Normalize(far - near));
        }

        public static Ray GetRaySegment(Vector2 screenpoint, Matrix ivp)
        {
            Vector3 near = new Vector3(screenpoint.X, screenpoint.Y, 0);
            Vector3 far = new Vector3(screenpoint.X, screenpoint.Y, 1);

            near = Vector3.TransformCoordinate(near, ivp);
            far = Vector3.TransformCoordinate(far, ivp);

            // Direction here holds the far-plane point itself, so callers get both ends of the
            // segment.
            return new Ray(near, far);
        }

        public static Ray TransformRay(Ray ray, SharpDX.Matrix matrix)
        {
            // The position takes the translation; TransformNormal drops it for the direction,
            // whose length may change and is not renormalized.
            ray.Position = Vector3.TransformCoordinate(ray.Position, matrix);
            ray.Direction = Vector3.TransformNormal(ray.Direction, matrix);
            return ray;
        }
    }
}
