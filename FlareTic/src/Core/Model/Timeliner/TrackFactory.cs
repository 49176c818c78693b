/*
 * Creates a track of the parameter's value type in the given group and pairs it with an evaluator
 * made for that type, one that drives the parameter from the track. TimelineManager.AddTrack calls
 * it while registering a parameter, after checking CanAdd, and records the returned evaluator and
 * its track. BinaryInterpolatorFactory only wraps tracks that already exist, whereas this creates
 * them.
 */
using System;
using FlareTic.API;
using FlareTic.Core.Model.Timeliner.Evaluators;
using FlareTic.Core.Model.Timeliner.Interpolation;
using FlareTic.Core.Model.Graph;
using SharpDX;
using FlareTic.Core.DX11.Rendering;

namespace FlareTic.Core.Model.Timeliner
{
	public class TrackFactory
	{
        /// <summary>
        /// Lists the same nine types that AddTrack has branches for. A type that passes here
        /// therefore gets an evaluator, which is why TimelineManager can treat a null result as
        /// unsupported.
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
		/// Each branch adds the track to the group before the evaluator exists, using
		/// parameter.Name as the track's parameter name and name as its display function. Casting
		/// parameter to INodeParameter&lt;T&gt; throws if it implements only the non-generic
		/// interface. At most one branch matches, and a type that matches none adds nothing and
		/// returns null.
		/// </summary>
		public static ITrackEvaluator AddTrack(Node node, Func<string> name, TrackGroup group, FlareTic.API.INodeParameter parameter)
		{
			ITrackEvaluator evaluator = null;
            
			if (parameter.ParameterType == typeof(float))
			{
				var track = group.AddTrack<float>(node, name, parameter.Name);
				// float is the only type here that uses ValueTrackEvaluator, while each other type
				// has its own evaluator class.
				evaluator = new ValueTrackEvaluator(track, (INodeParameter<float>)parameter);
			}

			if (parameter.ParameterType == typeof(bool))
			{
				var track = group.AddTrack<bool>(node, name, parameter.Name);
				evaluator = new BoolTrackEvaluator(track, (INodeParameter<bool>)parameter);
			}

			if (parameter.ParameterType == typeof(int))
			{
				var track = group.AddTrack<int>(node, name, parameter.Name);
				evaluator = new IntTrackEvaluator(track, (INodeParameter<int>)parameter);
			}

			if (parameter.ParameterType == typeof(string))
			{
				var track = group.AddTrack<string>(node, name, parameter.Name);
				evaluator = new StringTrackEvaluator(track, (INodeParameter<string>)parameter);
			}

			if (parameter.ParameterType == typeof(Vector2))
			{
				var track = group.AddTrack<Vector2>(node, name, parameter.Name);
				evaluator = new Vector2TrackEvaluator(track, (INodeParameter<Vector2>)parameter);
			}

			if (parameter.ParameterType == typeof(Vector3))
			{
				var track = group.AddTrack<Vector3>(node, name, parameter.Name);
				evaluator = new Vector3TrackEvaluator(track, (INodeParameter<Vector3>)parameter);
			}

			if (parameter.ParameterType == typeof(Quaternion))
			{
				var track = group.AddTrack<Quaternion>(node, name, parameter.Name);
				evaluator = new QuaternionTrackEvaluator(track, (INodeParameter<Quaternion>)parameter);
			}

			if (parameter.ParameterType == typeof(Color4))
			{
				var track = group.AddTrack<Color4>(node, name, parameter.Name);
				evaluator = new Color4TrackEvaluator(track, (INodeParameter<Color4>)parameter);
			}

			if (parameter.ParameterType == typeof(OrbitCamera))
			{
				var track = group.AddTrack<OrbitCamera>(node, name, parameter.Name);
				evaluator = new OrbitCameraTrackEvaluator(track, (INodeParameter<OrbitCamera>)parameter);
			}

			return evaluator;
		}
	}
}
