/*
 * Wraps an ActiveX image display control as a Windows Forms AxHost subclass, so forms code can use
 * typed properties, methods and events instead of raw COM calls. AxHost creates the control from
 * its CLSID, AttachInterfaces casts it to the _DGxImage dispatch interface and stores it in ocx,
 * and CreateSink then connects an AxGxImageEventMulticaster to the control's _DGxImageEvents
 * connection point; DetachSink ends that connection. Properties and methods forward through ocx to
 * the control's member of the same name; only colours and OLE pictures are converted on the way.
 * Events flow the other way: the multicaster calls the internal Raise methods, and these invoke
 * the public events.
 */
using System.Runtime.InteropServices;



#pragma warning disable 1591



namespace AxGXIMAGE_OCXLib
{


    /// <summary>
    /// Wraps the image display ActiveX control for Windows Forms. Every member forwards to the
    /// control's dispatch interface, and every event arrives from it through the connection point
    /// set up in CreateSink.
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.ComponentModel.DefaultEventAttribute("MouseMoveEvent")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{d44c93e2-461f-4d53-ad54-96f503ac7cf3}")]
    public class AxGxImage : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// This is null until AttachInterfaces succeeds. While it is null, every wrapped member
        /// throws InvalidActiveXStateException instead of calling the control.
        /// </summary>
        private GXIMAGE_OCXLib._DGxImage ocx;
        
        /// <summary>
        /// Receives the control's event calls and forwards them to the Raise methods of this class.
        /// It is created together with the cookie in CreateSink.
        /// </summary>
        private AxGxImageEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Holds the event connection to the control. It stays null if connecting failed, so
        /// DetachSink must tolerate that.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// The CLSID passed here must match the ClsidAttribute on the class; AxHost uses it to
        /// create the control.
        /// </summary>
        public AxGxImage() : 
                base("d44c93e2-461f-4d53-ad54-96f503ac7cf3")
        {
        }
        
        /// <summary>
        /// Hidden from designer serialization because the getter throws until the control is
        /// created. Generated form code reading it early would fail. The same applies to every
        /// property below.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual string ImgSrcParam {
            get {
                if ((this.ocx == null)) {
                    // The string literal is the member name the exception reports. It is typed by
                    // hand, so renaming the property without also changing this string makes the
                    // message name the old member.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImgSrcParam", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // DispId values on these members must match the control's dispatch interface.
                // Changing one makes the call reach a different member.
                return this.ocx.ImgSrcParam;
            }
            // Setting ImgSrcParam before the control exists fails and the value is not stored for
            // later. BackColor is different: its setter keeps the value in the base class first.
            set {
                if ((this.ocx == null)) {
                    // PropertySet, instead of PropertyGet, records that a write failed, so the
                    // exception tells reads and writes on the same member apart.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImgSrcParam", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // No conversion or check is applied to value; whatever string the caller gives is
                // handed to the control as is.
                this.ocx.ImgSrcParam = value;
            }
        }
        
        /// <summary>
        /// An int passed straight through. The wrapper imposes no range, so any int, negative ones
        /// included, reaches the control, and only the control decides whether it is accepted.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual int SaveQuality {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveQuality", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SaveQuality;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveQuality", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SaveQuality = value;
            }
        }
        
        /// <summary>
        /// A plain bool pass-through. The wrapper does no redraw or invalidation of its own after
        /// the assignment, so any visible effect comes from the control.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual bool AutoRefresh {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoRefresh", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoRefresh;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoRefresh", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoRefresh = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual bool CtlAutoSize {
            // Exposed as CtlAutoSize because Control already defines AutoSize; it maps to the
            // control's own AutoSize.
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlAutoSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // This reads ocx.AutoSize, not this.AutoSize. Inside this class the bare name
                // would resolve to the inherited Control property and return the Windows Forms
                // layout setting instead.
                return this.ocx.AutoSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlAutoSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Only the control's AutoSize changes here; Control.AutoSize on this host is left
                // untouched, so Windows Forms layout sizing and the control's own sizing are set
                // separately.
                this.ocx.AutoSize = value;
            }
        }
        
        /// <summary>
        /// StretchImage and the enum-typed StretchMode further down are separate dispatch members,
        /// and setting one here never touches the other.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual bool StretchImage {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StretchImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.StretchImage;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StretchImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.StretchImage = value;
            }
        }
        
        /// <summary>
        /// The getter reports only what the control returns. It does not consult IsHandleCreated or
        /// any other window state of the AxHost itself.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual bool HasWindow {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HasWindow", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HasWindow;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HasWindow", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HasWindow = value;
            }
        }
        
        /// <summary>
        /// A float forwarded unchanged, so 0, a negative value, NaN or infinity all reach the
        /// control. No validation happens on this side.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual float Zoom {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Zoom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Zoom;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Zoom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Zoom = value;
            }
        }
        
        /// <summary>
        /// HZoomPos and VZoomPos are read and written one at a time, each as its own call.
        /// SetZoomPos further down passes an x and y pair in a single call instead.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual int HZoomPos {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HZoomPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HZoomPos;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HZoomPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HZoomPos = value;
            }
        }
        
        /// <summary>
        /// Same pass-through as HZoomPos, using DispId 9 in place of 8.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual int VZoomPos {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VZoomPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VZoomPos;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VZoomPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VZoomPos = value;
            }
        }
        
        /// <summary>
        /// WndLeft, WndTop, WndRight and WndBottom each make their own call to the control, so
        /// setting all four takes four calls. SetWindowRect passes four values with the same names
        /// in one call.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual int WndLeft {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WndLeft;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WndLeft = value;
            }
        }
        
        /// <summary>
        /// DispId 11; it is read and written independently of the other three Wnd properties.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual int WndTop {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndTop", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WndTop;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndTop", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WndTop = value;
            }
        }
        
        /// <summary>
        /// No ordering is enforced between the Wnd values. For example, WndRight = 10 while WndLeft
        /// is 50 is forwarded exactly as given.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual int WndRight {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WndRight;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WndRight = value;
            }
        }
        
        /// <summary>
        /// DispId 13 closes the run of four Wnd properties that occupy ids 10 to 13.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual int WndBottom {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndBottom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WndBottom;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("WndBottom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WndBottom = value;
            }
        }

        /// <summary>
        /// The enum value is forwarded without an Enum.IsDefined check, so a cast such as
        /// (enumStretchMode)99 compiles and is passed to the control as is.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual GXIMAGE_OCXLib.enumStretchMode StretchMode {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StretchMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.StretchMode;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StretchMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.StretchMode = value;
            }
        }
        
        /// <summary>
        /// A plain int with no normalisation: 450 or -90 is passed through as given and is not
        /// reduced to a 0 to 359 range. RotateImage further down is a separate method with its own
        /// degree argument.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual int Rotation {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Rotation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Rotation;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Rotation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Rotation = value;
            }
        }
        
        /// <summary>
        /// Setting Mirror does not call HMirrorImage or VMirrorImage, and those methods do not set
        /// Mirror here; each is a separate call into the control.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual GXIMAGE_OCXLib.enumMirrorFlag Mirror {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mirror", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Mirror;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mirror", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Mirror = value;
            }
        }
        
        /// <summary>
        /// The enum is forwarded unchanged. DispIds run consecutively from 1 through this
        /// property's 17.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual GXIMAGE_OCXLib.enumViewMode ViewMode {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewMode;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ViewMode = value;
            }
        }
        
        /// <summary>
        /// The DispId jumps from 17 to 33 here. A new member must take the id the control's
        /// interface defines, not the next free number in this class, or calls would reach the
        /// wrong member.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        public virtual bool AutoUpdateImage {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoUpdateImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoUpdateImage;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoUpdateImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoUpdateImage = value;
            }
        }
        
        /// <summary>
        /// Read-only: there is no setter, so assigning Format does not compile. CreateImage,
        /// ConvertImage and LoadFromMem take an enumFormat argument instead.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        public virtual GXIMAGE_OCXLib.enumFormat Format {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Format", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Format;
            }
        }
        
        /// <summary>
        /// Read-only int. XSize, YSize and SLine share names with the xSize, ySize and sLine
        /// parameters of CreateImage and ConvertImage, which are the only members here that take
        /// such values.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        public virtual int XSize {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("XSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.XSize;
            }
        }
        
        /// <summary>
        /// DispId 38, read-only like XSize. Nothing in this wrapper caches it, so every read makes
        /// a fresh call to the control.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        public virtual int YSize {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("YSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.YSize;
            }
        }
        
        /// <summary>
        /// Read-only. ViewSLine at DispId 47 is the member with the matching name on the View side.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        public virtual int SLine {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SLine", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SLine;
            }
        }
        
        /// <summary>
        /// Unlike XSize and YSize, HRes and VRes have setters, and both forward the int unchanged.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        public virtual int HRes {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HRes", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HRes;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HRes", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HRes = value;
            }
        }
        
        /// <summary>
        /// DispId 41; the next property declared in this class uses 43.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        public virtual int VRes {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VRes", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VRes;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VRes", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VRes = value;
            }
        }
        
        /// <summary>
        /// These int pointer and handle properties hold only 32 bits. The 64-bit forms further down
        /// return long for the same data.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        public virtual int ImagePtr {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImagePtr", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The int is returned as it comes. Nothing here turns it into an IntPtr, so a
                // caller that needs one must convert it itself.
                return this.ocx.ImagePtr;
            }
        }
        
        /// <summary>
        /// ViewXSize, ViewYSize and ViewSLine are the read-only View counterparts of XSize, YSize
        /// and SLine, at DispIds 45 to 47.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        public virtual int ViewXSize {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewXSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewXSize;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(46)]
        public virtual int ViewYSize {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewYSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewYSize;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(47)]
        public virtual int ViewSLine {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewSLine", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewSLine;
            }
        }
        
        /// <summary>
        /// A read-only int like ImagePtr; ViewPtr64 at DispId 81 is its long form.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(48)]
        public virtual int ViewPtr {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewPtr", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewPtr;
            }
        }
        
        /// <summary>
        /// Settable, unlike ViewBitmap below. The int is forwarded without any conversion to or
        /// from a managed Bitmap type.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(50)]
        public virtual int ImageBitmap {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImageBitmap", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageBitmap;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImageBitmap", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageBitmap = value;
            }
        }
        
        /// <summary>
        /// A read-only int; ViewBitmap64 at DispId 83 is its long form.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        public virtual int ViewBitmap {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewBitmap", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewBitmap;
            }
        }
        
        /// <summary>
        /// ComAliasName records stdole.StdPicture as the COM type while the managed type is
        /// System.Drawing.Image. There is no setter, so no Image is ever converted back into a
        /// picture here.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(55)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.StdPicture")]
        public virtual System.Drawing.Image ImageOLEPicture {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImageOLEPicture", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The control returns an OLE picture, which GetPictureFromIPicture converts into a
                // managed Image.
                return System.Windows.Forms.AxHost.GetPictureFromIPicture(this.ocx.ImageOLEPicture);
            }
        }
        
        /// <summary>
        /// Uses the same conversion as ImageOLEPicture. Each read calls the control and converts
        /// again, because nothing is cached between reads.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(56)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.StdPicture")]
        public virtual System.Drawing.Image ViewOLEPicture {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewOLEPicture", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetPictureFromIPicture(this.ocx.ViewOLEPicture);
            }
        }
        
        /// <summary>
        /// A read-only int at DispId 57; the next property declared here uses 59.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(57)]
        public virtual int Version {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Version", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Version;
            }
        }
        
        /// <summary>
        /// Worked example: setting Color.FromArgb(255, 0, 0) sends the OLE value 0x000000FF,
        /// because in an OLE colour red occupies the lowest byte. Any alpha in the Color is not
        /// carried across.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(59)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color LineColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The colour travels as a uint OLE colour (see ComAliasName), so it is converted
                // on both get and set.
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.LineColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LineColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Uses the same OLE colour conversion as LineColor, at DispId 60; the two colours are read
        /// and written independently.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(60)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color LineBkColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineBkColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.LineBkColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineBkColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LineBkColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// The int is forwarded without a lower bound, so 0 or a negative value reaches the control
        /// as given.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(61)]
        public virtual int LineWidth {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineWidth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LineWidth;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineWidth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LineWidth = value;
            }
        }
        
        /// <summary>
        /// LineStyle, DrawStyle and DrawMode each have their own enum type. A value of one
        /// therefore cannot be assigned to another without an explicit cast, which catches mix-ups
        /// at compile time.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(62)]
        public virtual GXIMAGE_OCXLib.enumLineStyle LineStyle {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LineStyle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LineStyle = value;
            }
        }
        
        /// <summary>
        /// DispId 63; forwarded unchanged like LineStyle, with no check that the value is a defined
        /// member of enumDrawStyle.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(63)]
        public virtual GXIMAGE_OCXLib.enumDrawStyle DrawStyle {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DrawStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DrawStyle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DrawStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DrawStyle = value;
            }
        }
        
        /// <summary>
        /// DispId 64 is the last of the drawing properties; the next property declared here jumps
        /// to 75.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(64)]
        public virtual GXIMAGE_OCXLib.enumDrawMode DrawMode {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DrawMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DrawMode;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DrawMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DrawMode = value;
            }
        }

        /// <summary>
        /// A read-only int; ImageObject64 at DispId 84 is its long form.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(75)]
        public virtual int ImageObject {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImageObject", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageObject;
            }
        }
        
        /// <summary>
        /// Contrast, Brightness, Saturation and Gamma are floats that are each forwarded in their
        /// own call. Setting several makes one call per property, in the order the caller writes
        /// them.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(76)]
        public virtual float Contrast {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Contrast", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Contrast;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Contrast", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Contrast = value;
            }
        }
        
        /// <summary>
        /// No clamping happens here, so 1.5f or -1f is passed on exactly as given.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(77)]
        public virtual float Brightness {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Brightness", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Brightness;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Brightness", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Brightness = value;
            }
        }
        
        /// <summary>
        /// DispId 78; the float reaches the control unchanged, and no rounding or range check
        /// happens on this side.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(78)]
        public virtual float Saturation {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Saturation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Saturation;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Saturation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Saturation = value;
            }
        }
        
        /// <summary>
        /// A Gamma of 0 is forwarded like any other float, because the wrapper treats every value
        /// alike.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(79)]
        public virtual float Gamma {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Gamma", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Gamma;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Gamma", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Gamma = value;
            }
        }
        
        /// <summary>
        /// This is the long counterpart of ImagePtr; it can carry a value wider than 32 bits.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(80)]
        public virtual long ImagePtr64 {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImagePtr64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // A long can hold any 64-bit value, so this wrapper never narrows the result,
                // unlike the int form ImagePtr.
                return this.ocx.ImagePtr64;
            }
        }
        
        /// <summary>
        /// A read-only long, the 64-bit form of ViewPtr.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(81)]
        public virtual long ViewPtr64 {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewPtr64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewPtr64;
            }
        }
        
        /// <summary>
        /// This is the long counterpart of ImageBitmap, and it is settable just like ImageBitmap.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(82)]
        public virtual long ImageBitmap64 {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImageBitmap64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageBitmap64;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImageBitmap64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageBitmap64 = value;
            }
        }
        
        /// <summary>
        /// Read-only, like its int form ViewBitmap.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(83)]
        public virtual long ViewBitmap64 {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewBitmap64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewBitmap64;
            }
        }
        
        /// <summary>
        /// A read-only long, the 64-bit form of ImageObject, at DispId 84.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(84)]
        public virtual long ImageObject64 {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImageObject64", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageObject64;
            }
        }
        
        /// <summary>
        /// A settable int passed through. The wrapper gives no meaning to its bits and checks none
        /// of them.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(85)]
        public virtual int RuntimeConfig {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RuntimeConfig", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RuntimeConfig;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RuntimeConfig", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.RuntimeConfig = value;
            }
        }
        
        /// <summary>
        /// The designer does not serialize this property, yet it stays visible in the property grid
        /// through Browsable(true).
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        [System.ComponentModel.Browsable(true)]
        [System.Runtime.InteropServices.DispIdAttribute(-501)]
        public override System.Drawing.Color BackColor {
            // This getter never throws, unlike the other properties. Before the control exists or
            // while its properties are not valid, it returns the value kept by the base class.
            get {
                // DispId -501 is the standard OLE dispatch id for a back colour, so this property
                // maps the inherited Control.BackColor onto the control's stock colour property.
                if (((this.ocx != null) 
                            && this.PropsValid())) {
                    // The control stores colours as OLE colour values, so they are converted to
                    // and from System.Drawing.Color at this boundary.
                    return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.BackColor);
                }
                // When this fallback is taken, the value is whatever was last stored through the
                // setter, or the base class default if nothing was stored.
                return base.BackColor;
            }
            set {
                // The base value is set first so the colour is kept even before the control is
                // created. It is only pushed to the control once ocx is non-null.
                base.BackColor = value;
                if ((this.ocx != null)) {
                    // The Color is converted to an OLE colour on the way in, so any alpha is
                    // dropped and the control receives only the colour bytes.
                    this.ocx.BackColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
                }
            }
        }


        
        /// <summary>
        /// Each event below is raised only through its Raise method, which the event multicaster
        /// calls. When no handler is attached, raising it does nothing.
        /// </summary>
        public event _DGxImageEvents_MouseMoveEventHandler MouseMoveEvent;
        
        /// <summary>
        /// Control already declares MouseDown, so the Event suffix avoids hiding it with a member
        /// of the same name. The suffixed MouseMoveEvent is also the exact string given to
        /// DefaultEventAttribute on the class, which must change along with any rename.
        /// </summary>
        public event _DGxImageEvents_MouseDownEventHandler MouseDownEvent;
        
        /// <summary>
        /// The suffix avoids hiding Control.MouseUp, for the same reason as MouseDownEvent.
        /// </summary>
        public event _DGxImageEvents_MouseUpEventHandler MouseUpEvent;

        /// <summary>
        /// There is no suffix here because Control declares no ImageUpdate member, so the plain
        /// name hides nothing.
        /// </summary>
        public event _DGxImageEvents_ImageUpdateEventHandler ImageUpdate;

        /// <summary>
        /// A plain System.EventHandler is enough because RaiseOnClickEvent passes EventArgs; the
        /// suffix keeps this event apart from Control.Click.
        /// </summary>
        public event System.EventHandler ClickEvent;

        /// <summary>
        /// Control's own event is named DoubleClick, so DblClick hides nothing and keeps its short
        /// name.
        /// </summary>
        public event System.EventHandler DblClick;

        /// <summary>
        /// KeyDownEvent, KeyPressEvent and KeyUpEvent carry the suffix because Control declares
        /// KeyDown, KeyPress and KeyUp.
        /// </summary>
        public event _DGxImageEvents_KeyDownEventHandler KeyDownEvent;
        
        /// <summary>
        /// The handler type is specific to this event, so a KeyPressEventHandler from Windows Forms
        /// cannot be attached here.
        /// </summary>
        public event _DGxImageEvents_KeyPressEventHandler KeyPressEvent;
        
        /// <summary>
        /// Like the other key events, this one is raised only from RaiseOnKeyUpEvent.
        /// </summary>
        public event _DGxImageEvents_KeyUpEventHandler KeyUpEvent;
        
        /// <summary>
        /// The V forms return the converted position as a single object result. The ref forms write
        /// the coordinates back through their ref arguments and return the control's int result.
        /// </summary>
        public virtual object ImagePosToViewPosV(int xi, int yi) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImagePosToViewPosV", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The object is returned exactly as the control produced it. The caller must inspect
            // or cast it, and no separate result code comes back with it.
            return this.ocx.ImagePosToViewPosV(xi, yi);
        }

        /// <summary>
        /// Takes no arguments and returns the control's int result unchanged. The wrapper neither
        /// inspects that value nor throws on it, so callers must check it themselves.
        /// </summary>
        public virtual int HMirrorImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HMirrorImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.HMirrorImage();
        }
        
        /// <summary>
        /// Same shape as HMirrorImage: no arguments, and the int result is not checked.
        /// </summary>
        public virtual int VMirrorImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VMirrorImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.VMirrorImage();
        }

        /// <summary>
        /// degree is forwarded unchanged, so values outside 0 to 359, or ones that are not a
        /// multiple of 90, reach the control as given. This call is separate from the Rotation
        /// property.
        /// </summary>
        public virtual int RotateImage(int degree) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RotateImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RotateImage(degree);
        }

        /// <summary>
        /// image, format, sizes and line stride are passed to the control unchanged; no check is
        /// made here.
        /// </summary>
        public virtual int CreateImage(object image, GXIMAGE_OCXLib.enumFormat format, int xSize, int ySize, int sLine) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CreateImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The argument order must match the control's: image, format, xSize, ySize, sLine.
            // Swapping xSize and ySize still compiles because both are int, so the compiler cannot
            // catch it.
            return this.ocx.CreateImage(image, format, xSize, ySize, sLine);
        }
        
        /// <summary>
        /// Screen coordinates come in, and image coordinates go out through xi and yi. The returned
        /// int is the control's own result code.
        /// </summary>
        public virtual int ScreenPosToImagePos(int xsc, int ysc, ref int xi, ref int yi) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ScreenPosToImagePos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Because xi and yi are ref rather than out, callers must assign them before the call,
            // for example int x = 0, y = 0; and then pass ref x, ref y.
            return this.ocx.ScreenPosToImagePos(xsc, ysc, ref xi, ref yi);
        }
        
        /// <summary>
        /// CopyImage, PasteImage and ClearImage take no arguments; each forwards exactly one call
        /// and returns the control's int.
        /// </summary>
        public virtual int CopyImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CopyImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CopyImage();
        }
        
        /// <summary>
        /// Nothing in managed code takes part in this operation; the wrapper only forwards the call
        /// and passes back its int.
        /// </summary>
        public virtual int PasteImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PasteImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PasteImage();
        }
        
        /// <summary>
        /// ClearImage is a separate call from ClearDrawing further down, and calling one does not
        /// call the other.
        /// </summary>
        public virtual int ClearImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ClearImage();
        }
        
        /// <summary>
        /// Takes the same parameters as SaveImage but is a separate dispatch member. No path check
        /// or normalisation is applied to filename here.
        /// </summary>
        public virtual int SaveView(string filename, GXIMAGE_OCXLib.enumFileFormat type) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveView", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SaveView(filename, type);
        }
        
        /// <summary>
        /// The View counterpart of CopyImage, with the same no-argument shape.
        /// </summary>
        public virtual int CopyView() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CopyView", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CopyView();
        }
        
        /// <summary>
        /// The name is passed as given, so a misspelled property name is not detected by this
        /// wrapper.
        /// </summary>
        public virtual int SetIntProperty(string name, int value) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetIntProperty", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetIntProperty(name, value);
        }
        
        /// <summary>
        /// value is passed by reference so the control can write the property value back into it.
        /// </summary>
        public virtual int GetIntProperty(string name, ref int value) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetIntProperty", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Initialise value before calling, since ref requires a definitely assigned variable.
            // If the control writes nothing back, the caller keeps its own initial value.
            return this.ocx.GetIntProperty(name, ref value);
        }
        
        /// <summary>
        /// The buffer is passed as object, so the control receives it as a variant.
        /// </summary>
        public virtual int LoadFromMem(object buffer, GXIMAGE_OCXLib.enumFormat pixelformat) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LoadFromMem", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pixelformat has the same enumFormat type that the read-only Format property returns.
            return this.ocx.LoadFromMem(buffer, pixelformat);
        }
        
        /// <summary>
        /// Image coordinates xi and yi go in, and screen coordinates come back through xsc and ysc.
        /// ImagePosToScreenPosV returns the result as an object instead.
        /// </summary>
        public virtual int ImagePosToScreenPos(int xi, int yi, ref int xsc, ref int ysc) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImagePosToScreenPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ImagePosToScreenPos(xi, yi, ref xsc, ref ysc);
        }
        
        /// <summary>
        /// Forwards one call. The wrapper keeps no record of drawn lines, so there is nothing on
        /// the managed side to clear.
        /// </summary>
        public virtual int ClearDrawing() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearDrawing", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ClearDrawing();
        }
        
        /// <summary>
        /// Takes both end points in one call, unlike MoveTo and LineTo, which take one point each.
        /// </summary>
        public virtual int DrawLine(int x1, int y1, int x2, int y2) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DrawLine", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.DrawLine(x1, y1, x2, y2);
        }
        
        /// <summary>
        /// The wrapper keeps no current position, so any position carried from MoveTo to a later
        /// LineTo is held inside the control.
        /// </summary>
        public virtual int MoveTo(int x, int y) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MoveTo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.MoveTo(x, y);
        }
        
        /// <summary>
        /// Takes a single point like MoveTo and returns the control's int without checking it.
        /// </summary>
        public virtual int LineTo(int x, int y) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineTo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.LineTo(x, y);
        }
        
        /// <summary>
        /// Screen coordinates go in, and view coordinates come back through xv and yv. Like the
        /// other ref converters, it needs both outputs assigned before the call.
        /// </summary>
        public virtual int ScreenPosToViewPos(int xsc, int ysc, ref int xv, ref int yv) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ScreenPosToViewPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ScreenPosToViewPos(xsc, ysc, ref xv, ref yv);
        }
        
        /// <summary>
        /// This is the ref form of ViewPosToScreenPosV: view coordinates in, screen coordinates out
        /// through xsc and ysc.
        /// </summary>
        public virtual int ViewPosToScreenPos(int xv, int yv, ref int xsc, ref int ysc) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewPosToScreenPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ViewPosToScreenPos(xv, yv, ref xsc, ref ysc);
        }
        
        /// <summary>
        /// View coordinates go in, and image coordinates come back through xi and yi, with the
        /// control's int as the return value.
        /// </summary>
        public virtual int ViewPosToImagePos(int xv, int yv, ref int xi, ref int yi) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewPosToImagePos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ViewPosToImagePos(xv, yv, ref xi, ref yi);
        }
        
        /// <summary>
        /// This is the ref form of ImagePosToViewPosV, so callers choose between ref outputs with
        /// an int result and a single object result.
        /// </summary>
        public virtual int ImagePosToViewPos(int xi, int yi, ref int xv, ref int yv) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImagePosToViewPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ImagePosToViewPos(xi, yi, ref xv, ref yv);
        }
        
        /// <summary>
        /// Returns nothing, unlike most methods here, so this call gives no result code. LockImage
        /// and UnlockImage are separate calls, and this wrapper neither pairs them nor counts
        /// nesting.
        /// </summary>
        public virtual void LockImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LockImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LockImage();
        }
        
        /// <summary>
        /// The wrapper never calls this on its own, neither on dispose nor when an exception
        /// occurs; callers that call LockImage decide when to call this, for instance in a finally
        /// block.
        /// </summary>
        public virtual void UnlockImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UnlockImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UnlockImage();
        }
        
        /// <summary>
        /// GetErrorString and GetErrorCode return their values directly, while GetError further
        /// down returns both through ref arguments.
        /// </summary>
        public virtual string GetErrorString() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetErrorString", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetErrorString();
        }
        
        /// <summary>
        /// The int is returned without interpretation; this wrapper maps no codes to exceptions.
        /// </summary>
        public virtual int GetErrorCode() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetErrorCode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetErrorCode();
        }

        /// <summary>
        /// A lookup by name that returns a string, unlike GetIntProperty, which fills a ref int.
        /// The only setter by name in this class is SetIntProperty.
        /// </summary>
        public virtual string GetProperty(string name) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetProperty", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetProperty(name);
        }
        
        /// <summary>
        /// Each V form takes only the two input coordinates and returns the converted position as
        /// one object.
        /// </summary>
        public virtual object ScreenPosToImagePosV(int xsc, int ysc) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ScreenPosToImagePosV", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ScreenPosToImagePosV(xsc, ysc);
        }
        
        /// <summary>
        /// The object form of ImagePosToScreenPos, taking image coordinates xi and yi.
        /// </summary>
        public virtual object ImagePosToScreenPosV(int xi, int yi) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImagePosToScreenPosV", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ImagePosToScreenPosV(xi, yi);
        }
        
        /// <summary>
        /// The object form of ScreenPosToViewPos, taking screen coordinates xsc and ysc.
        /// </summary>
        public virtual object ScreenPosToViewPosV(int xsc, int ysc) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ScreenPosToViewPosV", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ScreenPosToViewPosV(xsc, ysc);
        }
        
        /// <summary>
        /// The object form of ViewPosToScreenPos; the returned object is passed through without
        /// unboxing.
        /// </summary>
        public virtual object ViewPosToScreenPosV(int xv, int yv) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewPosToScreenPosV", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ViewPosToScreenPosV(xv, yv);
        }
        
        /// <summary>
        /// The object form of ViewPosToImagePos, and the last of the five V converters.
        /// </summary>
        public virtual object ViewPosToImagePosV(int xv, int yv) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewPosToImagePosV", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ViewPosToImagePosV(xv, yv);
        }
        
        /// <summary>
        /// Both arguments are int and are passed unchanged. GetImageSource and GetSourceHandle
        /// below return ints under the matching names.
        /// </summary>
        public virtual int Connect(int imgsource, int sourcehandle) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Connect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Connect(imgsource, sourcehandle);
        }
        
        /// <summary>
        /// Takes no arguments; the int comes straight from the control and is not cached here.
        /// </summary>
        public virtual int GetImageSource() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetImageSource", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetImageSource();
        }
        
        /// <summary>
        /// Returns the control's int unchanged; each call asks the control again.
        /// </summary>
        public virtual int GetSourceHandle() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetSourceHandle", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetSourceHandle();
        }
        
        /// <summary>
        /// Returns nothing, like LockImage. AutoUpdateImage is a separate property, and setting it
        /// does not call this method here.
        /// </summary>
        public virtual void UpdateImage() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UpdateImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateImage();
        }
        
        /// <summary>
        /// No property values are cached in this wrapper, so XSize, YSize and Format read after
        /// LoadImage returns come straight from the control.
        /// </summary>
        public virtual int LoadImage(string filename) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LoadImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.LoadImage(filename);
        }
        
        /// <summary>
        /// Shares SaveView's parameter list; filename and type are forwarded unchanged and the int
        /// result is returned as is.
        /// </summary>
        public virtual int SaveImage(string filename, GXIMAGE_OCXLib.enumFileFormat type) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SaveImage(filename, type);
        }

        /// <summary>
        /// Takes the same format, xSize, ySize and sLine parameters as CreateImage, without the
        /// image argument.
        /// </summary>
        public virtual int ConvertImage(GXIMAGE_OCXLib.enumFormat format, int xSize, int ySize, int sLine) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ConvertImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConvertImage(format, xSize, ySize, sLine);
        }
        
        /// <summary>
        /// The error code and message come back through the ref arguments.
        /// </summary>
        public virtual int GetError(ref int errcode, ref string errmsg) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetError", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // errmsg must be assigned before the call, even if only to null, because it is ref;
            // the control can replace it with its own string.
            return this.ocx.GetError(ref errcode, ref errmsg);
        }

        /// <summary>
        /// Passes both values in one call, whereas the HZoomPos and VZoomPos properties each make
        /// their own call.
        /// </summary>
        public virtual int SetZoomPos(int x, int y) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetZoomPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetZoomPos(x, y);
        }
        
        /// <summary>
        /// No check is made that left is below right or top below bottom; for example 100, 0, 50,
        /// 20 is passed on as given.
        /// </summary>
        public virtual int SetWindowRect(int left, int top, int right, int bottom) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetWindowRect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetWindowRect(left, top, right, bottom);
        }

        /// <summary>
        /// Hooks the control's event interface so its events reach the Raise methods below. The
        /// multicaster must exist before the cookie is built, because the connection point receives
        /// it as the sink.
        /// </summary>
        protected override void CreateSink() {
            // Create the event manager
            try {
                // CreateSink reads ocx, so connecting can only succeed after AttachInterfaces has
                // assigned it. If this constructor throws, neither field is set and the catch
                // returns quietly.
                this.eventMulticaster = new AxGxImageEventMulticaster(this);
                // If the control has no matching connection point, the exception is swallowed and
                // cookie stays null. The control then still works, but none of the events below
                // ever fire.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(GXIMAGE_OCXLib._DGxImageEvents));
            } catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// The catch also absorbs the null reference that occurs when CreateSink failed and cookie
        /// was never assigned.
        /// </summary>
        protected override void DetachSink() {
            try {
                // Only the connection is ended here; eventMulticaster stays assigned and cookie
                // keeps its reference.
                this.cookie.Disconnect();
            } catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// AttachInterfaces is the AxHost hook for obtaining the typed interface, and ocx is
        /// assigned nowhere else in this class.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                // If the cast or GetOcx fails, the exception is swallowed and ocx stays null. The
                // control then looks present on the form, but every property and method throws
                // InvalidActiveXStateException.
                this.ocx = ((GXIMAGE_OCXLib._DGxImage)(this.GetOcx()));
            } catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// The null check makes raising an event with no subscribers a no-op.
        /// </summary>
        internal void RaiseOnMouseMoveEvent(object sender, _DGxImageEvents_MouseMoveEvent e) {
            if ((this.MouseMoveEvent != null)) {
                // sender and e are passed on untouched; the multicaster decides what sender is.
                this.MouseMoveEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Handlers run synchronously on whichever thread delivered the control's event, because a
        /// delegate call is an ordinary method call.
        /// </summary>
        internal void RaiseOnMouseDownEvent(object sender, _DGxImageEvents_MouseDownEvent e) {
            if ((this.MouseDownEvent != null)) {
                this.MouseDownEvent(sender, e);
            }
        }
        
        /// <summary>
        /// An exception thrown by a handler propagates out of this method to the multicaster, since
        /// nothing here catches it.
        /// </summary>
        internal void RaiseOnMouseUpEvent(object sender, _DGxImageEvents_MouseUpEvent e) {
            if ((this.MouseUpEvent != null)) {
                this.MouseUpEvent(sender, e);
            }
        }

        /// <summary>
        /// With several handlers attached, they run in subscription order, and one that throws
        /// stops the rest from running.
        /// </summary>
        internal void RaiseOnImageUpdate(object sender, _DGxImageEvents_ImageUpdateEvent e) {
            if ((this.ImageUpdate != null)) {
                this.ImageUpdate(sender, e);
            }
        }

        /// <summary>
        /// Click and double-click carry plain EventArgs; the other events use their own event
        /// argument types.
        /// </summary>
        internal void RaiseOnClickEvent(object sender, System.EventArgs e)
        {
            // The EventArgs instance comes from the multicaster; no new instance is created here.
            if ((this.ClickEvent != null))
            {
                this.ClickEvent(sender, e);
            }
        }

        /// <summary>
        /// Like ClickEvent, this carries plain EventArgs, so handlers get no position or button
        /// data from it.
        /// </summary>
        internal void RaiseOnDblClick(object sender, System.EventArgs e)
        {
            if ((this.DblClick != null))
            {
                this.DblClick(sender, e);
            }
        }

        /// <summary>
        /// The control's event argument object reaches the handler exactly as the multicaster built
        /// it.
        /// </summary>
        internal void RaiseOnKeyDownEvent(object sender, _DGxImageEvents_KeyDownEvent e) {
            if ((this.KeyDownEvent != null)) {
                this.KeyDownEvent(sender, e);
            }
        }
        
        /// <summary>
        /// The same null check and forwarding as the other Raise methods; nothing here filters or
        /// translates keys.
        /// </summary>
        internal void RaiseOnKeyPressEvent(object sender, _DGxImageEvents_KeyPressEvent e) {
            if ((this.KeyPressEvent != null)) {
                this.KeyPressEvent(sender, e);
            }
        }
        
        /// <summary>
        /// The last of the key Raise methods; like the rest it returns nothing and ignores what
        /// handlers do with e.
        /// </summary>
        internal void RaiseOnKeyUpEvent(object sender, _DGxImageEvents_KeyUpEvent e) {
            if ((this.KeyUpEvent != null)) {
                this.KeyUpEvent(sender, e);
            }
        }
    }
}

#pragma warning restore 1591
