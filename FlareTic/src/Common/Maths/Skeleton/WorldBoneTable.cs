/*
 * Serves joint positions by name through IBoneTable from a list of name and position pairs given
 * at construction, where a repeated name keeps its last position.
 */
using System;
using System.Collections.Generic;
using SharpDX;

namespace FlareTic.Common.Maths.Skeleton
{
    public class WorldBoneTable : IBoneTable
    {
        private readonly Dictionary<string, Vector3> jointPositions = new Dictionary<string, Vector3>();

        public WorldBoneTable(List<Tuple<string, Vector3>> positions)
        {
            positions.ForEach(tup => jointPositions[tup.Item1] = tup.Item2);
        }

        public Vector3 GetPosition(string name)
        {
            // An unknown name throws KeyNotFoundException.
            return jointPositions[name];
        }
    }
}
