// Replacement for the NSpring.Logging file logger (a third-party logging library): the members the
// program calls. CreateFileLogger(path, format) appends one line per Log call to the file, the
// format's "{msg}" replaced by the message; with buffering on, lines are held until BufferSize of
// them are waiting or the logger is closed.
using System.Collections.Generic;
using System.IO;

namespace NSpring.Logging
{
    public class Logger
    {
        private readonly string _path;
        private readonly string _format;
        private readonly List<string> _buffer = new List<string>();
        private StreamWriter _writer;

        private Logger(string path, string format)
        {
            _path = path;
            _format = format;
            BufferSize = 1;
        }

        public static Logger CreateFileLogger(string path, string format)
        {
            return new Logger(path, format);
        }

        public bool IsBufferingEnabled { get; set; }

        public int BufferSize { get; set; }

        public void Open()
        {
            lock (_buffer)
                _writer = new StreamWriter(_path, true);
        }

        public void Log(string message)
        {
            lock (_buffer)
            {
                _buffer.Add(_format.Replace("{msg}", message));
                if (!IsBufferingEnabled || _buffer.Count >= BufferSize)
                    Flush();
            }
        }

        public void Close()
        {
            lock (_buffer)
            {
                Flush();
                _writer.Dispose();
                _writer = null;
            }
        }

        private void Flush()
        {
            foreach (string line in _buffer)
                _writer.WriteLine(line);
            _writer.Flush();
            _buffer.Clear();
        }
    }
}
