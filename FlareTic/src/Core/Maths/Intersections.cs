/*
 * Tests a ray against a sphere in an object's local space and returns the hit point in world
 * space.
 */
using SharpDX;

namespace FlareTic.Core.Maths
{
    public class Intersections
    {
        public bool RaySphere(ref Ray ray, ref BoundingSphere sphere, ref Matrix world, out Vector3 position)
        {
            Ray rayT = Rays.TransformRay(ray, Matrix.Invert(world));
            // Renormalizing after the inverse transform keeps dist measured along a unit
            // direction, even when world scales.
            rayT.Direction = Vector3.Normalize(rayT.Direction);
            float dist;
            bool intersects = rayT.Intersects(ref sphere, out dist);

            position = rayT.Position + (rayT.Direction * dist);
            position = Vector3.TransformCoordinate(position, world);
            return intersects;
        }
    }
}
