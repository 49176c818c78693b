using System;
using FeralTic.DX11.Resources;
using FlareTic.API;
using FlareTic.API.DX11;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Graph.Interface;

namespace FlareTic.Nodes.DX11.SceneGraph.Resources
{
    /// <summary>
    /// Exports a timeline track, named by its group and track names, into a 1D texture sampled
    /// every "Time Step" seconds, and hands it on the "Texture" pin. The export runs again only
    /// when a parameter changes, the name finds another track or the track's keyframes change;
    /// the previous texture is disposed then.
    /// </summary>
    [SceneGraphNode(Name = "Timeline Texture", Category = "Resources", SystemName = "flt.dx11.sg.res.tracktexture")]
    public class TimelineTextureNode : ISceneGraphNodeInstance
    {
        private readonly TrackToTextureExporter exporter;
        private readonly TimelineManager timeline;

        private INodeParameter<string> groupName;
        private INodeParameter<string> trackName;
        private INodeParameter<float> timeStep;
        private GenericDataSourcePin<DX11Texture1D> output;

        private ITrack track;
        private bool invalidated = true;

        public TimelineTextureNode(TrackToTextureExporter exporter, TimelineManager timeline)
        {
            this.exporter = exporter;
            this.timeline = timeline;
        }

        public void AssignContainer(ISceneGraphNodeContainer container)
        {
            this.groupName = container.CreateParameter("Group", "");
            this.trackName = container.CreateParameter("Track", "");
            this.timeStep = container.CreateParameter("Time Step", 1f / 60f);
            this.groupName.ValueChanged += this.Invalidate;
            this.trackName.ValueChanged += this.Invalidate;
            this.timeStep.ValueChanged += this.Invalidate;

            this.output = container.CreateSource<DX11Texture1D>("Texture");
        }

        private void Invalidate(object sender, EventArgs e)
        {
            this.invalidated = true;
        }

        /// <summary>
        /// The output stays null while no exportable track with keyframes is found (the exporter
        /// cannot sample an empty track).
        /// </summary>
        public void Evaluate()
        {
            var found = this.timeline.FindTrack(this.groupName.Value, this.trackName.Value);
            if (found != this.track)
            {
                if (this.track != null) this.track.KeyFramesChanged -= this.Invalidate;
                this.track = found;
                if (this.track != null) this.track.KeyFramesChanged += this.Invalidate;
                this.invalidated = true;
            }

            if (!this.invalidated)
            {
                return;
            }
            this.invalidated = false;

            this.DisposeTexture();
            if (this.track != null && this.exporter.CanExport(this.track) && this.track.RawKeyFrames.Count > 0)
            {
                this.output.Value = this.exporter.ExportTrack(this.track, this.timeStep.Value);
            }
        }

        private void DisposeTexture()
        {
            if (this.output.Value != null)
            {
                this.output.Value.Dispose();
                this.output.Value = null;
            }
        }

        public void Dispose()
        {
            if (this.track != null) this.track.KeyFramesChanged -= this.Invalidate;
            this.DisposeTexture();
        }
    }
}
