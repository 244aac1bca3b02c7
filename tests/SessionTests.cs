/*
 * Runs ObserveThread sessions end to end in a fresh temporary data folder and checks the files,
 * status text, time estimate and autofocus timing they leave behind, then drives the same run
 * through MainForm's controls. Each test builds a session with NewSession, starts it, and polls
 * with WaitUntil or WaitForEnd before asserting. WaitUntil only polls, so a timeout shows up as a
 * failed assertion afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace PointAndShoot.Tests
{
    /// <summary>
    /// Runs whole sessions through ObserveThread and MainForm against the stand-ins in stubs/.
    /// </summary>
    public class SessionTests
    {
        private string _dataDir;

        [SetUp]
        public void CreateDataDir()
        {
            // Only the name is made here; the session or the test creates the folder, which is why
            // TearDown checks that it exists.
            _dataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        [TearDown]
        public void DeleteDataDir()
        {
            if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
        }

        private ObserveThread NewSession(double exposureSeconds, int repeatCount)
        {
            // Filter indices 0 to 3 go to luminance, red, green and blue; "/" in the target name
            // is not valid in a file name.
            return new ObserveThread
            {
                TargetName = "M 42/Orion",
                DataDirPath = _dataDir,
                ExposureLengthSeconds = exposureSeconds,
                RepeatCount = repeatCount,
                LumFilterIndex = 0,
                RedFilterIndex = 1,
                GreenFilterIndex = 2,
                BlueFilterIndex = 3,
            };
        }

        private static void WaitUntil(Func<bool> condition, double timeoutSeconds)
        {
            var stopwatch = Stopwatch.StartNew();
            // Returns quietly on timeout, checking the condition every 20 ms.
            while (!condition() && stopwatch.Elapsed.TotalSeconds < timeoutSeconds)
            {
                Thread.Sleep(20);
            }
        }

        private static void WaitForEnd(ObserveThread session, double timeoutSeconds)
        {
            // Waits for IsRunning to drop and also for the final status or error flag.
            WaitUntil(() => !session.IsRunning && (session.CurrentStatus == "Finished!" || session.ErrorOccurred), timeoutSeconds);
        }

        [TestCase(false)]
        [TestCase(true)]
        public void SessionSavesFramesStacksAndColourImages(bool takeLumImages)
        {
            ObserveThread session = NewSession(0.1, 2);
            session.TakeLumImages = takeLumImages;
            session.Start();
            WaitForEnd(session, 60);

            Assert.That(session.CurrentStatus, Is.EqualTo("Finished!"));
            Assert.That(session.IsRunning, Is.False);
            string sessionDir = Directory.GetDirectories(_dataDir).Single();
            // Expects "/" replaced by "_" and a timestamp with dots, as colons cannot appear in a
            // file name.
            StringAssert.IsMatch(@"^M 42_Orion \d{4}-\d\d-\d\d \d\d\.\d\d\.\d\d$", Path.GetFileName(sessionDir));
            var colours = takeLumImages ? new[] { "lum", "red", "green", "blue" } : new[] { "red", "green", "blue" };
            // With two repeats each colour gives two raw frames, two dark-corrected frames and one
            // stack named after the last frame; one dark and two colour images are added. That is
            // 18 files without luminance and 23 with it.
            var expected = colours.SelectMany(c => new[] { "raw/" + c + "-001", "raw/" + c + "-002", "dark_corrected/" + c + "-001", "dark_corrected/" + c + "-002", "stacks/" + c + "-stack-002" })
                .Concat(new[] { "darks/dark", "color/color-001", "color/color-002" });
            // Turns each path into a relative one with forward slashes, so it compares equal on
            // Windows.
            var saved = Directory.GetFiles(sessionDir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(sessionDir.Length + 1).Replace('\\', '/'));
            // Order is ignored, but any extra or missing file fails.
            CollectionAssert.AreEquivalent(expected.Select(f => f + ".fits"), saved);
        }

        [Test]
        public void LongDarkShowsTimeRemainingAndStopEndsTheRun()
        {
            ObserveThread session = NewSession(60, 1);
            session.Start();
            // Waits until the first exposure, the dark, has started.
            WaitUntil(() => session.LastExposureStartTime != DateTime.MinValue, 10);
            Thread.Sleep(1000);

            // Dark, red, green and blue, each 60 s exposure and 10 s readout, less the time exposed.
            Assert.That(session.EstimatedSecondsRemaining, Is.InRange(4 * 70 - 5, 4 * 70 - 1));
            // Stopping during the exposure is expected to end the run through the error path.
            session.Stop();
            WaitForEnd(session, 5);
            Assert.That(session.CurrentStatus, Is.EqualTo("Error: Stopped"));
            Assert.That(session.LastError, Is.Not.Null);
            Assert.That(session.IsRunning, Is.False);
        }

        [Test]
        public void FilterTheCameraLacksEndsTheRunWithAnError()
        {
            ObserveThread session = NewSession(0.1, 1);
            // With index 7, the run is expected to fail during the session rather than at Start.
            session.RedFilterIndex = 7;
            session.Start();
            WaitForEnd(session, 30);
            Assert.That(session.ErrorOccurred, Is.True);
            StringAssert.StartsWith("Error:", session.CurrentStatus);
        }

        [Test]
        public void ErrorWithBracesInItsMessageEndsTheRunAndIsShown()
        {
            // The data folder is a file named with braces, so creating the session folder fails
            // with a message that holds them.
            Directory.CreateDirectory(_dataDir);
            ObserveThread session = NewSession(0.1, 1);
            session.DataDirPath = Path.Combine(_dataDir, "{notes}");
            File.WriteAllText(session.DataDirPath, "");
            session.Start();
            WaitForEnd(session, 30);
            Assert.That(session.IsRunning, Is.False);
            // The message must appear unchanged, braces included, after the "Error: " prefix.
            Assert.That(session.CurrentStatus, Is.EqualTo("Error: " + session.LastError.Message));
        }

        [TestCase(true, false)]
        [TestCase(false, true)]
        public void AutoFocusRunReplacesTheDurationGuess(bool atStart, bool everyInterval)
        {
            ObserveThread session = NewSession(0.1, 2);
            session.AutoFocusAtStart = atStart;
            session.AutoFocusEveryInterval = everyInterval;
            // A zero interval means every check finds the interval has passed.
            session.AutoFocusIntervalMinutes = 0;
            session.Start();
            WaitForEnd(session, 60);
            Assert.That(session.CurrentStatus, Is.EqualTo("Finished!"));
            // An estimate of 0.5 to 30 s can only come from timing the short autofocus run.
            Assert.That(session.AutoFocusDurationEstimateSeconds, Is.InRange(0.5, 30));
        }

        /// <summary>
        /// WinForms controls need a single-threaded apartment.
        /// </summary>
        [Test, Apartment(ApartmentState.STA)]
        public void MainFormStartRunsASessionAndShowsItsStatus()
        {
            using (var form = new MainForm())
            {
                form.Show();
                // Searches nested controls; Single fails if a name is missing or repeated.
                Control Find(string name) => form.Controls.Find(name, true).Single();
                Find("targetNameTextBox").Text = "M 42";
                Find("dataDirTextBox").Text = _dataDir;
                ((NumericUpDown)Find("exposureNumericUpDown")).Value = 0.1M;
                ((Button)Find("startButton")).PerformClick();
                // DoEvents lets queued UI updates run while this thread polls the label.
                WaitUntil(() => { Application.DoEvents(); return Find("statusLabel").Text == "Finished!"; }, 30);

                Assert.That(Find("statusLabel").Text, Is.EqualTo("Finished!"));
                Assert.That(File.Exists(Path.Combine(Directory.GetDirectories(_dataDir).Single(), "color", "color-001.fits")));
            }
        }
    }
}
