// Stand-in for the audio device (no audio library is available): it plays nothing.
// It keeps the file it was given and counts the play position while playing; the level is always 0.
using System.Diagnostics;

namespace FlareTic.Nodes.Automaton
{
    public class AudioFileDevice
    {
        private readonly Stopwatch clock = new Stopwatch();

        public string File { get; private set; }

        /// <summary>
        /// Play position in seconds.
        /// </summary>
        public float Position
        {
            get { return (float)this.clock.Elapsed.TotalSeconds; }
        }

        public float Level
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Takes a new file and rewinds to 0, keeping the play state.
        /// </summary>
        public void Load(string file)
        {
            this.File = file;
            if (this.clock.IsRunning)
            {
                this.clock.Restart();
            }
            else
            {
                this.clock.Reset();
            }
        }

        public void Play()
        {
            this.clock.Start();
        }

        public void Pause()
        {
            this.clock.Stop();
        }
    }
}
