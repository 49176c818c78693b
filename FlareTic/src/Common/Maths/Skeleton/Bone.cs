using System.Collections.Generic;
using SharpDX;

namespace FlareTic.Common.Maths.Skeleton
{
    /// <summary>
    /// A bone of a skeleton hierarchy: its name, its transform combined with all its parents'
    /// (so its TranslationVector is the joint position) and its child bones.
    /// </summary>
    public class Bone
    {
        public Bone(string name, Matrix combinedTransform)
        {
            this.Name = name;
            this.CombinedTransform = combinedTransform;
            this.Children = new List<Bone>();
        }

        public string Name { get; private set; }

        public Matrix CombinedTransform { get; private set; }

        public List<Bone> Children { get; private set; }
    }
}
