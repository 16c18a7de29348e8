/*
 * Event sink that the wrapper subscribes to the control's events, holding a reference back to that
 * AxCmanprOCX.
 */
namespace AxCMANPRXLib
{
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
public class AxCmanprOCXEventMulticaster : CMANPRXLib._DCmanprOCXEvents
{
    private AxCmanprOCX parent;
    public AxCmanprOCXEventMulticaster(AxCmanprOCX parent)
    {
        this.parent = parent;
    }
}
}
