// Stand-in for the client of PlaneWave's focuser software, which drives a real focuser and can't
// be had here. Its focus run steps a simulated focuser through a few positions on a background
// thread, measures the star size on a V-shaped curve and moves to the best position. Every call
// queues its log lines, which may be read from another thread while the run goes on.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace AutoFocusClientDll
{
    public class PlaneWave_AutoFocus
    {
        private const int SharpestPosition = 10350;
        private const int StepSize = 200;

        private readonly ConcurrentQueue<string> _logMessages = new ConcurrentQueue<string>();
        private bool _focuserConnected = false;
        private int _position = 10000;
        private volatile bool _running = false;
        private volatile bool _stopRequested = false;

        public bool IsAutofocusRunning
        {
            get { return _running; }
        }

        public bool Success { get; private set; }

        /// <summary>
        /// The next queued log line, or null when none is left.
        /// </summary>
        public string NextLogMessage
        {
            get { return _logMessages.TryDequeue(out string message) ? message : null; }
        }

        public void StartPwiIfNeeded()
        {
            _logMessages.Enqueue("PWI is running");
        }

        public void ConnectFocuser()
        {
            _focuserConnected = true;
            _logMessages.Enqueue("Focuser connected at position " + _position);
        }

        public void StartAutofocus()
        {
            Success = false;
            if (!_focuserConnected)
            {
                _logMessages.Enqueue("Cannot focus: the focuser is not connected");
                return;
            }
            _stopRequested = false;
            _running = true;
            new Thread(RunAutofocus) { IsBackground = true }.Start();
        }

        public void StopAutofocus()
        {
            _stopRequested = true;
        }

        private void RunAutofocus()
        {
            int bestPosition = _position;
            double bestStarSize = double.MaxValue;
            for (int position = _position - 2 * StepSize; position <= _position + 2 * StepSize; position += StepSize)
            {
                Thread.Sleep(250); // moving and exposing
                if (_stopRequested)
                {
                    _logMessages.Enqueue("Autofocus stopped");
                    _running = false;
                    return;
                }
                double starSize = 2 + Math.Abs(position - SharpestPosition) * 0.01;
                _logMessages.Enqueue(string.Format("Position {0}: star size {1:0.00} px", position, starSize));
                if (starSize < bestStarSize)
                {
                    bestStarSize = starSize;
                    bestPosition = position;
                }
            }
            _position = bestPosition;
            _logMessages.Enqueue("Moved to best focus at position " + bestPosition);
            Success = true;
            _running = false;
        }
    }
}
