/*
 * Holds the root bone of a hierarchy, fixed after construction.
 */
namespace FlareTic.Common.Maths.Skeleton
{
    public class Skeleton
    {
        public Skeleton(Bone root)
        {
            this.Root = root;
        }

        public Bone Root { get; private set; }
    }
}
