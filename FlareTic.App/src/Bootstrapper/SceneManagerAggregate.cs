/*
 * Combines a child processor and a resource loader into one ISceneManager, exposing each through a
 * read-only property. DX11Module binds it to ISceneManager, with BasicChildProcessor and
 * ImmediateResourceLoader supplying the two parts.
 */
using FlareTic.Core.DX11.Renderer;
using System;
using FlareTic.Graph.Model.DX11;

namespace FlareTic.App.Bootstrapper
{
    public class SceneManagerAggregate : ISceneManager
    {
        private readonly IChildProcessor childProcessor;
        private readonly IResourceLoader resourceLoader;

        /// <summary>
        /// Either null argument throws ArgumentNullException naming that parameter, so both
        /// properties are non-null for the object's whole life.
        /// </summary>
        public SceneManagerAggregate(IChildProcessor childProcessor, IResourceLoader resourceLoader)
        {
            if (childProcessor == null)
            {
                throw new ArgumentNullException("childProcessor");
            }

            if (resourceLoader == null)
            {
                throw new ArgumentNullException("resourceLoader");
            }

            this.childProcessor = childProcessor;
            this.resourceLoader = resourceLoader;
        }

        public IChildProcessor ChildProcessor
        {
            get { return childProcessor;}
        }

        public IResourceLoader ResourceLoader
        {
            get { return resourceLoader;}
        }
    }
}
