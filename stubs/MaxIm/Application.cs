// Stand-in for MaxIm DL's automation interface, which can't be had here: the application object.
// Its calibration set and colour coefficients are shared by the camera and the documents, as in
// one running MaxIm DL.
using System.Collections.Generic;

namespace MaxIm
{
    public interface Application
    {
        void CalClear();
        void CalAddDark(string path);
        void CalSet();
        void SetRGBCoeffs(float red, float green, float blue);
    }

    public class ApplicationClass : Application
    {
        private static readonly List<string> _darksAdded = new List<string>();

        // The darks that CCDCameraClass.Calibrate subtracts, as the last CalSet left them.
        internal static string[] CalibrationDarks = new string[0];
        internal static float[] RGBCoeffs = { 1, 1, 1 };

        public void CalClear()
        {
            _darksAdded.Clear();
            CalibrationDarks = new string[0];
        }

        public void CalAddDark(string path)
        {
            _darksAdded.Add(path);
        }

        public void CalSet()
        {
            CalibrationDarks = _darksAdded.ToArray();
        }

        public void SetRGBCoeffs(float red, float green, float blue)
        {
            RGBCoeffs = new[] { red, green, blue };
        }
    }
}
