namespace GXIMAGE_OCXLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The coclass interface of the control: a "new GxImage()" creates a GxImageClass.
    /// </summary>
    [ComImport, Guid("9C422F94-A41C-4D64-83A1-0281ED45A28F"), CoClass(typeof(GxImageClass))]
    public interface GxImage : _DGxImage, _DGxImageEvents_Event
    {
    }

    /// <summary>
    /// The event interface of the control's _DGxImageEvents source; the event provider connects
    /// its handlers to the control.
    /// </summary>
    [ComEventInterface(typeof(_DGxImageEvents), typeof(_DGxImageEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DGxImageEvents_Event
    {
    }
}
