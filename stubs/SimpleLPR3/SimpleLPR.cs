// Stand-in for the SimpleLPR3 plate-recognition engine (not available here).
// The product key can't be checked here: the productKey setter refuses every key, so the licence stays in force.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SimpleLPR3
{
    public struct EngineSetupParms
    {
        public int cudaDeviceId;
        public bool enableImageProcessingWithGPU;
        public bool enableClassificationWithGPU;
        public uint maxConcurrentImageProcessingOps;
    }

    public struct CountryMatch
    {
        public string text;
        public float confidence;
    }

    public class Candidate
    {
        public List<CountryMatch> matches = new List<CountryMatch>();
    }

    public interface IProcessor
    {
        List<Candidate> analyze(Bitmap bmp);
        List<Candidate> analyze_C3(IntPtr pImg, uint widthStep, uint width, uint height, float wR, float wG, float wB);
    }

    public interface ISimpleLPR
    {
        byte[] productKey { set; }
        uint numSupportedCountries { get; }
        string get_countryCode(uint id);
        void set_countryWeight(string id, float weight);
        void realizeCountryWeights();
        IProcessor createProcessor();
    }

    public static class SimpleLPR
    {
        public static ISimpleLPR Setup(EngineSetupParms parms)
        {
            return new Engine();
        }

        class Engine : ISimpleLPR
        {
            public byte[] productKey
            {
                set { throw new Exception("Invalid product key"); }
            }

            public uint numSupportedCountries
            {
                // Always 0 here, so a loop over country ids does nothing; the real engine reports
                // the countries it supports.
                get { return 0; }
            }

            public string get_countryCode(uint id)
            {
                throw new ArgumentOutOfRangeException("id");
            }

            public void set_countryWeight(string id, float weight)
            {
            }

            public void realizeCountryWeights()
            {
            }

            public IProcessor createProcessor()
            {
                return new Processor();
            }
        }

        class Processor : IProcessor
        {
            public List<Candidate> analyze(Bitmap bmp)
            {
                // Always an empty list here, whatever the picture; the real processor returns the
                // candidates it finds.
                return new List<Candidate>();
            }

            public List<Candidate> analyze_C3(IntPtr pImg, uint widthStep, uint width, uint height, float wR, float wG, float wB)
            {
                return new List<Candidate>();
            }
        }
    }
}
