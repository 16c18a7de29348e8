using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GXIMAGE_OCXLib
{

	// Generated from IDL definition of interface: "_DGxImageEvents"
	[ComImport()]
	[Guid("F86E96DB-EE36-42B3-9323-013FB5AC29D3")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DGxImageEvents
	{


		// Generated from idl event: MouseMove.
		// Dispatch ID: 0x00000001.
		// Return type: System.Void
		[DispId(1)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void MouseMove(short Button, short Shift, int x, int y);

		// Generated from idl event: MouseDown.
		// Dispatch ID: 0x00000002.
		// Return type: System.Void
		[DispId(2)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void MouseDown(short Button, short Shift, int x, int y);

		// Generated from idl event: MouseUp.
		// Dispatch ID: 0x00000003.
		// Return type: System.Void
		[DispId(3)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void MouseUp(short Button, short Shift, int x, int y);

		// Generated from idl event: ImageUpdate.
		// Dispatch ID: 0x00000004.
		// Return type: System.Void
		[DispId(4)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ImageUpdate(int errcode);

		// Generated from idl event: Click.
		// Dispatch ID: 0xfffffda8.
		// Return type: System.Void
		[DispId(-600)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Click();

		// Generated from idl event: DblClick.
		// Dispatch ID: 0xfffffda7.
		// Return type: System.Void
		[DispId(-601)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void DblClick();

		// Generated from idl event: KeyDown.
		// Dispatch ID: 0xfffffda6.
		// Return type: System.Void
		[DispId(-602)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyDown(ref short KeyCode, short Shift);

		// Generated from idl event: KeyPress.
		// Dispatch ID: 0xfffffda5.
		// Return type: System.Void
		[DispId(-603)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyPress(ref short KeyAscii);

		// Generated from idl event: KeyUp.
		// Dispatch ID: 0xfffffda4.
		// Return type: System.Void
		[DispId(-604)]
		[MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyUp(ref short KeyCode, short Shift);
	}


	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_MouseMoveEventHandler(short Button, short Shift, int x, int y);

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_MouseDownEventHandler(short Button, short Shift, int x, int y);

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_MouseUpEventHandler(short Button, short Shift, int x, int y);

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_ImageUpdateEventHandler(int errcode);

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_ClickEventHandler();

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_DblClickEventHandler();

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_KeyDownEventHandler(ref short KeyCode, short Shift);

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_KeyPressEventHandler(ref short KeyAscii);

	// Generated from idl event source: _DGxImageEvents
	[ComVisible(false)]
	public delegate void _DGxImageEvents_KeyUpEventHandler(ref short KeyCode, short Shift);
}
