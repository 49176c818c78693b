/*
 * Walks a skeleton's bone hierarchy depth-first from its root into a flat list, then caches each
 * bone's combined-transform translation by bone name for position lookups.
 */
using System.Collections.Generic;
using SharpDX;

namespace FlareTic.Common.Maths.Skeleton
{
    public class CombinedBoneTable
    {
        private readonly Skeleton skeleton;
        private List<Bone> table = new List<Bone>();
        private readonly Dictionary<string, Vector3> jointTable = new Dictionary<string, Vector3>();

        public CombinedBoneTable(Skeleton skeleton)
        {
            this.skeleton = skeleton;

            AddBone(this.skeleton.Root);

            // Positions are copied once here, so later transform changes aren't seen, and a
            // repeated bone name keeps the last bone visited.
            table.ForEach(b => jointTable[b.Name] = b.CombinedTransform.TranslationVector);
        }

        private void AddBone(Bone bone)
        {
            table.Add(bone);
            bone.Children.ForEach(b => AddBone(b));
        }

        public Vector3 GetBonePosition(string name)
        {
            return jointTable[name];
        }
    }
}
