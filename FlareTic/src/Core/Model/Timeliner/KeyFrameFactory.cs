/*
 * Builds undoable commands that add a keyframe. Each command wraps a lambda that checks the
 * track's DataType, casts to the typed Track and adds a key with either a given value or one read
 * from the track.
 */
using System;

using FlareTic.API;
using FlareTic.Core.DX11.Rendering;
using FlareTic.Core.Model.Timeliner.Commands;
using FlareTic.Graph.Actions;

using SharpDX;

namespace FlareTic.Core.Model.Timeliner
{
	public class KeyFrameFactory
	{
		private readonly TimelinePlayer player;

		public KeyFrameFactory(TimelinePlayer player)
		{
			this.player = player;
		}

		public IUndoCommand AddKeyFrame(ITrack track, float t)
		{
			// No value is passed, so the key takes GetLastKeyFrameValue(t) from the track when the
			// lambda runs.
			return new AddKeyFrameCommand(track, () => AddKeyFrame(track, t, null));
		}

		public IUndoCommand AddKeyFrame(ITrack track, INodeParameter p)
		{
			// Read now, outside the lambda, so the key records the playhead time and parameter
			// value from when the command was built.
			float time = (float)player.CurrentTime.TotalSeconds;
			object value = p.RawValue;
			return new AddKeyFrameCommand(track, () => AddKeyFrame(track, time, value));
		}

		private Keyframe AddKeyFrame(ITrack track, float t, object value)
		{
			if (track.DataType == typeof(float))
			{
				var tf = (Track<float>)track;
				// Null means read from the track; otherwise the boxed value is cast and must
				// already be the track's exact type, or the cast throws.
				return tf.AddKeyFrame(t, value == null ? tf.GetLastKeyFrameValue(t) : (float)value);
			}
			else if (track.DataType == typeof(bool))
			{
				var tb = (Track<bool>)track;
				return tb.AddKeyFrame(t, value == null ? tb.GetLastKeyFrameValue(t) : (bool)value);
			}
			else if (track.DataType == typeof(string))
			{
				var track_ = (Track<string>)track;
				return track_.AddKeyFrame(t, value == null ? track_.GetLastKeyFrameValue(t) : (string)value);
			}
			else if (track.DataType == typeof(int))
			{
				var track_ = (Track<int>)track;
				return track_.AddKeyFrame(t, value == null ? track_.GetLastKeyFrameValue(t) : (int)value);
			}
			else if (track.DataType == typeof(Vector2))
			{
				var track_ = (Track<Vector2>)track;
				return track_.AddKeyFrame(t, value == null ? track_.GetLastKeyFrameValue(t) : (Vector2)value);
			}
			else if (track.DataType == typeof(Vector3))
			{
				var track_ = (Track<Vector3>)track;
				return track_.AddKeyFrame(t, value == null ? track_.GetLastKeyFrameValue(t) : (Vector3)value);
			}
			else if (track.DataType == typeof(Quaternion))
			{
				var track_ = (Track<Quaternion>)track;
				return track_.AddKeyFrame(t, value == null ? track_.GetLastKeyFrameValue(t) : (Quaternion)value);
			}
			else if (track.DataType == typeof(Color4))
			{
				var track_ = (Track<Color4>)track;
				return track_.AddKeyFrame(t, value == null ? track_.GetLastKeyFrameValue(t) : (Color4)value);
			}
			else if (track.DataType == typeof(OrbitCamera))
			{
				var track_ = (Track<OrbitCamera>)track;
				// Only a camera read from the track is cloned; one from a parameter is stored as
				// given. With no earlier value, a new OrbitCamera is used.
				if (value == null)
				{
					value = track_.GetLastKeyFrameValue(t);
					if (value != null)
					{
						value = track_.GetLastKeyFrameValue(t).Clone();
					}
					else
					{
						value = new OrbitCamera();
					}

				}

				return track_.AddKeyFrame(t, (OrbitCamera)value);
			}

			// Any other DataType ends here, Vector4 included although it has an interpolator.
			throw new NotSupportedException();
		}
	}
}
