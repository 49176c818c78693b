/*
 * Builds a replacement evaluator for a track that already exists, pairing the typed track and its
 * parameter with a value-specific interpolator inside a BinaryValueTrackEvaluator.
 * TimelineManager.Optimize calls it for tracks holding more keyframes than its threshold and swaps
 * the result in place of the old evaluator. The types handled match the CanAdd list, and anything
 * else yields null.
 */
using System;
using FlareTic.API;
using FlareTic.Core.Model.Timeliner.Evaluators;
using FlareTic.Core.Model.Timeliner.Interpolation;
using SharpDX;
using FlareTic.Core.DX11.Rendering;

namespace FlareTic.Core.Model.Timeliner
{
    public class BinaryInterpolatorFactory
    {
        /// <summary>
        /// Accepts the same nine value types that GetBinaryEvaluator has branches for, and the same
        /// list as TrackFactory.CanAdd.
        /// </summary>
        public static bool CanAdd(Type t)
        {
            return
                t == typeof(float) ||
                t == typeof(bool) ||
                t == typeof(Vector2) ||
                t == typeof(Vector3) ||
                t == typeof(string) ||
                t == typeof(int) ||
                t == typeof(Quaternion) ||
                t == typeof(Color4) ||
                t == typeof(OrbitCamera);
        }

		/// <summary>
		/// Tests ParameterType against each supported type in turn. The branches are separate ifs,
		/// but a type equals at most one of them, so at most one evaluator is built. The track is
		/// passed on as is, with no new track created, and its cast to Track&lt;T&gt; must agree
		/// with the parameter's type or an InvalidCastException is raised.
		/// </summary>
		public static ITrackEvaluator GetBinaryEvaluator(ITrack track, INodeParameter parameter)
		{
			ITrackEvaluator evaluator = null;

			if (parameter.ParameterType == typeof(float))
			{
				// Each branch builds a fresh interpolator instance, so evaluators never share one.
				evaluator = new BinaryValueTrackEvaluator<float>((Track<float>)track, (INodeParameter<float>)parameter, new FloatInterpolator());
			}

			if (parameter.ParameterType == typeof(bool))
			{
				evaluator = new BinaryValueTrackEvaluator<bool>((Track<bool>)track, (INodeParameter<bool>)parameter, new BoolInterpolator());
			}

			if (parameter.ParameterType == typeof(int))
			{
				evaluator = new BinaryValueTrackEvaluator<int>((Track<int>)track, (INodeParameter<int>)parameter, new IntInterpolator());
			}

			if (parameter.ParameterType == typeof(string))
			{
				evaluator = new BinaryValueTrackEvaluator<string>((Track<string>)track, (INodeParameter<string>)parameter, new StringInterpolator());
			}

            if (parameter.ParameterType == typeof(Vector2))
            {
				evaluator = new BinaryValueTrackEvaluator<Vector2>((Track<Vector2>)track, (INodeParameter<Vector2>)parameter, new Vector2Interpolator());
            }

			if (parameter.ParameterType == typeof(Vector3))
			{
				evaluator = new BinaryValueTrackEvaluator<Vector3>((Track<Vector3>)track, (INodeParameter<Vector3>)parameter, new Vector3Interpolator());
			}

			if (parameter.ParameterType == typeof(Quaternion))
			{
				evaluator = new BinaryValueTrackEvaluator<Quaternion>((Track<Quaternion>)track, (INodeParameter<Quaternion>)parameter, new QuaternionInterpolator());
			}

			if (parameter.ParameterType == typeof(Color4))
			{
				evaluator = new BinaryValueTrackEvaluator<Color4>((Track<Color4>)track, (INodeParameter<Color4>)parameter, new Color4Interpolator());
			}

			if (parameter.ParameterType == typeof(OrbitCamera))
			{
				evaluator = new BinaryValueTrackEvaluator<OrbitCamera>((Track<OrbitCamera>)track, (INodeParameter<OrbitCamera>)parameter, new OrbitCameraInterpolator());
			}

			return evaluator;
		}
	}
}
