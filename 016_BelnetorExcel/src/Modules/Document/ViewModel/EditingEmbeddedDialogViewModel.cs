/*
 * Hosts an OLE embedded or linked object while it is being edited, acting as both its advise sink
 * and its client site. The constructor binds the model to its dialog view, and Initialize must
 * then be called to register for the object's notifications. When the server saves, SaveObject
 * marks the document dirty and persists the object into the given storage. When the server closes,
 * or CloseCommand runs, CloseEditing unregisters the sink once and closes the dialog.
 */
using ZallaRen.WpfClient;
using Prism.Commands;
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Threading;
using ZallaRen.Analytics.Interop.ComTypes;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    public sealed class EditingEmbeddedDialogViewModel : System.Runtime.InteropServices.ComTypes.IAdviseSink, IOleClientSite
    {
        public EditingEmbeddedDialogViewModel(IDialogView<EditingEmbeddedDialogViewModel> view)
        {
            View = view;
            CloseCommand = new DelegateCommand<object>(a => CloseEditing());
            view.Model = this;
        }

        public IDialogView<EditingEmbeddedDialogViewModel> View { get; }

        public DelegateCommand<object> CloseCommand { get; }

        public void Initialize(IOleObject oleObject, IStorage storage, bool isLinkedDocument)
        {
            IsLinkedDocument = isLinkedDocument;
            m_oleObject = oleObject;
            m_storage = storage;
            // The cookie returned by Advise is kept so CloseEditing can unregister the sink later.
            oleObject.Advise(this, out int cookie);
            m_adviceCookie = cookie;
        }

        public bool IsLinkedDocument { get; private set; }

        public bool IsDocumentDirty { get; private set; }

        void System.Runtime.InteropServices.ComTypes.IAdviseSink.OnClose()
        {
            // The close is queued on the dispatcher of the thread that received the notification,
            // not run inside the COM callback.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(CloseEditing));
        }

        void System.Runtime.InteropServices.ComTypes.IAdviseSink.OnDataChange(ref FORMATETC format, ref STGMEDIUM stgmedium)
        {
        }

        void System.Runtime.InteropServices.ComTypes.IAdviseSink.OnRename(IMoniker moniker)
        {
        }

        void System.Runtime.InteropServices.ComTypes.IAdviseSink.OnSave()
        {
        }

        void System.Runtime.InteropServices.ComTypes.IAdviseSink.OnViewChange(int aspect, int index)
        {
        }

        void IOleClientSite.SaveObject()
        {
            // The flag is raised before the save. Callers can then tell that the embedded content
            // changed during editing.
            IsDocumentDirty = true;
            ((IPersistStorage)m_oleObject).Save(m_storage, fRemember: true);
        } 

        void IOleClientSite.GetMoniker(uint assign, uint whichMoniker, ref object mk)
        {
            throw new NotSupportedException();
        } 

        void IOleClientSite.GetContainer(ref object container)
        {
            throw new NotSupportedException();
        }


        void IOleClientSite.ShowObject()
        {
        }

        void IOleClientSite.OnShowWindow(bool show)
        {
        }

        void IOleClientSite.RequestNewObjectLayout()
        {
        }

        private void CloseEditing()
        {
            // The m_isClosed guard makes repeated calls harmless, e.g. when both the server's
            // OnClose and CloseCommand fire.
            if (!m_isClosed)
            {
                m_isClosed = true;
                try
                {
                    // A cookie of 0 means Initialize never registered the sink, so there is
                    // nothing to unadvise.
                    if (m_adviceCookie != 0)
                    {
                        m_oleObject.Unadvise(m_adviceCookie);
                    }
                }
                catch (InvalidComObjectException)
                {
                }
                // The dialog still closes if the COM object was already released and Unadvise
                // threw InvalidComObjectException.
                View.Close(true);
            }
        }

        private IOleObject m_oleObject;

        private IStorage m_storage;

        private int m_adviceCookie;

        private bool m_isClosed;
    }
}
