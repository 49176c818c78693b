/*
 * Samples an animated timeline track at a fixed time step and packs the values into a one-row
 * float texture, which can also be saved to a file. CanExport checks the track's data type against
 * the supported types. ExportTrack casts to the matching Track<T>, GetData evaluates that track
 * through the manager's evaluator, and GetTexture uploads the samples into a dynamic 1D texture
 * whose width is the sample count. Callers of ExportTrack own the returned texture and must
 * dispose it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using FlareTic.Core.Model.Timeliner.Evaluators;
using SharpDX.DXGI;

namespace FlareTic.Core.Model.Timeliner
{
    public class TrackToTextureExporter
    {
        private readonly RenderDevice device;
        private readonly RenderContext context;
        private TimelineManager manager;
        /// <summary>
        /// Only these element types have a branch in ExportTrack; any other type makes it throw.
        /// </summary>
        private List<Type> allowedtypes = new List<Type>();

        public TrackToTextureExporter(RenderDevice device, RenderContext context, TimelineManager manager)
        {
            this.device = device;
            this.context = context;
            this.manager = manager;

            allowedtypes.Add(typeof(float));
            allowedtypes.Add(typeof(Vector2));
            allowedtypes.Add(typeof(Vector3));
            allowedtypes.Add(typeof(Vector4));
            allowedtypes.Add(typeof(Color4));
        }

        public bool CanExport(ITrack track)
        {
            return allowedtypes.Contains(track.DataType);
        }

        public void ExportTrackToFile(string path, ITrack track, float timestep = 1f / 60f)
        {
            var tex = ExportTrack(track, timestep);
            try
            {
                TextureLoader.SaveToFile(device, context, tex, path);
            }
            finally
            {
                // Runs even when saving throws, so the texture is released in every case.
                tex.Dispose();
            }
        }

        public DX11Texture1D ExportTrack(ITrack track, float timestep = 1f/60f)
        {
            if (track.DataType == typeof(float))
            {
                Track<float> tr = (Track<float>)track;
                var data = GetData(tr,timestep);
                return GetTexture(data,1);
            }
            if (track.DataType == typeof(Vector2))
            {
                Track<Vector2> tr = (Track<Vector2>)track;
                var data = GetData(tr,timestep);
                return GetTexture(data, 2);
            }
            if (track.DataType == typeof(Vector4))
            {
                Track<Vector4> tr = (Track<Vector4>)track;
                var data = GetData(tr,timestep);
                return GetTexture(data, 4);
            }
            if (track.DataType == typeof(Color4))
            {
                Track<Color4> tr = (Track<Color4>)track;
                var data = GetData(tr,timestep);
                return GetTexture(data, 4);
            }
            if (track.DataType == typeof(Vector3))
            {
                Track<Vector3> tr = (Track<Vector3>)track;
                // Vector3 has no three-channel path here, so each sample is widened to a Vector4
                // with w set to 1 and stored as four floats.
                var data = GetData(tr,timestep).Select(v3 => new Vector4(v3,1f)).ToArray();
                return GetTexture(data, 4);
            }

            throw new InvalidOperationException("Export type not supported");
        }

        /// <summary>
        /// Maps the channel count to a 32-bit float format; a count outside 1 to 4 leaves the
        /// format unknown and throws before any texture is made.
        /// </summary>
        private DX11Texture1D GetTexture<T> (T[] data, int channelcount) where T : struct
        {
            Format format = Format.Unknown;
            switch (channelcount)
            {
                case 1:
                    format = Format.R32_Float;
                    break;
                case 2:
                    format = Format.R32G32_Float;
                    break;
                case 3:
                    format = Format.R32G32B32A32_Float;
                    break;
                case 4:
                    format = Format.R32G32B32A32_Float;
                    break;
            }

            if (format == Format.Unknown)
                throw new InvalidOperationException("Invalid channel count");

            var tex = DX11Texture1D.CreateDynamic(device, data.Length, format);
            tex.WriteData(context, data);

            return tex;
        }

        private T[] GetData<T>(Track<T> track, float timestep = 1f/60f)
        {
            var eval = this.manager.GetEvaluator<T>(track);
            var list = new List<T>();
            // The last keyframe's time bounds the sampling, so KeyFrames must be non-empty, since
            // Last throws on an empty sequence.
            var end = track.KeyFrames.Last().Time;

            // Samples from time 0 up to but not including the end by accumulating the step: an end
            // of 2 with the default 1/60 step gives about 120 samples, and float rounding can
            // shift the count by one. The step must be positive for the loop to end.
            for (float f = 0f; f < end; f+= timestep) 
            {
                list.Add(eval.GetValue(f));
            }

            return list.ToArray();
        }
    }
}
