using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;


namespace SimpleLPR2.COM
{
	/// <summary>
	/// SimpleLPR version number.
	/// </summary>
	[Guid("3C8AFB5E-365F-4D0B-ADAF-BD973B7FE221")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	class VersionNumber : IVersionNumber
	{
		/// <summary>
		/// Holds the engine's version value; A through D simply mirror its fields.
		/// </summary>
		private SimpleLPR2.VersionNumber _vn;

		public int A { get { return _vn.A; } }
		public int B { get { return _vn.B; } }
		public int C { get { return _vn.C; } }
		public int D { get { return _vn.D; } }

		internal VersionNumber (SimpleLPR2.VersionNumber vn) { _vn = vn; }
	}
	
	
	/// <summary>
	/// A single segmented glyph (character).
	/// </summary>
	[Guid("60B65CB4-F000-4DD8-B052-8EE88707B50B")]
	[ComVisible(true)]
	[ClassInterface (ClassInterfaceType.None)]
	sealed class Element : IElement
	{
		private SimpleLPR2.Element _elem;
		
		/// <summary>
		/// The actual decoded character.
		/// </summary>
		public char glyph { get { return _elem.glyph; } }
        
		/// <summary>
		/// How confident SimpleLPR is with this decoded character.
		/// </summary>
		public float confidence { get { return _elem.confidence; } }
		
		/// <summary>
		/// Bounding box within the source image of this character.
		/// </summary>
		public System.Drawing.Rectangle bbox { get { return _elem.bbox; } }
		
		internal Element (SimpleLPR2.Element elem) { _elem = elem; }
	}


	/// <summary>
	/// List of individual decoded glyph elements that make up a full license plate.
	/// </summary>
	[Guid("EFF40DB6-0B16-4F0A-9298-F26AD8C32944")]
	[ComVisible(true)]
	[ClassInterface (ClassInterfaceType.None)]
	sealed class Elements : IElements
	{
		private List<SimpleLPR2.Element> _elements;

		/// <summary>
		/// How many characters in this plate. 
		/// </summary>
		public int numElements { get { return _elements.Count; } }
		
		/// <summary>
		/// Get a specific element.
		/// </summary>
		/// <returns>An element instance that includes the <tt>glyph</tt>,
		/// its <tt>confidence</tt>, and its bounding-box in the original image.</returns>
		/// <param name="id">The zero-based character index.</param>
		public IElement get_element (int id) { return new Element (_elements[id]); }
		
		/// <summary>
		/// Keeps a reference to the candidate's list rather than a copy; numElements and
		/// get_element see whatever that list holds.
		/// </summary>
		internal Elements (List<SimpleLPR2.Element> elements) { _elements = elements; }
	}
	
	/// <summary>
	/// The decoded text of the license plate.
	/// </summary>
	[Guid("C537B2A9-0BEC-4808-80F3-1D25EBCBB1B8")]
	[ComVisible(true)]
	[ClassInterface (ClassInterfaceType.None)]
	sealed class Candidate : ICandidate
	{
		private SimpleLPR2.Candidate _cand;
		
		/// <summary>
		/// Decoded license plate string.
		/// </summary>
		public string text { get { return _cand.text; } }
		
		/// <summary>
		/// Which country this license plate is from.
		/// </summary>
		public string country { get { return _cand.country; } }
		
		/// <summary>
		/// How confident we are with this plate.
		/// </summary>
		public float confidence { get { return _cand.confidence; } }
		
        /// <summary>
        /// True if the image background of the license plate was brighter than
        /// the text, false if it's opposite.
        /// </summary>
		public bool brightBackground { get { return _cand.brightBackground; } }
		
		/// <summary>
		/// List of individual glyphs in decoded order.
		/// </summary>
		/// <see cref="Elements" />
		public IElements elements { get { return new Elements (_cand.elements); } }
		
		internal Candidate (SimpleLPR2.Candidate cand) { _cand = cand; }
	}
	
	
	/// <summary>
	/// List of individual candidate (possible license plate
	/// interpretation) instances.
	/// </summary>
	[Guid("EFA48837-5051-46BF-8AF2-099CEA814825")]
	[ComVisible(true)]
	[ClassInterface (ClassInterfaceType.None)]
	sealed class Candidates : ICandidates
	{
		/// <summary>
		/// Holds the engine's list by reference; an empty list gives numCandidates 0 and any
		/// get_candidate call then fails.
		/// </summary>
		private List<SimpleLPR2.Candidate> _candidates;

		/// <summary>
		/// Just how many candidates are there?
		/// </summary>
		public int numCandidates { get { return _candidates.Count; } }
		
		/// <summary>
		/// Get a specific candidate. 
		/// </summary>
		/// <param name="id">Zero-based ID of the candidate. </param>
		/// <returns>A candidate instance containing the decoded string.
		/// </returns>
		public ICandidate get_candidate (int id) { return new Candidate (_candidates[id]); }
		
		/// <summary>
		/// Internal constructor for setting up the lists. 
		/// </summary>
		/// <see cref="Candidate" />
		internal Candidates (List<SimpleLPR2.Candidate> candidates) { _candidates = candidates; }
	}

	
	
	/// <summary>
	/// Entry point for handling decoding license plates.
	/// </summary>
	/// <see cref="SimpleLPR" />
	[Guid("418F3BF6-EF32-4113-AEDA-58C56D56D16F")]
	[ComVisible(true)]
	[ClassInterface (ClassInterfaceType.None)]
	sealed class Processor : IProcessor, IDisposable
	{
		private SimpleLPR2.IProcessor _proc;
		
		void cleanup ()
		{
			_proc.Dispose ();
		}
		
		/// <summary>
		/// Disposes the engine processor at once and suppresses the finalizer, so cleanup runs only
		/// once on this path; calling Dispose twice still reaches _proc.Dispose twice.
		/// </summary>
		public void Dispose ()
		{
			cleanup ();
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Perform the core segmenting and decoding.
		/// </summary>
		/// <param name="pImgData">Address of the first 8-bit byte of the image data.</param>
		/// <param name="widthStep">How many bytes per image row there actually are, considering stride.</param>
		/// <param name="width">Number of pixels wide for the image.</param>
		/// <param name="height">Number of pixels tall for the image.</param>
		/// <param name="maxCharHeight">Maximum character height.</param>
		/// <returns>A candidates list with all the decoded plates.
		/// </returns>
		public ICandidates analyze (IntPtr pImgData, Int32 widthStep, Int32 width, Int32 height, Int32 maxCharHeight)
		{
			// Every Int32 is reinterpreted as UInt32 without a check, so a negative width, height,
			// stride or maxCharHeight reaches the engine as a very large value (-1 becomes
			// 4294967295).
			List<SimpleLPR2.Candidate> cands = _proc.analyze (pImgData, (UInt32)widthStep, (UInt32)width, (UInt32)height, (UInt32)maxCharHeight);
            // The engine's list is wrapped without copying, so the Candidates object reads the
            // same list the engine returned.
			return new Candidates (cands);
		}

		/// <summary>
		/// Perform the core segmenting and decoding of a .NET Bitmap.
		/// </summary>
		/// <param name="img">The actual source image.</param>
		/// <param name="maxCharHeight">Maximum character height.</param>
		/// <returns>A candidates list with all the decoded plates.
		/// </returns>
		public ICandidates analyze (Bitmap img, Int32 maxCharHeight)
		{
			// The bitmap is handed straight to the engine; its pixel format and locking are the
			// engine's concern, not this wrapper's.
			List<SimpleLPR2.Candidate> cands = _proc.analyze (img, (UInt32)maxCharHeight);
			return new Candidates (cands);
		}
		
        /// <summary>
        /// Same as analyze, but takes three additional weight parameters.
        /// </summary>
        /// <param name="pImgData">Address of the first 8-bit byte of the image data.</param>
        /// <param name="widthStep">How many bytes per image row there actually are, considering stride.</param>
        /// <param name="width">Number of pixels wide for the image.</param>
        /// <param name="height">Number of pixels tall for the image.</param>
        /// <param name="maxCharHeight">Maximum character height.</param>
        public ICandidates analyze_C3 (IntPtr pImgData, Int32 widthStep, Int32 width, Int32 height, Int32 maxCharHeight, float fWeight0, float fWeight1, float fWeight2)
		{
			// Same unchecked Int32 to UInt32 casts as analyze; the three weights pass through
			// unchanged and in the same order.
			List<SimpleLPR2.Candidate> cands = _proc.analyze_C3 (pImgData, (UInt32)widthStep, (UInt32)width, (UInt32)height, (UInt32)maxCharHeight, fWeight0, fWeight1, fWeight2);
			return new Candidates (cands);
		}

        /// <summary>
        /// Same as analyze, but takes three additional weight parameters.
        /// </summary>
        /// <param name="pImgData">Address of the first 8-bit byte of the image data.</param>
        /// <param name="widthStep">How many bytes per image row there actually are, considering stride.</param>
        /// <param name="width">Number of pixels wide for the image.</param>
        /// <param name="height">Number of pixels tall for the image.</param>
        /// <param name="maxCharHeight">Maximum character height.</param>
        public ICandidates analyze_C4 (IntPtr pImgData, Int32 widthStep, Int32 width, Int32 height, Int32 maxCharHeight, float fWeight0, float fWeight1, float fWeight2)
		{
			// Same unchecked casts as analyze_C3; only the engine call differs, so the two methods
			// must keep matching parameter lists.
			List<SimpleLPR2.Candidate> cands = _proc.analyze_C4 (pImgData, (UInt32)widthStep, (UInt32)width, (UInt32)height, (UInt32)maxCharHeight, fWeight0, fWeight1, fWeight2);
			return new Candidates (cands);
		}

		/// <summary>
		/// Performs recognition on an image file.
		/// </summary>
		/// <param name="imgPath">Path for an input file, e.g. .jpg</param>
		/// <param name="maxCharHeight">Maximum character height.</param>
		/// <returns>A list of candidate objects.</returns>
		public ICandidates analyze (System.String imgPath, Int32 maxCharHeight)
		{
			// The path is passed as given; a file that is missing or cannot be read is reported by
			// the engine, not checked here.
			List<SimpleLPR2.Candidate> cands = _proc.analyze (imgPath, (UInt32)maxCharHeight);
			return new Candidates (cands);
		}
		
		internal Processor (SimpleLPR2.IProcessor proc) { _proc = proc; }
		
		/// <summary>
		/// The finalizer disposes the engine processor when a COM client releases this wrapper
		/// without calling Dispose; it runs on the finalizer thread, so _proc must still be usable
		/// then.
		/// </summary>
		~Processor () 
		{
			cleanup ();
		}
	}
	
	
	/// <summary>
	/// First stage in using the API. Set the product key once.  
	/// </summary>
	[Guid("C18B0997-75ED-4238-ADDF-9851E964B973")]
	[ComVisible(true)]
	[ClassInterface (ClassInterfaceType.None)]
	public sealed class SimpleLPR : ISimpleLPR, IDisposable
	{
		/// <summary>
		/// Created once in the constructor and never replaced, so every member after construction
		/// relies on Setup having succeeded.
		/// </summary>
		SimpleLPR2.ISimpleLPR _lpr;
		
		void cleanup ()
		{
			if (_lpr != null)
				_lpr.Dispose ();
		}
		

		/// <summary>
		/// Releases the underlying engine.
		/// </summary>
		public void Dispose ()
		{
			// Disposes the engine and suppresses the finalizer; a second Dispose call would still
			// dispose _lpr again.
			cleanup ();
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Construct SimpleLPR by setting up the underlying engine.
		/// </summary>
		public SimpleLPR () { _lpr = SimpleLPR2.SimpleLPR.Setup (); }
		
		/// <summary>
		/// Releases the underlying engine if Dispose was not called.
		/// </summary>
		~SimpleLPR ()
		{
			cleanup ();
		}
		
		/// <summary>
		/// Get the number of supported countries.
		/// </summary>
		/// <see cref="get_countryCode" />
		/// <see cref="get_countryWeight" />
		/// <see cref="set_countryWeight" />
		public int numSupportedCountries
		{
			get
			{
				// The engine count is unsigned; the cast assumes it fits in int for COM clients.
				return (int)_lpr.numSupportedCountries;
			}
		}
		
		/// <summary>
		/// Get the country code based on index into a list of supported
		/// countries.
		/// </summary>
		/// <see cref="numSupportedCountries" />
		/// <see cref="get_countryWeight" />
		/// <see cref="set_countryWeight" />
		/// <returns>The country code string.</returns>
		public System.String get_countryCode (Int32 id) { return _lpr.get_countryCode ((uint)id); }
		
		/// <summary>
		/// The weight of a supported country.
		/// </summary>
		/// <see cref="set_countryWeight" />
		/// <see cref="numSupportedCountries" />
		/// <see cref="get_countryCode" />
		public float get_countryWeight (Int32 id) { return _lpr.get_countryWeight ((UInt32)id); }
		
		/// <summary>
		/// Sets the weight of a supported country.
		/// </summary>
		/// <see cref="get_countryWeight" />
		/// <see cref="numSupportedCountries" />
		/// <see cref="get_countryCode" />
		public void set_countryWeight (Int32 id, float val) { _lpr.set_countryWeight ((UInt32)id, val); }
		
		/// <summary>
		/// A string variant for the id index of ::get_countryWeight()
		/// </summary>
		/// <param name="id">The country code to look up.</param>
		/// <see cref="set_countryWeight" />
		/// <see cref="numSupportedCountries" />
		/// <see cref="get_countryCode" />
		public float get_countryWeight (System.String id) { return _lpr.get_countryWeight (id); }

		/// <summary>
		/// A string variant for the id index of ::set_countryWeight()
		/// </summary>
		/// <param name="id">The country code to look up.</param>
		/// <see cref="get_countryWeight" />
		/// <see cref="numSupportedCountries" />
		/// <see cref="get_countryCode" />
		public void set_countryWeight (System.String id, float val) { _lpr.set_countryWeight (id, val); }

		/// <summary>
		/// Applies the set of country weights.
		/// </summary>
		public void realizeCountryWeights ()
		{
            // Call this after the set_countryWeight calls so that processors see the new weights.
            _lpr.realizeCountryWeights();
        }

		/// <summary>
		/// Create the primary object for performing recognition. You'll have to call it
		/// via analyze ().
		/// </summary>
		/// <see cref="Processor" />
		public IProcessor createProcessor ()
		{
			// Each processor wraps its own engine processor and must be disposed separately from
			// this object.
			SimpleLPR2.IProcessor proc = _lpr.createProcessor ();
			return new Processor (proc);
		}
		
		/// <summary>
		/// Sets the product key from a file.
		/// </summary>
		/// <param name="productKeyPath">File path to the product key file.</param>
		public void set_productKey (System.String productKeyPath) { _lpr.set_productKey (productKeyPath); }
		
		/// <summary>
		/// Sets the product key from a buffer.
		/// </summary>
		/// <param name="productKey">Buffer with file contents.</param>
		public void set_productKey (Byte[] productKey) { _lpr.set_productKey (productKey); }

		/// <summary>
		/// Version number of SimpleLPR.
		/// </summary>
		/// <see cref="VersionNumber" />
		public IVersionNumber versionNumber
		{
			// The engine's version is wrapped in a new object each time it is read.
			get { SimpleLPR2.VersionNumber vn = _lpr.versionNumber; return new VersionNumber (vn); }
		}
	}
}
