using SharpDX;

namespace FlareTic.Common.Maths.Skeleton
{
    /// <summary>
    /// Looks up joint positions by bone name.
    /// </summary>
    public interface IBoneTable
    {
        /// <summary>
        /// Position of the named joint; implementations throw KeyNotFoundException for an
        /// unknown name.
        /// </summary>
        Vector3 GetPosition(string name);
    }
}
