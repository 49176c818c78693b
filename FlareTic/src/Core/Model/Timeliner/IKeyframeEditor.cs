/*
 * A keyframe editor that is shown and commits its edits.
 */
namespace FlareTic.Core.Model.Timeliner
{
    public interface IKeyframeEditor
    {
        void Show();
        void Commit();
    }
}
