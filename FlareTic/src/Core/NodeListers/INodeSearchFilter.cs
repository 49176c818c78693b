/*
 * Contract for searching node metadata by query text within a given patch type, returning scored
 * results.
 */
using System;
using System.Collections.Generic;

namespace FlareTic.Core.NodeListers
{
    public interface INodeSearchFilter
    {
        List<NodeSearchResult> Search(Type patchType, string query);
    }
}
