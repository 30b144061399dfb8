/*
 * Turns managed add and remove calls for the four receiver events into COM connection point
 * subscriptions. Every handler added gets its own sink helper and Advise cookie, all on one
 * _IReceiverEvents connection point that Init looks up from a weakly held container on first use.
 * Removal finds the sink by delegate and unadvises its cookie. When the last sink goes, the
 * connection point is released and the list dropped, so the next add starts again with Init. A
 * lock on the provider serializes all adds and removes.
 */
namespace SolveRel.CodeData.Interop.SELDEZAReceiver {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    internal sealed partial class _IReceiverEvents_EventProvider : _IReceiverEvents_Event, IDisposable {
        #region private methods
        /// <summary>
        /// Called lazily on the first add and again after the last sink is removed. The connection
        /// point is looked up by the id of _IReceiverEvents.
        /// </summary>
        private void Init() {
            // The IID passed to FindConnectionPoint is the Guid attribute on _IReceiverEvents, so
            // all four events share this single connection point.
            Guid g = typeof(_IReceiverEvents).GUID;

            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref g, out m_ConnectionPoint);
            // A new list is needed on every Init because removing the last sink sets the list to
            // null.
            m_aEventSinkHelpers = new ArrayList();
        }
        #endregion

        #region constructors
        public _IReceiverEvents_EventProvider(Object container) {
            // The container is held weakly, with resurrection not tracked, so this provider does
            // not by itself keep the COM object alive.
            this.m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)container), false);
        }
        #endregion

        #region _IReceiverEvents_Event methods
        /// <summary>
        /// Adding the same handler twice creates two sinks and two cookies, so it is then called
        /// twice per event and must be removed twice.
        /// </summary>
        public void add_Error(_IReceiverEvents_ErrorEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IReceiverEvents_SinkHelper sinkHelper = new _IReceiverEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the sink is stored, so if it throws nothing is added; the
                // cookie is kept for the later Unadvise.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ErrorDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Removes only the first sink whose Error delegate equals the handler, in the order sinks
        /// were added; a handler never added, or a call before any add, changes nothing.
        /// </summary>
        public void remove_Error(_IReceiverEvents_ErrorEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;
                else {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IReceiverEvents_SinkHelper sinkHelper = (_IReceiverEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Sinks made for the other events hold null here, so the null check skips
                        // them.
                        if (sinkHelper.m_ErrorDelegate != null && sinkHelper.m_ErrorDelegate.Equals(handler)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // cnt is the count before RemoveAt, so cnt equal to 1 means the list
                            // just became empty; for example, with two sinks added, removing one
                            // keeps the connection point and removing the second releases it.
                            if (cnt == 1) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_Error, with the handler stored in the FatalError slot of its own sink.
        /// </summary>
        public void add_FatalError(_IReceiverEvents_FatalErrorEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IReceiverEvents_SinkHelper sinkHelper = new _IReceiverEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_FatalErrorDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same search and release rule as remove_Error, matching on the FatalError slot.
        /// </summary>
        public void remove_FatalError(_IReceiverEvents_FatalErrorEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;
                else {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IReceiverEvents_SinkHelper sinkHelper = (_IReceiverEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_FatalErrorDelegate != null && sinkHelper.m_FatalErrorDelegate.Equals(handler)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_Error, with the handler stored in the StatusUpdate slot of its own
        /// sink.
        /// </summary>
        public void add_StatusUpdate(_IReceiverEvents_StatusUpdateEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IReceiverEvents_SinkHelper sinkHelper = new _IReceiverEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_StatusUpdateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same search and release rule as remove_Error, matching on the StatusUpdate slot.
        /// </summary>
        public void remove_StatusUpdate(_IReceiverEvents_StatusUpdateEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;
                else {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IReceiverEvents_SinkHelper sinkHelper = (_IReceiverEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_StatusUpdateDelegate != null && sinkHelper.m_StatusUpdateDelegate.Equals(handler)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_Error, with the handler stored in the ReceiveComplete slot of its own
        /// sink.
        /// </summary>
        public void add_ReceiveComplete(_IReceiverEvents_ReceiveCompleteEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IReceiverEvents_SinkHelper sinkHelper = new _IReceiverEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ReceiveCompleteDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same search and release rule as remove_Error, matching on the ReceiveComplete slot.
        /// </summary>
        public void remove_ReceiveComplete(_IReceiverEvents_ReceiveCompleteEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;
                else {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IReceiverEvents_SinkHelper sinkHelper = (_IReceiverEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_ReceiveCompleteDelegate != null && sinkHelper.m_ReceiveCompleteDelegate.Equals(handler)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region IDisposable

        public void Dispose() {
            Cleanup();
            // Tells the garbage collector not to finalize this object once Cleanup has run.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region private variables
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler; null before the first add and again after the
        /// last removal.
        /// </summary>
        ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Set by Init and cleared with the list when the last sink is removed; each add tests it
        /// to decide whether to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        #endregion
    }
}
