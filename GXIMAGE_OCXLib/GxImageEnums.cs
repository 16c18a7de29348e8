namespace GXIMAGE_OCXLib
{

	// Generated from idl enum: enumFileFormat
	public enum enumFileFormat
	{

		// Generated from idl enumerator: GX_BMP
		GX_BMP = 1,

		// Generated from idl enumerator: GX_JPEG
		GX_JPEG = 2,

		// Generated from idl enumerator: GX_JPEG2K_JPC
		GX_JPEG2K_JPC = 3,

		// Generated from idl enumerator: GX_JPEG2K_JP2
		GX_JPEG2K_JP2 = 4,

		// Generated from idl enumerator: GX_JPEG2K
		GX_JPEG2K = 4,

		// Generated from idl enumerator: GX_RAW
		GX_RAW = 5,

		// Generated from idl enumerator: GX_PNG
		GX_PNG = 6,

		// Generated from idl enumerator: GX_WSQ
		GX_WSQ = 7,
	}

	// Generated from idl enum: enumMirrorFlag
	public enum enumMirrorFlag
	{

		// Generated from idl enumerator: GX_MIRROR_NOMIRROR
		GX_MIRROR_NOMIRROR = 0,

		// Generated from idl enumerator: GX_MIRROR_HORIZONTAL
		GX_MIRROR_HORIZONTAL = 1,

		// Generated from idl enumerator: GX_MIRROR_VERTICAL
		GX_MIRROR_VERTICAL = 2,

		// Generated from idl enumerator: GX_MIRROR_BOTH
		GX_MIRROR_BOTH = 3,
	}

	// Generated from idl enum: enumStretchMode
	public enum enumStretchMode
	{

		// Generated from idl enumerator: smNearestN
		smNearestN = 1,

		// Generated from idl enumerator: smBilinear
		smBilinear = 2,
	}

	// Generated from idl enum: enumFormat
	public enum enumFormat
	{

		// Generated from idl enumerator: GX_UNDEF
		GX_UNDEF = 0,

		// Generated from idl enumerator: GX_GRAY
		GX_GRAY = 1,

		// Generated from idl enumerator: GX_RGB555
		GX_RGB555 = 2,

		// Generated from idl enumerator: GX_BGR555
		GX_BGR555 = 3,

		// Generated from idl enumerator: GX_RGB565
		GX_RGB565 = 4,

		// Generated from idl enumerator: GX_BGR565
		GX_BGR565 = 5,

		// Generated from idl enumerator: GX_RGB
		GX_RGB = 6,

		// Generated from idl enumerator: GX_BGR
		GX_BGR = 7,

		// Generated from idl enumerator: GX_RGBA
		GX_RGBA = 8,

		// Generated from idl enumerator: GX_BGRA
		GX_BGRA = 9,

		// Generated from idl enumerator: GX_YUV422
		GX_YUV422 = 10,

		// Generated from idl enumerator: GX_GRAY12
		GX_GRAY12 = 11,

		// Generated from idl enumerator: GX_RGB12
		GX_RGB12 = 12,

		// Generated from idl enumerator: GX_BGR12
		GX_BGR12 = 13,
	}

	// Generated from idl enum: enumDrawMode
	public enum enumDrawMode
	{

		// Generated from idl enumerator: dmTemporary
		dmTemporary = 0,

		// Generated from idl enumerator: dmPermanent
		dmPermanent = 1,

		// Generated from idl enumerator: dmPermanentToChanging
		dmPermanentToChanging = 2,
	}

	// Generated from idl enum: enumViewMode
	public enum enumViewMode
	{

		// Generated from idl enumerator: vmNormal
		vmNormal = 1,

		// Generated from idl enumerator: vmPart
		vmPart = 2,

		// Generated from idl enumerator: vmZoom
		vmZoom = 3,
	}

	// Generated from idl enum: enumDrawStyle
	public enum enumDrawStyle
	{

		// Generated from idl enumerator: dsCopyPen
		dsCopyPen = 0,

		// Generated from idl enumerator: dsXorPen
		dsXorPen = 1,
	}

	// Generated from idl enum: enumLineStyle
	public enum enumLineStyle
	{

		// Generated from idl enumerator: lsSolid
		lsSolid = 0,

		// Generated from idl enumerator: lsDash
		lsDash = 1,

		// Generated from idl enumerator: lsDot
		lsDot = 2,
	}
}
