/*
 * Marks a class as a scene-graph node; subclasses do not inherit the mark.
 */
using System;
using FlareTic.API.Graph;

namespace FlareTic.API.DX11
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SceneGraphNodeAttribute : NodeAttribute
    {
    }
}
