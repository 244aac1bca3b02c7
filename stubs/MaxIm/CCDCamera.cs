// Stand-in for the CCD camera that MaxIm DL drives, which can't be had here. It simulates a small
// sensor behind a four-position filter wheel: an exposure is ready once its duration has passed in
// real time, and its image is a bias plus dark current plus, with the shutter open, a star on a sky
// background as the current filter lets it through.
using System;

namespace MaxIm
{
    public interface CCDCamera
    {
        bool LinkEnabled { get; set; }
        short BinX { get; set; }
        short BinY { get; set; }
        object FilterNames { get; }
        bool ImageReady { get; }
        Document Document { get; }
        void Expose(double duration, short light, int filter);
        void AbortExposure();
        void Calibrate();
    }

    public class CCDCameraClass : CCDCamera
    {
        private const int SensorWidth = 64;
        private const int SensorHeight = 48;
        private const double Bias = 100;
        private const double DarkCurrentPerSecond = 20;
        // How much of the scene each filter of FilterNames lets through.
        private static readonly double[] FilterTransmission = { 1.0, 0.6, 0.8, 0.5 };

        private int _filter = 0;
        private Document _exposure; // the image of the exposure in progress
        private DateTime _exposureEnd;
        private bool _imageReady;

        public bool LinkEnabled { get; set; }
        public short BinX { get; set; } = 1;
        public short BinY { get; set; } = 1;
        public Document Document { get; private set; }

        public object FilterNames
        {
            get { return new object[] { "Luminance", "Red", "Green", "Blue" }; }
        }

        public bool ImageReady
        {
            get
            {
                if (_exposure != null && DateTime.Now >= _exposureEnd)
                {
                    Document = _exposure;
                    _exposure = null;
                    _imageReady = true;
                }
                return _imageReady;
            }
        }

        public void Expose(double duration, short light, int filter)
        {
            if (!LinkEnabled) throw new InvalidOperationException("The camera is not connected");
            if (filter >= 0) _filter = filter; // A dark passes -1: the wheel stays where it is.

            var pixels = new float[1, SensorHeight / BinY, SensorWidth / BinX];
            Document.ForEachPixel(pixels, (plane, y, x) =>
            {
                double signal = 0;
                if (light == 1)
                {
                    double dx = x * BinX - SensorWidth / 2, dy = y * BinY - SensorHeight / 2;
                    double scene = 50 + 5000 * Math.Exp(-(dx * dx + dy * dy) / 18);
                    signal = FilterTransmission[_filter] * scene * duration;
                }
                pixels[plane, y, x] = (float)(Bias + DarkCurrentPerSecond * duration + signal);
            });
            _exposure = new Document(pixels);
            _exposureEnd = DateTime.Now.AddSeconds(duration);
            _imageReady = false;
        }

        public void AbortExposure()
        {
            _exposure = null;
        }

        /// <summary>
        /// Subtracts, in place, the mean of the darks in the calibration set, read from their files.
        /// </summary>
        public void Calibrate()
        {
            string[] darks = ApplicationClass.CalibrationDarks;
            foreach (string path in darks)
            {
                float[,,] dark = Document.Load(path).Pixels;
                Document.ForEachPixel(dark, (plane, y, x) => Document.Pixels[plane, y, x] -= dark[plane, y, x] / darks.Length);
            }
        }
    }
}
