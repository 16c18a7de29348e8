/*
 * Wraps a COM control, identified by a class ID, as a Windows Forms control so that managed code
 * can call it through typed members. AxHost creates the underlying control and then calls
 * AttachInterfaces, which casts it to _DCmanprOCX and stores it in ocx. Each public property and
 * method forwards to that field and throws InvalidActiveXStateException while it is still null.
 * CreateSink and DetachSink connect and later disconnect an AxCmanprOCXEventMulticaster on the
 * control's _DCmanprOCXEvents connection point, and cookie records that link. Return codes and ref
 * values come straight from the control, with no checking or translation here.
 */
namespace AxCMANPRXLib
{
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;


/// <summary>
/// The Clsid attribute carries the same class ID string that the constructor passes to AxHost, so
/// keep the two in step when changing either.
/// </summary>
[System.ComponentModel.DesignTimeVisible(true)]
[System.Windows.Forms.AxHost.ClsidAttribute("{205ced12-64e8-4cf5-ac43-596e05995642}")]
public class AxCmanprOCX : System.Windows.Forms.AxHost
{
    /// <summary>
    /// Typed reference to the running control. It is null until AttachInterfaces succeeds, and it
    /// stays null if the cast there throws, because that exception is caught. Each public property
    /// and method tests it before forwarding.
    /// </summary>
    private CMANPRXLib._DCmanprOCX ocx = null;

    /// <summary>
    /// The sink object built in CreateSink and handed to the control's connection point. It keeps a
    /// back reference to this wrapper.
    /// </summary>
    private AxCmanprOCXEventMulticaster eventMulticaster;

    /// <summary>
    /// Handle to the event connection made in CreateSink, which DetachSink disconnects through. It
    /// stays null if CreateSink failed before the cookie was built.
    /// </summary>
    private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

    /// <summary>
    /// Only hands the class ID to AxHost, which creates the control later, so ocx is not yet set
    /// when the constructor returns.
    /// </summary>
    public AxCmanprOCX() : base("205ced12-64e8-4cf5-ac43-596e05995642")
    {
    }

    /// <summary>
    /// Hidden serialization keeps the forms designer from writing this value into generated code,
    /// so set it from code once the control is attached.
    /// </summary>
    [DispId(1)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string ImgSrcParam
    {
        get
        {
            // Reading before AttachInterfaces has set ocx raises InvalidActiveXStateException
            // tagged as a property get. The setter uses the property-set kind, so the exception
            // shows which access failed.
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImgSrcParam", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.ImgSrcParam;
        }
        set
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImgSrcParam", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.ImgSrcParam = value;
        }
    }
    [DispId(2)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool AutoUpdateImage
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoUpdateImage", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.AutoUpdateImage;
        }
        set
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoUpdateImage", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.AutoUpdateImage = value;
        }
    }
    /// <summary>
    /// Read-only: with no setter, an assignment fails at compile time instead of reaching the
    /// control.
    /// </summary>
    [DispId(3)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int Version
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.Version;
        }
    }
    [DispId(4)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string ModuleName
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ModuleName", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.ModuleName;
        }
        set
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ModuleName", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.ModuleName = value;
        }
    }
    [DispId(5)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string PropertyGroup
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PropertyGroup", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.PropertyGroup;
        }
        set
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PropertyGroup", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.PropertyGroup = value;
        }
    }
    /// <summary>
    /// Read-only, like the other Tip values. Each read calls the control again, and nothing is
    /// cached in this wrapper.
    /// </summary>
    [DispId(6)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipCode
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipCode", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipCode;
        }
    }
    [DispId(7)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipConfidence
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipConfidence", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipConfidence;
        }
    }
    [DispId(8)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipColor
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipColor", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipColor;
        }
    }
    [DispId(9)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipBkcolor
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipBkcolor", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipBkcolor;
        }
    }

    /// <summary>
    /// The eight TipFrame properties X1 through Y4 are separate getters, so reading a whole frame
    /// this way costs eight COM calls. GetPlateFrame returns all eight through ref parameters in a
    /// single call.
    /// </summary>
    [DispId(10)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameX1
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameX1", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameX1;
        }
    }
    [DispId(11)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameY1
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameY1", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameY1;
        }
    }
    [DispId(12)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameX2
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameX2", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameX2;
        }
    }
    [DispId(13)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameY2
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameY2", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameY2;
        }
    }
    [DispId(14)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameX3
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameX3", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameX3;
        }
    }
    [DispId(15)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameY3
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameY3", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameY3;
        }
    }
    [DispId(16)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameX4
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameX4", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameX4;
        }
    }
    [DispId(17)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int TipFrameY4
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TipFrameY4", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.TipFrameY4;
        }
    }
    /// <summary>
    /// A readable and writable int passed straight to and from the control. Any range checking
    /// happens in the control, not here.
    /// </summary>
    [DispId(46)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int RuntimeConfig
    {
        get
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RuntimeConfig", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.RuntimeConfig;
        }
        set
        {
            if (ocx == null)
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RuntimeConfig", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.RuntimeConfig = value;
        }
    }

    /// <summary>
    /// tipindex goes to the control unchecked. It is not compared with GetNTips, so an out-of-range
    /// index is handled however the control handles it.
    /// </summary>
    public virtual int GetCharacter(int tipindex)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCharacter", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetCharacter( tipindex);
    }

    /// <summary>
    /// name is passed by reference, so the control can write a result back into the caller's
    /// variable, and the int result is returned unchanged. FindEngineD and FindNextEngineD return
    /// the string directly instead.
    /// </summary>
    public virtual int FindEngine(ref string name)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindEngine", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.FindEngine( ref name);
    }

    public virtual int FindNextEngine(ref string name)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindNextEngine", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.FindNextEngine( ref name);
    }

    /// <summary>
    /// Takes no arguments, so whatever it works on comes from state already held by the control,
    /// not from this wrapper. Its int result is returned unchanged.
    /// </summary>
    public virtual int ReadPlate()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReadPlate", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.ReadPlate();
    }

    /// <summary>
    /// Name and value both go to the control as strings, and SetIntProperty is the int form.
    /// Nothing here inspects the returned int or throws on it.
    /// </summary>
    public virtual int SetProperty(string name,string value)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.SetProperty( name, value);
    }

    /// <summary>
    /// value is ref, so the caller's current string goes in and the control may replace it.
    /// GetPropertyD returns the string itself instead of an int.
    /// </summary>
    public virtual int GetProperty(string name,ref string value)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetProperty( name, ref value);
    }

    public virtual int SetIntProperty(string name,int value)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetIntProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.SetIntProperty( name, value);
    }

    /// <summary>
    /// Same ref pattern as GetProperty: the caller's int variable is overwritten only if the
    /// control writes to it.
    /// </summary>
    public virtual int GetIntProperty(string name,ref int value)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetIntProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetIntProperty( name, ref value);
    }

    public virtual int SaveProperties(string name)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveProperties", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.SaveProperties( name);
    }

    /// <summary>
    /// GetErrorString and GetErrorCode fetch the two parts in separate calls, while GetError
    /// returns both through ref parameters in one call.
    /// </summary>
    public virtual string GetErrorString()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetErrorString", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetErrorString();
    }

    public virtual int GetErrorCode()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetErrorCode", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetErrorCode();
    }

    public virtual string GetPlateText()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlateText", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlateText();
    }

    public virtual int GetPlateConfidence()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlateConfidence", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlateConfidence();
    }

    public virtual int GetPlateType()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlateType", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlateType();
    }

    /// <summary>
    /// The result is typed object and passed through without conversion, as is GetPlateColorsD's,
    /// so the caller must check its runtime type before use.
    /// </summary>
    public virtual object GetPlateFrameD()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlateFrameD", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlateFrameD();
    }

    public virtual object GetPlateColorsD()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlateColorsD", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlateColorsD();
    }

    public virtual string FindEngineD()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindEngineD", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.FindEngineD();
    }

    public virtual string FindNextEngineD()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindNextEngineD", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.FindNextEngineD();
    }

    public virtual string GetPropertyD(string name)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPropertyD", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPropertyD( name);
    }

    /// <summary>
    /// Both arguments are plain ints handed to the control unchanged. sourcehandle is neither
    /// validated nor converted here.
    /// </summary>
    public virtual int Connect(int imgsource,int sourcehandle)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Connect", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.Connect( imgsource, sourcehandle);
    }

    /// <summary>
    /// This is the only public method here with no return value, so the call itself reports no
    /// status.
    /// </summary>
    public virtual void UpdateImage()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UpdateImage", AxHost.ActiveXInvokeKind.MethodInvoke);
        ocx.UpdateImage();
    }

    /// <summary>
    /// errcode and errmsg receive the same information that GetErrorCode and GetErrorString return
    /// separately.
    /// </summary>
    public virtual int GetError(ref int errcode,ref string errmsg)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetError", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetError( ref errcode, ref errmsg);
    }

    /// <summary>
    /// Bundles what GetPlateText, GetPlateConfidence and GetPlateType return separately. The three
    /// ref parameters receive the values, and the int result is passed back unchanged.
    /// </summary>
    public virtual int GetPlate(ref string ptext,ref int confidence,ref int type)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlate", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlate( ref ptext, ref confidence, ref type);
    }

    /// <summary>
    /// The eight ref ints are four x,y pairs, in the order x1,y1 through x4,y4, matching the
    /// TipFrame property names. For example, passing eight zero-initialised variables lets the
    /// control overwrite each one in a single round trip.
    /// </summary>
    public virtual int GetPlateFrame(ref int x1,ref int y1,ref int x2,ref int y2,ref int x3,ref int y3,ref int x4,ref int y4)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlateFrame", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlateFrame( ref x1, ref y1, ref x2, ref y2, ref x3, ref y3, ref x4, 
        ref y4);
    }

    public virtual int GetPlateColors(ref int bkcolor,ref int color)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPlateColors", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetPlateColors( ref bkcolor, ref color);
    }

    public virtual int GetNTips()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetNTips", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetNTips();
    }

    /// <summary>
    /// tipindex goes to the control unchecked, as in GetCharacter.
    /// </summary>
    public virtual int GetTip(int tipindex)
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetTip", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetTip( tipindex);
    }

    public virtual int GetNCharacters()
    {
        if (ocx == null)
            throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetNCharacters", AxHost.ActiveXInvokeKind.MethodInvoke);
        return ocx.GetNCharacters();
    }

    /// <summary>
    /// Builds the multicaster and subscribes it to the control's _DCmanprOCXEvents connection
    /// point. It reads ocx, so it depends on AttachInterfaces having already run. If the connection
    /// cannot be made, the exception is swallowed, cookie stays unset, and the control runs without
    /// this sink connected.
    /// </summary>
    protected override void CreateSink()
    {
        try
        {
            // Created before the cookie so that the sink object already exists when the control is
            // asked to connect to it.
            eventMulticaster = new AxCmanprOCXEventMulticaster(this);
            cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(CMANPRXLib._DCmanprOCXEvents));
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Disconnects the link made in CreateSink. Any exception is caught, including the
    /// NullReferenceException raised when cookie was never set, so teardown continues either way.
    /// </summary>
    protected override void DetachSink()
    {
        try
        {
            cookie.Disconnect();
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// AxHost calls this once the underlying control exists, and the cast fills ocx for every
    /// forwarding member. If the control does not support _DCmanprOCX, the cast throws and the
    /// exception is caught. ocx then stays null, and later calls raise
    /// InvalidActiveXStateException.
    /// </summary>
    protected override void AttachInterfaces()
    {
        try
        {
            ocx = (CMANPRXLib._DCmanprOCX) this.GetOcx();
        }
        catch (System.Exception)
        {
        }
    }

}
}
