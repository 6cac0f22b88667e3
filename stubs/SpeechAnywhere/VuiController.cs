// Stand-in for the SpeechAnywhere .NET SDK's VuiController (see Session.cs): it binds the field that
// recognized text goes into, at its caret, to the shared session.
using System;
using System.Windows.Forms;
using Nuance.SpeechAnywhere.Internal;

namespace Nuance.SpeechAnywhere.WindowsForms
{
    public class VuiController : IDisposable
    {
        private TextBoxBase m_field;
        private string m_documentId;

        public event Action ProcessingStarted;
        public event Action ProcessingFinished;

        public string Language { get; set; }
        public string Topic { get; set; }

        /// <summary>
        /// The stand-in has a single field, so its id is not needed.
        /// </summary>
        public void SetDocumentFieldId(Control control, string fieldId)
        {
        }

        public void EnableControl(Control control, bool enable)
        {
            m_field = enable ? (TextBoxBase)control : null;
        }

        public void Open(Control form, string documentId, string documentToken)
        {
            m_documentId = documentId;
            SessionInternal.Instance.OpenController = this;
        }

        public void Close(string documentId, int correctionState)
        {
            Close(documentId);
        }

        public void Close(string documentId)
        {
            if (SessionInternal.Instance.OpenController == this)
            {
                SessionInternal.Instance.OpenController = null;
            }
        }

        public void Dispose()
        {
            Close(m_documentId);
        }

        internal void RaiseProcessingStarted() => ProcessingStarted?.Invoke();

        internal void RaiseProcessingFinished() => ProcessingFinished?.Invoke();

        /// <summary>
        /// Inserts the text at the caret of the enabled field, a space apart from the word before it.
        /// </summary>
        internal void InsertText(string text)
        {
            if (m_field == null)
            {
                return;
            }
            int caret = m_field.SelectionStart;
            bool needsSpace = caret > 0 && !char.IsWhiteSpace(m_field.Text[caret - 1]);
            m_field.SelectedText = (needsSpace ? " " : "") + text;
        }
    }
}
