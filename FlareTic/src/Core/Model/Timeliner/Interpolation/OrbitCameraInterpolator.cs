/*
 * Blends two OrbitCamera keys field by field with the eased factor from ComputeTime: scalar lerp
 * for distance and angles, vector lerp for the target.
 */
using FlareTic.Core.DX11.Rendering;

using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class OrbitCameraInterpolator : IValueInterpolator<OrbitCamera>
	{
		/// <summary>
		/// Reused: every Interpolate call overwrites and returns this same instance, so a result
		/// kept from an earlier call changes on the next one.
		/// </summary>
		private OrbitCamera cam = new OrbitCamera();

		public OrbitCamera Default => new OrbitCamera();

		public OrbitCamera Interpolate(float time, Keyframe<OrbitCamera> left, Keyframe<OrbitCamera> right)
		{
			float t = InterpolatorExtentions.ComputeTime(time, left, right);

			cam.Distance = MathUtil.Lerp(left.Value.Distance, right.Value.Distance, t);
			cam.Pitch = MathUtil.Lerp(left.Value.Pitch, right.Value.Pitch, t);
			cam.Yaw = MathUtil.Lerp(left.Value.Yaw, right.Value.Yaw, t);
			cam.Roll = MathUtil.Lerp(left.Value.Roll, right.Value.Roll, t);
			cam.Target = Vector3.Lerp(left.Value.Target, right.Value.Target, t);

			return cam;
		}
	}
}
