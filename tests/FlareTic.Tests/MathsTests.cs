/*
 * Checks the maths helpers. Picking rays are unprojected from a camera and tested against spheres.
 * A modulo must stay non-negative. LookTo is compared with SharpDX's LookAt. Bone tables are
 * looked up by joint name.
 */
using System;
using System.Collections.Generic;
using FlareTic.Common.Maths.Skeleton;
using FlareTic.Core.Maths;
using SharpDX;
using Xunit;

namespace FlareTic.Tests
{
    public class MathsTests
    {
        [Fact]
        public void CentreRayOfACameraHitsASphereInFront()
        {
            var view = Matrix.LookAtLH(new Vector3(0, 0, -5), Vector3.Zero, Vector3.UnitY);
            var proj = Matrix.PerspectiveFovLH(1.0f, 1.0f, 0.1f, 100.0f);
            var ray = Rays.GetRay(Vector2.Zero, Matrix.Invert(view * proj));

            // The screen centre unprojects onto the near plane: the eye is at z = -5 and the near
            // plane is 0.1 in front of it, so the ray starts at z = -4.9 and points along +Z.
            Assert.Equal(-4.9f, ray.Position.Z, 3);
            Assert.Equal(1.0f, ray.Direction.Z, 5);

            var sphere = new BoundingSphere(Vector3.Zero, 1.0f);
            var world = Matrix.Translation(0, 0, 2);
            Vector3 hit;
            Assert.True(new Intersections().RaySphere(ref ray, ref sphere, ref world, out hit));
            // The unit sphere moved to z = 2 spans z 1 to 3, so the first hit along +Z is at z =
            // 1.
            Assert.Equal(1.0f, hit.Z, 3);

            var far = new BoundingSphere(new Vector3(5, 0, 0), 1.0f);
            // The same translation puts this sphere's centre at (5, 0, 2), five units off the ray,
            // while its radius is only 1.
            Assert.False(new Intersections().RaySphere(ref ray, ref far, ref world, out hit));

            var forward = new Ray(Vector3.Zero, Vector3.UnitZ);
            var scaled = Matrix.Scaling(2) * Matrix.Translation(0, 0, 10);
            Assert.True(new Intersections().RaySphere(ref forward, ref sphere, ref scaled, out hit));
            // Scaling by 2 and then moving to z = 10 gives a sphere of radius 2 centred at z = 10,
            // whose near side is at z = 8.
            Assert.Equal(8.0f, hit.Z, 3);
        }

        [Fact]
        public void ZmodIsNonNegativeForAPositiveDivisor()
        {
            Assert.Equal(2, MathUtils.Zmod(-7, 3));
            Assert.Equal(1, MathUtils.Zmod(7, 3));
            Assert.Equal(0, MathUtils.Zmod(-3, 3));
            // A zero divisor gives 0 rather than throwing.
            Assert.Equal(0, MathUtils.Zmod(5, 0));
        }

        [Fact]
        public void LookToEqualsLookAtAlongTheDirection()
        {
            var eye = new Vector3(1, 2, -3);
            var dir = new Vector3(0.5f, -0.2f, 1);
            var expected = Matrix.LookAtLH(eye, eye + dir, Vector3.UnitY);
            var actual = MatrixExtensions.LookToLH(eye, dir, Vector3.UnitY);
            for (int i = 0; i < 16; i++)
            {
                Assert.Equal(expected[i], actual[i], 5);
            }
        }

        [Fact]
        public void BoneTablesFindJointsByName()
        {
            var table = new WorldBoneTable(new List<Tuple<string, Vector3>>
            {
                Tuple.Create("hip", new Vector3(1, 0, 0)),
                Tuple.Create("hip", new Vector3(2, 0, 0)),
            });
            // Of the two entries named "hip", the lookup returns the later one.
            Assert.Equal(new Vector3(2, 0, 0), ((IBoneTable)table).GetPosition("hip"));
            Assert.Throws<KeyNotFoundException>(() => table.GetPosition("knee"));

            var hip = new Bone("hip", Matrix.Translation(0, 1, 0));
            hip.Children.Add(new Bone("knee", Matrix.Translation(0, 0.5f, 0.2f)));
            // The expected knee position is its own local translation, not offset by the hip's (0,
            // 1, 0).
            Assert.Equal(new Vector3(0, 0.5f, 0.2f), new CombinedBoneTable(new Skeleton(hip)).GetBonePosition("knee"));
        }
    }
}
