/*
 * Adapts an AbstractPatch to the IDocument interface, holding the patch given at construction
 * along with a display name.
 */
using FlareTic.API;
using FlareTic.API.Project;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core.Model.Project
{
    public class PatchDocument : IDocument
    {
        private readonly AbstractPatch patch;

        private string name;

        public PatchDocument(AbstractPatch patch)
        {
            this.patch = patch;
            // The name is set only here, and Name has no setter, so it keeps this value for the
            // document's whole lifetime.
            this.name = "Hello";
        }

        public string Name
        {
            get { return this.name; }
        }
        public void Load(string path)
        {
        }

        public void Save(string path)
        {                      
        }
    }
}
