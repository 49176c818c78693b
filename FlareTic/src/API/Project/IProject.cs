/*
 * A project holds named documents, each loaded and saved by path; AddDocument adds one, and the
 * project raises events carrying the document that was added or removed.
 */
using System;
using System.Collections.Generic;

namespace FlareTic.API.Project
{
    public interface IDocument
    {
        string Name { get; }
        void Load(string path);
        void Save(string path);
    }

    public interface IProject
    {
        string Name { get; }
        IEnumerable<IDocument> Documents { get; }
        event EventHandler<IDocument> DocumentAdded;
        event EventHandler<IDocument> DocumentRemoved;
        void AddDocument(IDocument document);
    }
}
