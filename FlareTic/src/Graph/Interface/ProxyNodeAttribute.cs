using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Runtime;
using System;

namespace FlareTic.Graph.Interface
{
    //this is only meta attribute for static load, no further functionality
    public class ProxyNodeAttribute : Attribute
    {
        private Type nodetype;
        /// <summary>
        /// Stays null when the attribute usage does not set it.
        /// </summary>
        public Type NodeType
        {
            get { return nodetype; }
            set { this.nodetype = value; }
        }
    }
}
