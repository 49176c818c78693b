/*
 * Holds a project's documents in insertion order and reports each addition through DocumentAdded.
 * NewProject builds a project that starts with one patch document over a fresh root patch.
 */
using System;
using System.Collections.Generic;
using FlareTic.API.Project;
using FlareTic.Graph.Model.Root;

namespace FlareTic.Core.Model.Project
{
    public class FlareProject : IProject
    {
        List<IDocument> documents = new List<IDocument>();

        public FlareProject()
        {

        }

        #region IProject
        public String Name { get { return "FlareProject"; } }

        public event EventHandler<IDocument> DocumentAdded;
        public event EventHandler<IDocument> DocumentRemoved;
        public IEnumerable<IDocument> Documents { get { return documents; } }
        public void AddDocument(IDocument document)
        {
            // The document is appended before the event is raised, so handlers already see it in
            // Documents. Duplicates are not checked.
            documents.Add(document);
            RaiseDocumentAdded(document);
        }
        #endregion

        protected void RaiseDocumentAdded(IDocument document)
        {
            // With no handlers attached, nothing is raised.
            if (DocumentAdded != null)
            {
                DocumentAdded(this, document);
            }
        }
        protected void RaiseDocumentRemoved(IDocument document)
        {
            if (DocumentRemoved != null)
            {
                DocumentRemoved(this, document);
            }
        }

        public static FlareProject NewProject()
        {
            FlareProject p = new FlareProject();

            RootPatch rp = new RootPatch();
            PatchDocument pd = new PatchDocument(rp);
            // This DocumentAdded fires before any caller can subscribe, so later handlers see the
            // first document only through Documents.
            p.AddDocument(pd);

            return p;
        }
    }
}
