/*
 * A keyframe view that only needs to be shown.
 */
namespace FlareTic.Core.Model.Timeliner
{
    public interface IKeyframeViewer
    {
        void Show();
    }
}
