using System;

namespace FlareTic.Graph.Interface
{
    /// <summary>
    /// Describe patch type of the root patch
    /// </summary>
    public class PatchTypeAttribute : Attribute
    {
        private string ptype;
        
        public string PatchType { set { ptype = value; } get { return ptype; } }

        private Guid ptypeguid;

        public Guid PatchTypeId { set { ptypeguid = value; } get { return ptypeguid; } }
    }
}
