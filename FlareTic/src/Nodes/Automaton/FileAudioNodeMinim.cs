/*
 * Drives an AudioFileDevice from the File and Play parameters each frame and writes its position
 * and level to two float outputs. AssignContainer must run before Evaluate, because Evaluate reads
 * and writes the parameters and pins it creates.
 */
using FlareTic.API;
using FlareTic.Graph.Interface;

namespace FlareTic.Nodes.Automaton
{
    /// <summary>
    /// Plays an audio file while "Play" is set, giving its play position (seconds) and level.
    /// Evaluated every frame, so playback follows the parameters with nothing linked downstream.
    /// </summary>
    [AutomatonNode(Name = "AudioFile", Category = "Audio", SystemName = "flt.automaton.bassminim.audiofile", MustEvaluate = true)]
    public class FileAudioNodeMinim : IAutomatonNodeInstance
    {
        private readonly AudioFileDevice device = new AudioFileDevice();
        private INodeParameter<string> file;
        private INodeParameter<bool> play;
        private GenericDataSourcePin<float> position;
        private GenericDataSourcePin<float> level;

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            this.file = container.CreateParameter<string>("File", "");
            this.play = container.CreateParameter<bool>("Play", false);
            this.position = container.CreateSource<float>("Position");
            this.level = container.CreateSource<float>("Level");
        }

        public void Evaluate()
        {
            // Load rewinds to 0, so the device only reloads when the parameter changes. On the
            // first Evaluate, device.File is null and the parameter is "", so Load("") runs once.
            if (this.file.Value != this.device.File)
            {
                this.device.Load(this.file.Value);
            }

            // Play or Pause is called every frame; starting a running Stopwatch or stopping a
            // stopped one has no effect.
            if (this.play.Value)
            {
                this.device.Play();
            }
            else
            {
                this.device.Pause();
            }

            // Position is read after the play state is applied.
            this.position.Value = this.device.Position;
            this.level.Value = this.device.Level;
        }

        public void Dispose()
        {
            this.device.Pause();
        }
    }
}
