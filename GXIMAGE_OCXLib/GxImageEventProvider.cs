/*
 * Bridges events raised through a COM control's connection point to .NET delegates. The provider
 * keeps the control object and looks up the connection point only on the first add. For each
 * handler added, it creates a new sink helper, registers it with Advise, and stores it with its
 * cookie in a list. The COM source then calls the sink's methods, and each sink forwards only to
 * the one delegate it holds. Removing a handler unregisters the first matching sink by its cookie,
 * and removing the last sink releases the connection point so the next add starts over; every add
 * and remove locks on the provider.
 */
namespace GXIMAGE_OCXLib {
    using System.Runtime.InteropServices;
    using ComTypes = global::System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// FHidden marks the type hidden in type library listings. ClassInterfaceType.None gives COM
    /// clients no generated class interface, so they see only the _DGxImageEvents interface this
    /// class implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DGxImageEvents_SinkHelper : _DGxImageEvents {
        
        /// <summary>
        /// The provider's add methods set one of these nine delegate fields on each new helper and
        /// leave the rest null, so one helper forwards one kind of event only.
        /// </summary>
        public _DGxImageEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        
        public _DGxImageEvents_MouseDownEventHandler m_MouseDownDelegate;
        
        public _DGxImageEvents_MouseUpEventHandler m_MouseUpDelegate;
        
        public _DGxImageEvents_ImageUpdateEventHandler m_ImageUpdateDelegate;
        
        public _DGxImageEvents_ClickEventHandler m_ClickDelegate;
        
        public _DGxImageEvents_DblClickEventHandler m_DblClickDelegate;
        
        public _DGxImageEvents_KeyDownEventHandler m_KeyDownDelegate;
        
        public _DGxImageEvents_KeyPressEventHandler m_KeyPressDelegate;
        
        public _DGxImageEvents_KeyUpEventHandler m_KeyUpDelegate;
        
        /// <summary>
        /// Holds the value Advise returned for this helper; the provider passes it back to Unadvise
        /// to end this one connection. It stays 0 until Advise returns.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// The COM source calls this on every advised sink, whichever event each was made for. The
        /// null check makes the others ignore it: with one MouseMove, one Click and one KeyUp
        /// handler added, a mouse move reaches all three sinks but only the first invokes a
        /// delegate.
        /// </summary>
        public void MouseMove(short Button, short Shift, int X, int Y) {
            if ((m_MouseMoveDelegate != null)) {
                m_MouseMoveDelegate(Button, Shift, X, Y);
            }
        }
        
        /// <summary>
        /// Button, Shift and the coordinates are passed to the delegate exactly as received;
        /// nothing is converted here.
        /// </summary>
        public void MouseDown(short Button, short Shift, int X, int Y) {
            if ((m_MouseDownDelegate != null)) {
                m_MouseDownDelegate(Button, Shift, X, Y);
            }
        }
        
        /// <summary>
        /// Forwards the same four values as MouseDown, unchanged.
        /// </summary>
        public void MouseUp(short Button, short Shift, int X, int Y) {
            if ((m_MouseUpDelegate != null)) {
                m_MouseUpDelegate(Button, Shift, X, Y);
            }
        }
        
        /// <summary>
        /// errcode is handed on as given; this class places no meaning on any value of it.
        /// </summary>
        public void ImageUpdate(int errcode) {
            if ((m_ImageUpdateDelegate != null)) {
                m_ImageUpdateDelegate(errcode);
            }
        }
        
        /// <summary>
        /// Click and DblClick carry no arguments, so the sink only has to test its field and
        /// invoke.
        /// </summary>
        public void Click() {
            if ((m_ClickDelegate != null)) {
                m_ClickDelegate();
            }
        }
        
        public void DblClick() {
            if ((m_DblClickDelegate != null)) {
                m_DblClickDelegate();
            }
        }
        
        /// <summary>
        /// KeyCode is passed by ref, so a value the handler writes to it is carried back through
        /// this method's ref parameter to the calling source.
        /// </summary>
        public void KeyDown(ref short KeyCode, short Shift) {
            if ((m_KeyDownDelegate != null)) {
                m_KeyDownDelegate(ref KeyCode, Shift);
            }
        }
        
        /// <summary>
        /// When no KeyPress delegate is set, KeyAscii goes back unchanged.
        /// </summary>
        public void KeyPress(ref short KeyAscii) {
            if ((m_KeyPressDelegate != null)) {
                m_KeyPressDelegate(ref KeyAscii);
            }
        }
        
        /// <summary>
        /// Like KeyDown, a change the handler makes to KeyCode flows back to the caller, while
        /// Shift is passed by value.
        /// </summary>
        public void KeyUp(ref short KeyCode, short Shift) {
            if ((m_KeyUpDelegate != null)) {
                m_KeyUpDelegate(ref KeyCode, Shift);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly, such as the provider below, creates helpers.
        /// The assignments match the field defaults: cookie 0 and every delegate null until the
        /// provider fills one in.
        /// </summary>
        internal _DGxImageEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_MouseMoveDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_MouseUpDelegate = null;
            this.m_ImageUpdateDelegate = null;
            this.m_ClickDelegate = null;
            this.m_DblClickDelegate = null;
            this.m_KeyDownDelegate = null;
            this.m_KeyPressDelegate = null;
            this.m_KeyUpDelegate = null;
        }
    }

    internal sealed partial class _DGxImageEvents_EventProvider : _DGxImageEvents_Event, global::System.IDisposable {
        
        /// <summary>
        /// Set once from the constructor's argument and kept for the provider's life, so Init can
        /// look up the connection point again after the last remove has released it.
        /// </summary>
        private ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sink helpers in the order they were added. It is null before the first add and again
        /// after the last remove, and it is always created and cleared together with
        /// m_ConnectionPoint.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means not connected; each add tests this field to decide whether Init must run
        /// first.
        /// </summary>
        private ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add methods, under the lock, when m_ConnectionPoint is null. The id
        /// built from the byte array is passed to FindConnectionPoint, which returns the connection
        /// point for that outgoing interface of the control. A fresh list replaces the old one,
        /// which can only be null at this point.
        /// </summary>
        private void Init() {
            ComTypes.IConnectionPoint pConnectionPoint = null;
            System.Guid eventsInterfaceId = new System.Guid(new byte[] { 219, 150, 110, 248, 54, 238, 179, 66, 147, 35, 1, 63, 181, 172, 41, 211 });
            // If this call throws, neither field below is set, so m_ConnectionPoint stays null and
            // the next add tries Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out pConnectionPoint);
            this.m_ConnectionPoint = pConnectionPoint;
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// Every call makes a new sink, even for a handler already added, so adding the same
        /// delegate twice gives two sinks and it runs twice per event.
        /// </summary>
        public void add_MouseMove(_DGxImageEvents_MouseMoveEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the delegate is stored, so an event raised in that gap finds
                // a null field in the sink and is skipped. If Advise throws, the helper never
                // reaches the list.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MouseMoveDelegate = handler;
                // The list is the only place the cookie is kept, and remove searches it to find
                // which connection to end.
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Returns at once when nothing was ever added or every helper was removed. Only the first
        /// helper whose delegate equals handler is removed, so a handler added twice needs two
        /// removes, and an unknown handler changes nothing.
        /// </summary>
        public void remove_MouseMove(_DGxImageEvents_MouseMoveEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                // count is read before RemoveAt, so after a match it still holds the old size: a
                // count of 1 means the list has just become empty.
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // Delegate equality compares target and method, so a new delegate built
                        // from the same method and object matches the one added earlier.
                        if (((sinkHelper.m_MouseMoveDelegate != null) 
                                    && sinkHelper.m_MouseMoveDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise with the stored cookie ends only this sink's connection;
                            // the other sinks stay advised.
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Worked example: three helpers and a match at index 1 give count 3,
                            // so the loop breaks with two helpers left and the connection point
                            // kept.
                            if ((1 < count)) {
                                break;
                            }
                            // Reached only when count was 1, that is, the helper just removed was
                            // the last. Releasing the connection point and nulling both fields
                            // returns the provider to its starting state, so the next add runs
                            // Init again.
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }

        /// <summary>
        /// Same steps as add_MouseMove, but the handler goes into the MouseDown field, so only
        /// MouseDown calls from the source reach it.
        /// </summary>
        public void add_MouseDown(_DGxImageEvents_MouseDownEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MouseDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Looks only at MouseDown fields, but count includes helpers for every event, so removing
        /// the last MouseDown handler keeps the connection point while any other handler remains.
        /// </summary>
        public void remove_MouseDown(_DGxImageEvents_MouseDownEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_MouseDownDelegate != null) 
                                    && sinkHelper.m_MouseDownDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }

        /// <summary>
        /// Handlers for all events share this one list and one connection point; each still gets
        /// its own cookie.
        /// </summary>
        public void add_MouseUp(_DGxImageEvents_MouseUpEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MouseUpDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            } 
        }

        /// <summary>
        /// The loop index and count are read inside the lock, so no concurrent add or remove can
        /// shift the list while it is walked.
        /// </summary>
        public void remove_MouseUp(_DGxImageEvents_MouseUpEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_MouseUpDelegate != null) 
                                    && sinkHelper.m_MouseUpDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }

        /// <summary>
        /// The ImageUpdate handler later receives errcode from the sink as is.
        /// </summary>
        public void add_ImageUpdate(_DGxImageEvents_ImageUpdateEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ImageUpdateDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// The search starts at index 0, so among several equal ImageUpdate handlers the one added
        /// first is removed first.
        /// </summary>
        public void remove_ImageUpdate(_DGxImageEvents_ImageUpdateEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_ImageUpdateDelegate != null) 
                                    && sinkHelper.m_ImageUpdateDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }
        
        /// <summary>
        /// Click handlers take no arguments; the sink calls them with none.
        /// </summary>
        public void add_Click(_DGxImageEvents_ClickEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Worked example: when one Click handler is the only helper, count is 1, so after Unadvise
        /// the connection point is released and both fields become null.
        /// </summary>
        public void remove_Click(_DGxImageEvents_ClickEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_ClickDelegate != null) 
                                    && sinkHelper.m_ClickDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }
        
        /// <summary>
        /// DblClick is wired the same way as Click, in its own field, so a double click does not
        /// run Click handlers through this sink.
        /// </summary>
        public void add_DblClick(_DGxImageEvents_DblClickEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_DblClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// A handler stored in the Click field does not match here even if it wraps the same
        /// method, because only DblClick fields are examined.
        /// </summary>
        public void remove_DblClick(_DGxImageEvents_DblClickEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_DblClickDelegate != null) 
                                    && sinkHelper.m_DblClickDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }
        
        /// <summary>
        /// A KeyDown handler may change KeyCode, and the sink passes that change back to the source
        /// through its ref parameter.
        /// </summary>
        public void add_KeyDown(_DGxImageEvents_KeyDownEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_KeyDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// After the last helper of any kind is removed, m_aEventSinkHelpers is null, so a later
        /// remove for any event returns at the first check.
        /// </summary>
        public void remove_KeyDown(_DGxImageEvents_KeyDownEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_KeyDownDelegate != null) 
                                    && sinkHelper.m_KeyDownDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }
        
        /// <summary>
        /// A KeyPress handler sees KeyAscii by ref and can change the value returned to the source.
        /// </summary>
        public void add_KeyPress(_DGxImageEvents_KeyPressEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_KeyPressDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Breaking right after a match is what limits each call to one removal; the loop never
        /// revisits later helpers.
        /// </summary>
        public void remove_KeyPress(_DGxImageEvents_KeyPressEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_KeyPressDelegate != null) 
                                    && sinkHelper.m_KeyPressDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }
        
        /// <summary>
        /// KeyUp helpers follow the same lazy Init and Advise order as every other add.
        /// </summary>
        public void add_KeyUp(_DGxImageEvents_KeyUpEventHandler handler) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DGxImageEvents_SinkHelper sinkHelper = new _DGxImageEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_KeyUpDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Ends like the other removes: either one helper is removed and the connection point kept,
        /// or the last one goes and the connection point is released.
        /// </summary>
        public void remove_KeyUp(_DGxImageEvents_KeyUpEventHandler handler) {
            lock (this) {
                if ((this.m_aEventSinkHelpers == null)) {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if ((0 < count)) {
                    do {
                        _DGxImageEvents_SinkHelper sinkHelper = ((_DGxImageEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_KeyUpDelegate != null) 
                                    && sinkHelper.m_KeyUpDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((1 < count)) {
                                break;
                            }
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                        index = (index + 1);
                    }
                    while ((index < count));
                }
            }
        }
        
        /// <summary>
        /// The cast throws if control does not implement IConnectionPointContainer. No connection is
        /// made here. That waits for the first add.
        /// </summary>
        public _DGxImageEvents_EventProvider(object control) {
            // Only the connection point taken from this container is released by the last remove;
            // the container reference itself is kept.
            this.m_ConnectionPointContainer = ((ComTypes.IConnectionPointContainer)(control));
        }
        
        /// <summary>
        /// C# code cannot call Finalize by name, so the type's non-public instance Finalize method
        /// is run through reflection. SuppressFinalize then stops the garbage collector from
        /// running it a second time.
        /// </summary>
        public void Dispose() {
            this.GetType().GetMethod("Finalize", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance).Invoke(this, null);
            global::System.GC.SuppressFinalize(this);
        }
    }
}
