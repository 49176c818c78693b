/*
 * Adds a left-handed look-direction view matrix and a per-component vector lerp.
 */
using System;

namespace SharpDX
{
    public class MatrixExtensions
    {
        public static Matrix LookToLH(Vector3 eye, Vector3 dir, Vector3 up)
        {
            Vector3 zaxis = Vector3.Normalize(dir);
            Vector3 xaxis = Vector3.Cross(up, zaxis);
            xaxis.Normalize();

            // z and x are unit and perpendicular, so their cross product needs no normalizing.
            Vector3 yaxis = Vector3.Cross(zaxis, xaxis);
            Vector3 negEye = eye * -1;

            // Dotting each axis with -eye gives the translation that brings the eye to the origin.
            float ex = Vector3.Dot(xaxis, negEye);
            float ey = Vector3.Dot(yaxis, negEye);
            float ez = Vector3.Dot(zaxis, negEye);

            Matrix mat = Matrix.Identity;
            mat.Row1 = new Vector4(xaxis, ex);
            mat.Row2 = new Vector4(yaxis, ey);
            mat.Row3 = new Vector4(zaxis, ez);
            // Transposing puts the axes in columns and the translation in the fourth row, as
            // SharpDX's row-vector matrices expect.
            mat.Transpose();

            return mat;
        }

        public static Vector3 Lerp(Vector3 left, Vector3 right, Vector3 amount)
        {
            Vector3 result;

            // Each component uses its own amount: amount (0, 0.5, 1) gives left.X, the midpoint Y
            // and right.Z.
            result.X = MathUtil.Lerp(left.X, right.X, amount.X);
            result.Y = MathUtil.Lerp(left.Y, right.Y, amount.Y);
            result.Z = MathUtil.Lerp(left.Z, right.Z, amount.Z);

            return result;
        }
    }
}
