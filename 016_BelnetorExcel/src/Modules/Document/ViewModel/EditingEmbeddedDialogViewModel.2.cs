using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Interop.ComTypes;
using Prism.Commands;
using System;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    /// <summary> View model capable of embedding Excel in a WPF. </summary>
    public sealed class EditingEmbeddedDialogViewModel : ComTypes.IAdviseSink, IOleClientSite
    {
        public EditingEmbeddedDialogViewModel(IDialogView<EditingEmbeddedDialogViewModel> view)
        {
            View = view;
            View.Model = this;
            CloseCommand = new DelegateCommand<object>(a => { CloseEditing(); });
        }

        /// <summary> The associated view. </summary>
        public IDialogView<EditingEmbeddedDialogViewModel> View { get; }

        /// <summary> Command for closing the view. </summary>
        public DelegateCommand<object> CloseCommand { get; }

        /// <summary>
        ///   Called before opening the dialog, allowing the method's callers to pass the object containing
        ///   the document (<paramref name="oleObject"/>) and the allocated resources (<paramref name="storage"/>)
        ///   to the view model.
        /// </summary>
        public void Initialize(IOleObject oleObject, IStorage storage, bool isLinkedDocument)
        {
            IsLinkedDocument = isLinkedDocument;
            m_oleObject = oleObject;
            m_storage = storage;
            // Advise must follow the field assignments, since notifications can arrive immediately
            // and read m_oleObject.
            m_oleObject.Advise(this, out int adviceCookie);
            m_adviceCookie = adviceCookie;
        }

        /// <summary> Indicates whether the document is linked or embedded. </summary>
        public bool IsLinkedDocument { get; private set; }

        /// <summary> Indicates whether the document was ever modified. </summary>
        public bool IsDocumentDirty { get; private set; }

        #region AS ComTypes.IAdviseSink

        /// <inheritdoc/>
        void ComTypes.IAdviseSink.OnClose()
        {
            // OnClose may arrive on a COM callback, so closing is queued through the dispatcher
            // instead of closing the view from inside the notification.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(CloseEditing));
        }

        /// <inheritdoc/>
        void ComTypes.IAdviseSink.OnDataChange(ref ComTypes.FORMATETC format, ref ComTypes.STGMEDIUM stgmedium)
        {
        }

        /// <inheritdoc/>
        void ComTypes.IAdviseSink.OnRename(ComTypes.IMoniker moniker)
        {
        }

        /// <inheritdoc/>
        void ComTypes.IAdviseSink.OnSave()
        {
        }

        /// <inheritdoc/>
        void ComTypes.IAdviseSink.OnViewChange(int aspect, int index)
        {
        }

        #endregion

        #region AS IOleClientSite

        /// <inheritdoc/>
        void IOleClientSite.SaveObject()
        {
            // The flag is set before saving and never cleared, so it records that a save was
            // requested even if the save below throws.
            IsDocumentDirty = true;
            ((IPersistStorage)m_oleObject).Save(m_storage, fSameAsLoad: true);
        }

        /// <inheritdoc/>
        void IOleClientSite.GetMoniker(uint assign, uint whichMoniker, ref object mk)
        {
            // Returning E_NOTIMPL tells the OLE server this site has no moniker, which is an
            // accepted COM answer rather than a failure.
            throw new COMException("Monikers are not supported.", E_NotImpl);
        }

        /// <inheritdoc/>
        void IOleClientSite.GetContainer(ref object container)
        {
            // As with monikers, the site reports E_NOTIMPL because it exposes no container object.
            throw new COMException("Containers are not supported.", E_NotImpl);
        }

        /// <inheritdoc/>
        void IOleClientSite.ShowObject()
        {
        }

        /// <inheritdoc/>
        void IOleClientSite.OnShowWindow(bool show)
        {
        }

        /// <inheritdoc/>
        void IOleClientSite.RequestNewObjectLayout()
        {
        }

        #endregion

        /// <summary>
        /// Runs from both CloseCommand and OnClose; the flag makes the second call a no-op so
        /// Unadvise and View.Close happen only once.
        /// </summary>
        private void CloseEditing()
        {
            if (!m_isClosed)
            {
                m_isClosed = true;
                try
                {
                    // A cookie of zero means Initialize never ran or Advise gave no connection, so
                    // there is nothing to unadvise.
                    if (m_adviceCookie != 0)
                    {
                        // The COM object may already be released when the server shut down first;
                        // that exception is swallowed so the dialog still closes.
                        m_oleObject.Unadvise(m_adviceCookie);
                    }
                }
                catch (InvalidComObjectException)
                {
                }

                View.Close(true);
            }
        }

        /// <summary>
        /// The standard HRESULT E_NOTIMPL; unchecked is needed because the value exceeds
        /// int.MaxValue.
        /// </summary>
        private const int E_NotImpl = unchecked((int)0x80004001);

        private IOleObject m_oleObject;
        private IStorage m_storage;
        private int m_adviceCookie;
        private bool m_isClosed;
    }
}
