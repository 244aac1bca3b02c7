/*
 * Runs an unattended colour imaging sequence on a worker thread, driving a MaxIm camera and, when
 * enabled, a PlaneWave_AutoFocus focuser. Start seeds timing defaults and launches Run on a
 * background thread. Run connects and creates a per-target, timestamped folder. It then takes one
 * dark, optionally focuses, and repeats lum, red, green and blue exposures RepeatCount times. Each
 * cycle folds the new frames into running mean stacks, aligns the stacks and saves a combined
 * colour image. Callers read CurrentStatus, LastError, IsRunning and EstimatedSecondsRemaining
 * while the worker writes them, and Stop sets a flag that CheckStopRequest turns into an exception
 * after firing the registered abort handlers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoFocusClientDll;
using MaxIm;
using Microsoft.VisualBasic;
using PWLib;

namespace PointAndShoot
{
    /// <summary>
    /// Configuration is set through the public fields before Start, and Run reads them again in
    /// every cycle, so a value changed mid-run affects later cycles.
    /// </summary>
    public class ObserveThread
    {
        /// <summary>
        /// Stays null unless AutoFocusAtStart or AutoFocusEveryInterval is set; AutoFocus and
        /// StopActionAbortAutoFocus both check for null before using it.
        /// </summary>
        private PlaneWave_AutoFocus _autoFocus;

        /// <summary>
        /// Both COM objects are created here and again at the start of Run, which works with the
        /// later instances.
        /// </summary>
        private CCDCamera _camera = new CCDCameraClass();
        private MaxIm.Application _maxim = new ApplicationClass();

        /// <summary>
        /// Written by Stop and read by the worker in CheckStopRequest; Start clears it before
        /// launching the thread.
        /// </summary>
        private bool _stopRequested = false;
        private Exception _lastError;
        private string _currentStatus;
        /// <summary>
        /// Path of the dark frame saved at the start of Run, loaded as MaxIm's calibration dark
        /// before each cycle's light frames.
        /// </summary>
        private string _darkFilePath = null;

        /// <summary>
        /// Guards readout time, last exposure start and images-remaining count so
        /// EstimatedSecondsRemaining reads them as one consistent set while TakeImage updates them.
        /// </summary>
        private object _timeEstimateLocker = new object();

        /// <summary>
        /// Indices into the camera's FilterNames list, passed to Expose; -1 is also the index
        /// TakeImage receives for the closed-shutter dark.
        /// </summary>
        public int LumFilterIndex = -1;
        public int RedFilterIndex = -1;
        public int GreenFilterIndex = -1;
        public int BlueFilterIndex = -1;
        public double ExposureLengthSeconds = 0;
        public int RepeatCount = 0;
        public string DataDirPath = null;
        /// <summary>
        /// Handed to MaxIm's SetRGBCoeffs as floats before every colour combine.
        /// </summary>
        public double RedWeight = 1;
        public double GreenWeight = 1;
        public double BlueWeight = 1;
        /// <summary>
        /// Applied to both BinX and BinY as a short.
        /// </summary>
        public int Binning = 1;
        public string TargetName = "";

        public bool AutoFocusAtStart = false;
        public bool AutoFocusEveryInterval = false;
        /// <summary>
        /// Compared with the time since the last successful focus; 30 gives a threshold of 1800
        /// seconds.
        /// </summary>
        public double AutoFocusIntervalMinutes = 0;
        public bool TakeLumImages = false;

        /// <summary>
        /// Start seeds this with 10; TakeImage then overwrites it with the measured overrun of each
        /// exposure.
        /// </summary>
        public double CameraReadoutTimeSeconds { get; set; }
        /// <summary>
        /// Start seeds this with 250; each completed focus run in Run replaces it with the measured
        /// duration.
        /// </summary>
        public double AutoFocusDurationEstimateSeconds { get; set; }
        public DateTime LastAutoFocusStartTime { get; set; }
        /// <summary>
        /// While true, EstimatedSecondsRemaining adds the remaining focus time; Run sets it just
        /// before each focus run, and before the dark when AutoFocusAtStart is set, then clears it
        /// afterwards.
        /// </summary>
        public bool AutoFocusPending { get; set; }

        private string _imageDirPath = null;

        public ObserveThread()
        {
            IsRunning = false;
        }

        /// <summary>
        /// Returns at once; all results come back through the status properties.
        /// </summary>
        public void Start()
        {
            _stopRequested = false;
            CameraReadoutTimeSeconds = 10;
            AutoFocusDurationEstimateSeconds = 250;
            var thread = new Thread(RunAndCatchErrors);
            thread.IsBackground = true; // So it will be automatically aborted when main thread exits
            thread.Start();
        }

        /// <summary>
        /// Only sets the flag; the worker reacts at its next CheckStopRequest, and during exposure
        /// or focus waits the loops poll it every 200 ms.
        /// </summary>
        public void Stop()
        {
            _stopRequested = true;
        }

        public Exception LastError
        {
            get { return _lastError;  }
            private set { _lastError = value;  }
        }

        /// <summary>
        /// Also true after a requested stop, since a stop is reported through the "Stopped"
        /// exception.
        /// </summary>
        public bool ErrorOccurred
        {
            get { return LastError != null; }
        }

        public string CurrentStatus
        {
            get { return _currentStatus; }
            private set { _currentStatus = value; }
        }

        /// <summary>
        /// Adds the exposure-plus-readout time of every image still to come, subtracts how long the
        /// current exposure has run, and adds what remains of a pending focus run. For example, 4
        /// images of 60 s with 10 s readout, 25 s into the first and no focus pending gives 4 × 70
        /// − 25 = 255 s.
        /// </summary>
        public double EstimatedSecondsRemaining {
            get {
                lock (_timeEstimateLocker) {
                    double timeSpentSinceExposureStarted = 0;
                    // DateTime.MinValue marks that no exposure is in progress, as TakeImage resets
                    // it after readout.
                    if (LastExposureStartTime != DateTime.MinValue) {
                        timeSpentSinceExposureStarted = (DateTime.Now - LastExposureStartTime).TotalSeconds;
                    }

                    double timeLeftAutoFocus = 0;
                    if (AutoFocusPending) {
                        timeLeftAutoFocus = AutoFocusDurationEstimateSeconds;
                        // Before the focus starts the whole estimate counts; once started, elapsed
                        // time is deducted, so 250 estimated with 100 elapsed gives 150.
                        if (LastAutoFocusStartTime != DateTime.MinValue) {
                            timeLeftAutoFocus -= (DateTime.Now - LastAutoFocusStartTime).TotalSeconds;
                        }
                    }
                    // Keeps a focus run that overruns its estimate from reducing the total.
                    timeLeftAutoFocus = Math.Max(0, timeLeftAutoFocus);

                    return NumImagesUntilNextUpdate * (ExposureLengthSeconds + CameraReadoutTimeSeconds) - timeSpentSinceExposureStarted + timeLeftAutoFocus;
                }
            }
        }

        /// <summary>
        /// Counts images left in the current cycle, including the one being exposed; TakeImage
        /// decrements it after readout and Run resets it each cycle.
        /// </summary>
        public int NumImagesUntilNextUpdate { get; private set; }
        public DateTime LastExposureStartTime { get; private set; }

        public bool IsRunning { get; private set; }

        /// <summary>
        /// The text goes through string.Format, so any literal braces in it must follow that
        /// method's escaping rules.
        /// </summary>
        private void SetStatus(string text, params object[] args)
        {
            CurrentStatus = string.Format(text, args);
        }

        /// <summary>
        /// Restarted after the dark and after each successful focus; it drives the
        /// AutoFocusEveryInterval check at the top of each cycle.
        /// </summary>
        private Stopwatch _timeSinceLastAutoFocus = new Stopwatch();

        /// <summary>
        /// Called between the steps of Run and inside the wait loops. On a stop it fires the
        /// registered abort actions, clears the event so they cannot fire a second time, and
        /// throws, unwinding Run into RunAndCatchErrors.
        /// </summary>
        private void CheckStopRequest()
        {
            if (_stopRequested)
            {
                if (Stopping != null)
                {
                    Stopping();
                    Stopping = null;
                }
                throw new Exception("Stopped");
            }
        }

        /// <summary>
        /// Holds the abort action for whatever the worker is waiting on; TakeImage and AutoFocus
        /// add their handler before waiting and remove it afterwards.
        /// </summary>
        private event Action Stopping;

        /// <summary>
        /// Errors from the abort are swallowed, so the "Stopped" exception thrown next is what gets
        /// reported.
        /// </summary>
        private void StopActionAbortExposure()
        {
            try
            {
                _camera.AbortExposure();
            }
            catch { }
        }

        private void StopActionAbortAutoFocus() {
            try {
                if (_autoFocus != null) {
                    _autoFocus.StopAutofocus();
                }
            } catch {
            }
        }
        /// <summary>
        /// Any exception from Run, including the one thrown for a stop, is stored in LastError,
        /// shown as the status and clears IsRunning; on normal completion Run clears IsRunning
        /// itself.
        /// </summary>
        private void RunAndCatchErrors()
        {
            try
            {
                Run();
            }
            catch (Exception ex)
            {
                LastError = ex;
                SetStatus("Error: {0}", ex.Message);
                IsRunning = false;
            }
        }

        /// <summary>
        /// The dark must exist before calibration is loaded, and the run folder must exist before
        /// any SaveFits. The stacks are only seeded by the first cycle. With a RepeatCount of 0 the
        /// loop is skipped and only the dark is taken.
        /// </summary>
        private void Run()
        {
            LastError = null;
            IsRunning = true;

            // Connect to maxim
            SetStatus("Connecting to MaxIm DL");
            _maxim = new ApplicationClass();

            _camera = new CCDCameraClass();
            CheckStopRequest();

            Debug.Write("Connected to maxim\n");

            // Connect to planewave focuser
            if (AutoFocusAtStart || AutoFocusEveryInterval)
            {
                SetStatus("Connecting to PlaneWave AutoFocus");
                _autoFocus = new PlaneWave_AutoFocus();
                Debug.Write("about to connect to planewave\n");

                CheckStopRequest();
                _autoFocus.StartPwiIfNeeded();
                // Drains the focuser's log after each connection step so its messages reach the
                // status.
                ConsumeAutoFocusMessages();

                CheckStopRequest();
                _autoFocus.ConnectFocuser();
                ConsumeAutoFocusMessages();

                CheckStopRequest();
            }

            Debug.Write("Connected to planewave\n");

            // Create new directory just for this set of images
            string escapedTargetName = PathUtil.CreateValidFilename(TargetName, "_");
            // The folder name is the target path under DataDirPath followed by a space and this
            // timestamp. SaveFits then creates the raw, darks, dark_corrected, stacks and color
            // subfolders beneath it.
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss");
            _imageDirPath = string.Format("{0} {1}", PathUtil.CombinePaths(DataDirPath, escapedTargetName), timestamp);
            Directory.CreateDirectory(_imageDirPath);

            SetStatus("Connecting to camera");

            _camera.LinkEnabled = true;

            CheckStopRequest();

            _camera.BinX = (short)Binning;
            _camera.BinY = (short)Binning;

            // Estimate number of images, So we can show estimated time remaining
            NumImagesUntilNextUpdate = 3; // For red, green, blue
            if (TakeLumImages)
            {
                NumImagesUntilNextUpdate++;
            }
            // Before the first cycle the count is 5 with lum and 4 without, because the dark is
            // counted as well as the first cycle's frames.
            NumImagesUntilNextUpdate++; // For dark

            if (AutoFocusAtStart)
            {
                // Marking focus as pending before the dark makes the estimate include the full
                // focus time while the dark is exposing.
                AutoFocusPending = true;
            }

            // With the shutter closed and filter -1, TakeImage saves the dark under darks as short
            // data and returns that path, which every cycle loads as the calibration dark.
            _darkFilePath = TakeImage(ExposureLengthSeconds, false, -1, "dark.fits", out Document darkImage);
            CheckStopRequest();
            // Only the saved file is used from here on, so the document is closed.
            darkImage.Close();
            darkImage = null;
            GC.Collect();

            // Interval focusing is timed from the end of the dark, or from the start-of-run focus
            // if it succeeds, because AutoFocus restarts this stopwatch on success.
            _timeSinceLastAutoFocus = Stopwatch.StartNew();
            if (AutoFocusAtStart)
            {
                LastAutoFocusStartTime = DateTime.Now;
                AutoFocus();
                // The measured duration becomes the estimate for the next focus run;
                // LastAutoFocusStartTime back at MinValue means no focus is in progress.
                AutoFocusDurationEstimateSeconds = (DateTime.Now - LastAutoFocusStartTime).TotalSeconds;
                AutoFocusPending = false;
                LastAutoFocusStartTime = DateTime.MinValue;
            }

            // The stacks live across cycles; colorImage holds the latest combined colour image.
            Document lumStack = null;
            Document redStack = null;
            Document greenStack = null;
            Document blueStack = null;
            Document colorImage = null;

            // Repeat process to get multiple images per color & combine filters
            for (int i = 1; i <= RepeatCount; i++)
            {
                // Reset each cycle to the frames it will take; the dark is no longer counted.
                NumImagesUntilNextUpdate = 3; // For red, green, blue
                if (TakeLumImages)
                {
                    NumImagesUntilNextUpdate++;
                }
                // A failed focus does not restart the stopwatch, so the check passes again on the
                // next cycle.
                if (AutoFocusEveryInterval && _timeSinceLastAutoFocus.Elapsed.TotalSeconds > AutoFocusIntervalMinutes * 60)
                {
                    AutoFocusPending = true;
                    LastAutoFocusStartTime = DateTime.Now;
                    AutoFocus();
                    AutoFocusDurationEstimateSeconds = (DateTime.Now - LastAutoFocusStartTime).TotalSeconds;
                    AutoFocusPending = false;
                    LastAutoFocusStartTime = DateTime.MinValue;
                }

                // Load new dark file
                _maxim.CalClear();
                // Clearing and then loading only this dark lets _camera.Calibrate in TakeImage
                // subtract it from each light frame.
                _maxim.CalAddDark(_darkFilePath);
                _maxim.CalSet();

                Document lumImage = null;
                if (TakeLumImages)
                {
                    // For i = 7 this gives lum-007.fits; the same name is used under both raw and
                    // dark_corrected.
                    string lumImageFilename = string.Format("lum-{0:000}.fits", i);
                    TakeImage(ExposureLengthSeconds, true, LumFilterIndex, lumImageFilename, out lumImage);
                    CheckStopRequest();
                }

                string redImageFilename = string.Format("red-{0:000}.fits", i);
                TakeImage(ExposureLengthSeconds, true, RedFilterIndex, redImageFilename, out Document redImage);
                CheckStopRequest();

                string greenImageFilename = string.Format("green-{0:000}.fits", i);
                TakeImage(ExposureLengthSeconds, true, GreenFilterIndex, greenImageFilename, out Document greenImage);
                CheckStopRequest();

                string blueImageFilename = string.Format("blue-{0:000}.fits", i);
                TakeImage(ExposureLengthSeconds, true, BlueFilterIndex, blueImageFilename, out Document blueImage);
                CheckStopRequest();

                // On the first cycle the frames themselves become the stacks. Later cycles take a
                // mean of the new frame and a copy of the current stack into the stack, the copy
                // added once for each of the i - 1 frames it holds so every frame weighs the same.
                if (redStack == null)
                {
                    lumStack = lumImage;
                    redStack = redImage;
                    greenStack = greenImage;
                    blueStack = blueImage;
                }
                else
                {
                    // Shared by every channel below and cleared after each use.
                    Collection filesToCombine = new Collection();
                    // Combine lum
                    if (TakeLumImages)
                    {
                        SetStatus("Combining lum images...");
                        Document lumStackCopy = lumStack.Duplicate();
                        lumImage.DisplayName = "lumImage";
                        lumStackCopy.DisplayName = "lumStackCopy";
                        filesToCombine.Add(lumImage);
                        // For i = 3 the collection holds the new frame once and the stack copy
                        // twice.
                        for (int n = 1; n < i; n++) filesToCombine.Add(lumStackCopy);

                        // The stack is combined in place, then saved as float under stacks with
                        // the cycle number in its name.
                        lumStack.CombineImages(AlignType.gcAlignCM, true, CombineType.gcCombineMean, false, filesToCombine);
                        SaveFits(lumStack, Path.Combine("stacks", string.Format("lum-stack-{0:000}.fits", i)), true);

                        filesToCombine.Clear();
                        // The frame and the copy are closed once combined, since only the stack is
                        // carried into the next cycle.
                        lumImage.Close();
                        lumImage = null;
                        lumStackCopy.Close();
                        lumStackCopy = null;
                        GC.Collect();
                        CheckStopRequest();
                    }

                    SetStatus("Combining red images...");
                    Document redStackCopy = redStack.Duplicate();
                    redImage.DisplayName = "redImage";
                    redStackCopy.DisplayName = "redStackCopy";
                    filesToCombine.Add(redImage);
                    for (int n = 1; n < i; n++) filesToCombine.Add(redStackCopy);

                    redStack.CombineImages(AlignType.gcAlignCM, true, CombineType.gcCombineMean, false, filesToCombine);
                    SaveFits(redStack, Path.Combine("stacks", string.Format("red-stack-{0:000}.fits", i)), true);

                    filesToCombine.Clear();
                    redImage.Close();
                    redImage = null;
                    redStackCopy.Close();
                    redStackCopy = null;
                    GC.Collect();
                    CheckStopRequest();

                    SetStatus("Combining green images...");
                    Document greenStackCopy = greenStack.Duplicate();
                    greenImage.DisplayName = "greenImage";
                    greenStackCopy.DisplayName = "greenStackCopy";
                    filesToCombine.Add(greenImage);
                    for (int n = 1; n < i; n++) filesToCombine.Add(greenStackCopy);

                    greenStack.CombineImages(AlignType.gcAlignCM, true, CombineType.gcCombineMean, false, filesToCombine);
                    SaveFits(greenStack, Path.Combine("stacks", string.Format("green-stack-{0:000}.fits", i)), true);

                    filesToCombine.Clear();
                    greenImage.Close();
                    greenImage = null;
                    greenStackCopy.Close();
                    greenStackCopy = null;
                    GC.Collect();
                    CheckStopRequest();

                    SetStatus("Combining blue images...");
                    Document blueStackCopy = blueStack.Duplicate();
                    blueImage.DisplayName = "blueImage";
                    blueStackCopy.DisplayName = "blueStackCopy";
                    filesToCombine.Clear();
                    filesToCombine.Add(blueImage);
                    for (int n = 1; n < i; n++) filesToCombine.Add(blueStackCopy);

                    blueStack.CombineImages(AlignType.gcAlignCM, true, CombineType.gcCombineMean, false, filesToCombine);
                    SaveFits(blueStack, Path.Combine("stacks", string.Format("blue-stack-{0:000}.fits", i)), true);

                    filesToCombine.Clear();
                    blueImage.Close();
                    blueImage = null;
                    blueStackCopy.Close();
                    blueStackCopy = null;
                    GC.Collect();
                    CheckStopRequest();
                }
                
                // Align red, green, blue so they are spatially registered
                Collection alignImages = new Collection();
                if (TakeLumImages)
                {
                    alignImages.Add(lumStack);
                }
                alignImages.Add(greenStack);
                alignImages.Add(blueStack);

                CheckStopRequest();
                SetStatus("Aligning");

                // Called on the red stack, with lum (when taken), green and blue in the
                // collection, before the stacks are combined into colour.
                redStack.AlignImages(AlignType.gcAlignCM, true, alignImages);
                alignImages.Clear();

                CheckStopRequest();
                SetStatus("Combining color image");
                // Combine color
                // The previous cycle's colour image is closed, so only the latest stays open.
                if (colorImage != null) colorImage.Close();
                colorImage = new Document();

                // We need to set the rgb weights so that maxim weights the greyscale channels equally
                // We obtained these values manually using PictureCombiner++ (with srgb gamma, custom weights)
                // to combine the red,green,blue stacks.
                _maxim.SetRGBCoeffs((float)RedWeight, (float)GreenWeight, (float)BlueWeight);

                // Passed to CombineColor only in the lum method, together with 100.0; the RGB-only
                // call fills those three optional arguments with Missing.Value.
                int brightnessReference = 1;

                if (TakeLumImages)
                {
                    colorImage.CombineColor(CombineColorType.gcRGBLumMethod, true, redStack, greenStack, blueStack, lumStack, 100.0, brightnessReference);
                }
                else
                {
                    colorImage.CombineColor(CombineColorType.gcRGBMethod, true, redStack, greenStack, blueStack, Missing.Value, Missing.Value, Missing.Value);
                }

                // Saved as float under color, for example color-003.fits on cycle 3.
                colorImage.BringToTop();
                SaveFits(colorImage, Path.Combine("color", string.Format("color-{0:000}.fits", i)), true);
                CheckStopRequest();
            }

            // Reached only when every cycle completes without a stop or error.
            SetStatus("Finished!");
            IsRunning = false;
        }

        /// <summary>
        /// Exposes, polls until the image is ready, updates the timing fields, then saves. A light
        /// frame is saved raw as short data, calibrated, duplicated and saved as float under
        /// dark_corrected, and imageDoc is that duplicate. For the dark, imageDoc is the camera's
        /// own document, saved under darks. Returns the path of the last file written.
        /// </summary>
        private string TakeImage(double expLengthSeconds, bool openShutter, int filterIndex, string filename, out Document imageDoc)
        {
            // The filter name is looked up only for light frames, so the dark's index of -1 never
            // indexes FilterNames.
            SetStatus("Taking {0} second {1}", ExposureLengthSeconds, openShutter ? ((object[])_camera.FilterNames)[filterIndex] + " image" : "dark");

            // Registered before exposing so a stop during the wait aborts the exposure.
            Stopping += StopActionAbortExposure;
            short openShutterVal = 0;
            if (openShutter) {
                openShutterVal = 1;
            }
            _camera.Expose(ExposureLengthSeconds, openShutterVal, filterIndex);
            // Stamped after Expose returns, so the estimate counts down from this moment.
            LastExposureStartTime = DateTime.Now;
            var exposureStopwatch = Stopwatch.StartNew();
            while (!_camera.ImageReady)
            {
                CheckStopRequest();

                Thread.Sleep(200);  // Don't wait the whole time without allowing a stop to be requested
            }

            lock (_timeEstimateLocker) {
                // Time beyond the exposure length is treated as readout: 72 s elapsed on a 60 s
                // exposure gives 12 s, which also includes up to 200 ms of polling delay.
                CameraReadoutTimeSeconds = exposureStopwatch.Elapsed.TotalSeconds - ExposureLengthSeconds;
                LastExposureStartTime = DateTime.MinValue;
                NumImagesUntilNextUpdate--;
            }

            Stopping -= StopActionAbortExposure;

            string savedFilePath;
            if (openShutter)
            {
                // Save result image to disk
                SetStatus("Saving raw image");
                // Saved before Calibrate so the raw file keeps the uncalibrated pixels.
                SaveFits(_camera.Document, Path.Combine("raw", filename), false);
                _camera.Document.DisplayName = "Last camera image";

                // Subtract the bias/dark
                SetStatus("Subtracting dark");
                _camera.Calibrate();

                // Save processed image to disk
                SetStatus("Saving image");
                // Duplicate gives the caller a separate document holding the calibrated image,
                // rather than the camera's own document.
                imageDoc = _camera.Document.Duplicate();
                savedFilePath = SaveFits(imageDoc, Path.Combine("dark_corrected", filename), true);
                Debug.Write(_imageDirPath + "\n");
            }
            else
            {
                // Save dark image to disk
                SetStatus("Saving dark");
                imageDoc = _camera.Document;
                savedFilePath = SaveFits(_camera.Document, Path.Combine("darks", filename), false);
                Debug.Write(_imageDirPath + "\n");
            }

            return savedFilePath;
        }

        /// <summary>
        /// Resolves the relative path under the run folder, creates any missing subfolders, and
        /// writes FITS as short or float. It then sets the document's DisplayName to the file name,
        /// replacing any name set earlier.
        /// </summary>
        private string SaveFits(Document image, string relativeFilePath, bool useFloat)
        {
            PixelDataFormatType saveFormat = PixelDataFormatType.gcDataShort;
            if (useFloat)
            {
                saveFormat = PixelDataFormatType.gcDataFloat;
            }
            string fullFilePath = PathUtil.CombinePaths(_imageDirPath, relativeFilePath);
            //Make subdirectories if they don't exist
            string subdirectory = Path.GetDirectoryName(fullFilePath);
            Directory.CreateDirectory(subdirectory);
            image.SaveFile(fullFilePath, ImageFormatType.gcFitsFile, false, saveFormat, false);
            image.DisplayName = Path.GetFileName(fullFilePath);

            return fullFilePath;
        }

        /// <summary>
        /// Does nothing when no focuser was connected. Otherwise it starts focus and polls every
        /// 200 ms, draining log messages and honouring stops. It drains once more when focus ends
        /// and restarts the interval stopwatch only when Success is true.
        /// </summary>
        private void AutoFocus() {
            if (_autoFocus == null) return;

            Stopping += StopActionAbortAutoFocus;

            _autoFocus.StartAutofocus();
            while (_autoFocus.IsAutofocusRunning) {
                ConsumeAutoFocusMessages();
                CheckStopRequest();

                Thread.Sleep(200);  // Don't wait the whole time without allowing a stop to be requested
            }

            ConsumeAutoFocusMessages();
            if (_autoFocus.Success) {
                _timeSinceLastAutoFocus = Stopwatch.StartNew();
            }

            Stopping -= StopActionAbortAutoFocus;
        }

        /// <summary>
        /// Reads NextLogMessage until it returns null; each message overwrites the status, so only
        /// the last one stays visible.
        /// </summary>
        private void ConsumeAutoFocusMessages() {
            while (true) {
                string message = _autoFocus.NextLogMessage;
                if (message == null) {
                    break;
                } else {
                    SetStatus("AutoFocus: {0}", message);
                }
            }
        }
    }
}
