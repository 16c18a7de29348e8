/*
 * Declares the managed view of a COM image control: a dispatch interface listing its methods by
 * DispId, and a creatable class through which .NET code calls them. Every method is extern, so no
 * logic runs here. Each call is carried by the runtime to the COM object, and for a dispatch
 * interface that means an IDispatch invocation keyed by the member's DispId. Data crosses the
 * boundary as plain ints, BSTR strings, VARIANT objects and enum values, and most calls return an
 * int directly. The class implements the interface, so both must keep identical DispIds and
 * signatures for each member.
 */
namespace GXIMAGE_OCXLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// InterfaceIsIDispatch makes the runtime bind every call late, by the DispId on each method
    /// rather than by its position in this declaration. Members may therefore be reordered freely,
    /// but changing a DispId sends the call to a different member of the control or to none. The
    /// Guid is used as written and must match the control's registered interface.
    /// </summary>
    [ComImport, Guid("9C422F94-A41C-4D64-83A1-0281ED45A28F"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DGxImage
    {
        /// <summary>
        /// Both ints pass by value into the dispatch call, and the control's int result comes back
        /// unchanged. DispId 0x12 is 18, the lowest id declared in this interface; the highest is
        /// 0x5e, which is 94.
        /// </summary>
        [DispId(0x12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Connect([In] int imgsource, [In] int sourcehandle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        int GetImageSource();
        /// <summary>
        /// DispId(20) is written in decimal but equals 0x14, so it sits between 0x13 and 0x15 and
        /// the mixed notation does not break the sequence.
        /// </summary>
        [DispId(20), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetSourceHandle();
        /// <summary>
        /// Void return: unlike most members here, this call hands back no value, so the caller gets
        /// no result from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        void UpdateImage();
        /// <summary>
        /// The runtime allocates the filename as a BSTR for the duration of the call and frees it
        /// afterwards; the path is passed on as given, with no checking in managed code.
        /// </summary>
        [DispId(0x16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int LoadImage([In, MarshalAs(UnmanagedType.BStr)] string filename);
        /// <summary>
        /// The enumFileFormat argument crosses as its integer value, so that enum's numeric values
        /// must match what the control expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        int SaveImage([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] GXIMAGE_OCXLib.enumFileFormat type);
        /// <summary>
        /// Format, XSize, YSize and SLine are passed exactly as given. Managed code applies no
        /// range check, so any validation is left to the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        int ConvertImage([In] GXIMAGE_OCXLib.enumFormat Format, [In] int XSize, [In] int YSize, [In] int SLine);
        /// <summary>
        /// Both parameters are [In, Out] by reference: the caller's current values go to the
        /// control and are overwritten with what it writes back. For errmsg, the runtime sends the
        /// string as a BSTR and, on return, builds a new managed string that replaces the caller's
        /// reference.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetError([In, Out] ref int errcode, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string errmsg);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        int SetZoomPos([In] int x, [In] int y);
        /// <summary>
        /// The edges go in left, top, right, bottom order. All four are int, so swapping them at a
        /// call site compiles and silently describes a different rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1b)]
        int SetWindowRect([In] int left, [In] int top, [In] int right, [In] int bottom);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1c)]
        int HMirrorImage();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1d)]
        int VMirrorImage();
        /// <summary>
        /// degree passes as a raw int; nothing in managed code restricts it to particular angles.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(30)]
        int RotateImage([In] int degree);
        /// <summary>
        /// UnmanagedType.Struct on an object marshals image as a VARIANT, so the runtime wraps
        /// whatever managed object is passed. For example, a byte[] becomes a VARIANT holding a
        /// SAFEARRAY of bytes. Which contents are accepted is decided by the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1f)]
        int CreateImage([In, MarshalAs(UnmanagedType.Struct)] object image, [In] GXIMAGE_OCXLib.enumFormat Format, [In] int XSize, [In] int YSize, [In] int SLine);
        /// <summary>
        /// The input point goes by value and the converted point comes back through xi and yi.
        /// Callers therefore read the coordinates from the ref variables; the returned int is a
        /// separate value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20)]
        int ScreenPosToImagePos([In] int xsc, [In] int ysc, [In, Out] ref int xi, [In, Out] ref int yi);
        [DispId(0x22), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int CopyImage();
        [DispId(0x23), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int PasteImage();
        [DispId(0x2a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ClearImage();
        /// <summary>
        /// This has the same parameter shape as SaveImage at 0x17, so only the DispId tells the two
        /// apart; exchanging the ids would swap which operation the control performs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2c)]
        int SaveView([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] GXIMAGE_OCXLib.enumFileFormat type);
        [DispId(0x31), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int CopyView();
        /// <summary>
        /// The name travels as a BSTR and value as an int. Names are plain strings checked only by
        /// the control, so a misspelt name still compiles.
        /// </summary>
        [DispId(0x34), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int SetIntProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [In] int value);
        /// <summary>
        /// value is [In, Out]: its current content is sent, and whatever the control writes
        /// replaces it on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x35)]
        int GetIntProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [In, Out] ref int value);
        /// <summary>
        /// Like CreateImage's image argument, buffer is marshaled as a VARIANT; pixelformat uses
        /// the same enumFormat type as CreateImage and ConvertImage.
        /// </summary>
        [DispId(0x36), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int LoadFromMem([In, MarshalAs(UnmanagedType.Struct)] object buffer, [In] GXIMAGE_OCXLib.enumFormat pixelformat);
        /// <summary>
        /// This converts in the reverse direction of ScreenPosToImagePos at 0x20 and has the same
        /// shape: two ints in, two ref ints out.
        /// </summary>
        [DispId(0x3a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ImagePosToScreenPos([In] int xi, [In] int yi, [In, Out] ref int xsc, [In, Out] ref int ysc);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x41)]
        int ClearDrawing();
        /// <summary>
        /// DrawLine takes both endpoints in one call, while MoveTo at 0x43 and LineTo at 0x44 take
        /// one point each. Any position carried between those calls is kept by the control, since
        /// neither type here holds state.
        /// </summary>
        [DispId(0x42), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int DrawLine([In] int x1, [In] int y1, [In] int x2, [In] int y2);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x43)]
        int MoveTo([In] int x, [In] int y);
        [DispId(0x44), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int LineTo([In] int x, [In] int y);
        /// <summary>
        /// Screen, view and image coordinates are converted pairwise. Each of the six ordered pairs
        /// has a ref-int form (0x20, 0x3a and 0x45 to 0x48) and a VARIANT-returning form (0x59 to
        /// 0x5e).
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x45)]
        int ScreenPosToViewPos([In] int xsc, [In] int ysc, [In, Out] ref int xv, [In, Out] ref int yv);
        /// <summary>
        /// DispId(70) equals 0x46, which keeps it between 0x45 and 0x47.
        /// </summary>
        [DispId(70), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ViewPosToScreenPos([In] int xv, [In] int yv, [In, Out] ref int xsc, [In, Out] ref int ysc);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x47)]
        int ViewPosToImagePos([In] int xv, [In] int yv, [In, Out] ref int xi, [In, Out] ref int yi);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x48)]
        int ImagePosToViewPos([In] int xi, [In] int yi, [In, Out] ref int xv, [In, Out] ref int yv);
        /// <summary>
        /// LockImage and UnlockImage at 0x4a both return void, so neither reports an outcome.
        /// Nothing in this code counts or pairs the two calls.
        /// </summary>
        [DispId(0x49), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockImage();
        [DispId(0x4a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockImage();
        /// <summary>
        /// The runtime converts the returned BSTR into a managed string and frees the BSTR, so the
        /// caller receives an ordinary string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x56)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetErrorString();
        /// <summary>
        /// This returns the code alone, whereas GetError at 0x19 fills a code and a message
        /// together through ref parameters.
        /// </summary>
        [DispId(0x57), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetErrorCode();
        /// <summary>
        /// This reads a value by name like GetIntProperty, but it returns the value as a string
        /// directly instead of through a ref int, so there is no separate int result to check.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x58)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProperty([In, MarshalAs(UnmanagedType.BStr)] string name);
        /// <summary>
        /// The returned VARIANT is converted to a managed object whose runtime type depends on what
        /// the control puts in it. Callers must test or cast it rather than assume a shape.
        /// </summary>
        [DispId(0x59), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ScreenPosToImagePosV([In] int xsc, [In] int ysc);
        /// <summary>
        /// DispId(90) equals 0x5a, which keeps the VARIANT-returning forms contiguous from 0x59 to
        /// 0x5e.
        /// </summary>
        [DispId(90), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ImagePosToScreenPosV([In] int xi, [In] int yi);
        [DispId(0x5b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ScreenPosToViewPosV([In] int xsc, [In] int ysc);
        [DispId(0x5c), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ViewPosToScreenPosV([In] int xv, [In] int yv);
        [DispId(0x5d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ViewPosToImagePosV([In] int xv, [In] int yv);
        /// <summary>
        /// This is the last member of the interface, and its DispId 0x5e is the highest declared
        /// here.
        /// </summary>
        [DispId(0x5e), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ImagePosToViewPosV([In] int xi, [In] int yi);
    }

    /// <summary>
    /// With ComImport and this Guid, new GxImageClass() asks COM to create the registered object
    /// for that class identifier; if no such class is registered, construction throws.
    /// ClassInterfaceType.None generates no class interface, so callers reach the object through
    /// the interfaces it lists. ComSourceInterfaces names the event source as a null-terminated
    /// list ending in an extra \0. FCanCreate and FControl mark the type as creatable and as a
    /// control.
    /// </summary>
    [ComSourceInterfaces("GXIMAGE_OCXLib._DGxImageEvents\0\0"), Guid("D44C93E2-461F-4D53-AD54-96F503AC7CF3"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ClassInterface(ClassInterfaceType.None)]
    public class GxImageClass : _DGxImage, GxImage, _DGxImageEvents_Event
    {
        /// <summary>
        /// Members here appear in a different order than in _DGxImage. This does no harm, because
        /// each one carries the same DispId as its interface counterpart; here that is 0x5e,
        /// matching the interface. Each virtual extern member has no body, and the runtime forwards
        /// the call to the COM object.
        /// </summary>
        [DispId(0x5e), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ImagePosToViewPosV([In] int xi, [In] int yi);
        [DispId(0x59), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ScreenPosToImagePosV([In] int xsc, [In] int ysc);
        /// <summary>
        /// DispId(90) here matches the interface's decimal 90, which is 0x5a. A mismatch would
        /// route the call to a different member.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(90)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ImagePosToScreenPosV([In] int xi, [In] int yi);
        [DispId(0x5b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ScreenPosToViewPosV([In] int xsc, [In] int ysc);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x5c)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ViewPosToScreenPosV([In] int xv, [In] int yv);
        [DispId(0x5d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ViewPosToImagePosV([In] int xv, [In] int yv);
        /// <summary>
        /// 0x48 matches ImagePosToViewPos in the interface. The ref ints are marshaled both ways
        /// just as they are there.
        /// </summary>
        [DispId(0x48), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int ImagePosToViewPos([In] int xi, [In] int yi, [In, Out] ref int xv, [In, Out] ref int yv);
        [DispId(0x2c), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SaveView([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] GXIMAGE_OCXLib.enumFileFormat type);
        /// <summary>
        /// The name goes in as a BSTR and the result comes back as a managed string, with the same
        /// DispId 0x58 as the interface.
        /// </summary>
        [DispId(0x58), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetProperty([In, MarshalAs(UnmanagedType.BStr)] string name);
        [DispId(0x56), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetErrorString();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x34)]
        public virtual extern int SetIntProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [In] int value);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x44)]
        public virtual extern int LineTo([In] int x, [In] int y);
        /// <summary>
        /// The object is wrapped in a VARIANT for this single call. The ints follow in Format,
        /// XSize, YSize, SLine order, matching the interface member at 0x1f; reordering them here
        /// would pass the sizes to the wrong parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1f)]
        public virtual extern int CreateImage([In, MarshalAs(UnmanagedType.Struct)] object image, [In] GXIMAGE_OCXLib.enumFormat Format, [In] int XSize, [In] int YSize, [In] int SLine);
        [DispId(0x23), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PasteImage();
        [DispId(0x22), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int CopyImage();
        [DispId(0x42), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int DrawLine([In] int x1, [In] int y1, [In] int x2, [In] int y2);
        /// <summary>
        /// Decimal 70 matches the interface's DispId(70), which is 0x46.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(70)]
        public virtual extern int ViewPosToScreenPos([In] int xv, [In] int yv, [In, Out] ref int xsc, [In, Out] ref int ysc);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3a)]
        public virtual extern int ImagePosToScreenPos([In] int xi, [In] int yi, [In, Out] ref int xsc, [In, Out] ref int ysc);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        public virtual extern int GetImageSource();
        [DispId(0x1b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetWindowRect([In] int left, [In] int top, [In] int right, [In] int bottom);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        public virtual extern int SetZoomPos([In] int x, [In] int y);
        [DispId(20), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetSourceHandle();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2a)]
        public virtual extern int ClearImage();
        /// <summary>
        /// This is a void member like its interface counterpart at 0x49, so a caller has no return
        /// value to check.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x49)]
        public virtual extern void LockImage();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x45)]
        public virtual extern int ScreenPosToViewPos([In] int xsc, [In] int ysc, [In, Out] ref int xv, [In, Out] ref int yv);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x36)]
        public virtual extern int LoadFromMem([In, MarshalAs(UnmanagedType.Struct)] object buffer, [In] GXIMAGE_OCXLib.enumFormat pixelformat);
        [DispId(0x41), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int ClearDrawing();
        [DispId(0x17), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SaveImage([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] GXIMAGE_OCXLib.enumFileFormat type);
        [DispId(0x15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdateImage();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1d)]
        public virtual extern int VMirrorImage();
        /// <summary>
        /// Decimal 30 matches the interface's DispId(30), which is 0x1e, between HMirrorImage's
        /// 0x1c neighbours and CreateImage at 0x1f.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(30)]
        public virtual extern int RotateImage([In] int degree);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x43)]
        public virtual extern int MoveTo([In] int x, [In] int y);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x57)]
        public virtual extern int GetErrorCode();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20)]
        public virtual extern int ScreenPosToImagePos([In] int xsc, [In] int ysc, [In, Out] ref int xi, [In, Out] ref int yi);
        [DispId(0x35), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetIntProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [In, Out] ref int value);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1c)]
        public virtual extern int HMirrorImage();
        /// <summary>
        /// Connect keeps DispId 0x12 here as in the interface; both ints are passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12)]
        public virtual extern int Connect([In] int imgsource, [In] int sourcehandle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x31)]
        public virtual extern int CopyView();
        [DispId(0x16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int LoadImage([In, MarshalAs(UnmanagedType.BStr)] string filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x4a)]
        public virtual extern void UnlockImage();
        [DispId(0x47), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int ViewPosToImagePos([In] int xv, [In] int yv, [In, Out] ref int xi, [In, Out] ref int yi);
        /// <summary>
        /// The ref string and ref int are marshaled both ways, so the caller's errcode and errmsg
        /// are replaced by the control's values.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetError([In, Out] ref int errcode, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string errmsg);
        /// <summary>
        /// This is the last class member, with the same four arguments and DispId 0x18 as
        /// ConvertImage in the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        public virtual extern int ConvertImage([In] GXIMAGE_OCXLib.enumFormat Format, [In] int XSize, [In] int YSize, [In] int SLine);
    }
}
