using System;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
    /// <summary>
    /// Manages, listens to and distributes events from SolidWorks.
    /// </summary>
    class EventManager : IDisposable
    {
        #region Non-public fields

        /// <summary>
        /// Surfaces and otherwise handles SOliDWorks events.
        /// </summary>
        private SolidWorksEvents _solidWorksEvents;

        #endregion Fields

        #region Public properties

        /// <summary>
        /// The SolidWorksAddin instance that created this EventManaer instance.
        /// Needed by the SolidWorks events.
        /// </summary>
        internal SolidWorksAddin Addin { get; private set; }

        /// <summary>
        /// If true, then events will be traced.
        /// </summary>
        public bool TraceEvents { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// The EventManager only works in conjunction with a SolidWorksAddin instance.
        /// </summary>
        /// <param name="addin">the add-in that owns this instance</param>
        internal EventManager(SolidWorksAddin addin)
        {
            Addin = addin;

            // The events object receives this manager, so Addin must be assigned first for
            // handlers that reach the add-in through it.
            _solidWorksEvents = new SolidWorksEvents(this);

            // Tracing starts off and must be enabled explicitly by the owner.
            TraceEvents = false;
        }

        #endregion Construction
    
        #region Disposable interface

        public void Dispose()
        {
            // Dispose is not guarded against a second call; calling it again after the field is
            // nulled throws NullReferenceException.
            _solidWorksEvents.Dispose();
            _solidWorksEvents = null;

            // Clearing Addin drops the back reference to the owning add-in once event handling has
            // been released.
            Addin = null;
        }

        #endregion Disposable interface
    }
}
