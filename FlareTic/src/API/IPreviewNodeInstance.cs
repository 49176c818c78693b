/*
 * Contract for a preview that attaches to a native window handle and can copy itself to the
 * clipboard.
 */
using System;

namespace FlareTic.API
{
    public interface IPreviewNodeInstance
    {
        void AssignControl(IntPtr handle);
        void CopyToClipBoard();
    }
}
