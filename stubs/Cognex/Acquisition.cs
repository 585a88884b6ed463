// Stand-in for the Cognex VisionPro acquisition types (CogAcqFifoTool, ICogAcqFifo, the frame grabbers
// and Cognex.VisionPro.FGGigE) and for the GigE camera itself: one camera that serves 8-bit grey
// images read from image files. The folder is the environment variable AFLOW_CAMERA_IMAGES, else the
// key ImageFolder in section [Camera] of AFLOW.ini beside the program, else "CameraImages" beside the
// program (a relative path counts from the program's folder). Each grab by an acquisition tool takes
// its next file, in name order and wrapping round, from the subfolder named after the tool
// ("CogAcqFifoTool" for the lid, "CogAcqFifoTool1" for the base) when that exists, else from the
// folder itself. With no image file there, the camera serves a black 1280 x 1024 frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cognex.VisionPro
{
    public enum CogAcqFifoPixelFormatConstants { Format8Grey }

    public interface ICogAcqExposure { double Exposure { get; set; } }
    public interface ICogAcqBrightness { double Brightness { get; set; } }
    public interface ICogAcqContrast { double Contrast { get; set; } }

    public interface ICogAcqGigEVisionTransport
    {
        int LatencyLevel { get; set; }
        int PacketSize { get; set; }
        double TransportTimeout { get; set; }
    }

    public interface ICogAcqFifo
    {
        ICogAcqExposure OwnedExposureParams { get; }
        ICogAcqBrightness OwnedBrightnessParams { get; }
        ICogAcqContrast OwnedContrastParams { get; }
        ICogAcqGigEVisionTransport OwnedGigEVisionTransportParams { get; }
        double Timeout { get; set; }
    }

    public interface ICogFrameGrabber
    {
        string[] AvailableVideoFormats { get; }
        ICogAcqFifo CreateAcqFifo(string videoFormat, CogAcqFifoPixelFormatConstants pixelFormat, int cameraPort, bool autoPrepare);
        void Disconnect(bool forceDisconnect);
    }

    /// <summary>Every frame grabber on the machine: the one file-backed camera.</summary>
    public class CogFrameGrabbers : IEnumerable<ICogFrameGrabber>
    {
        public IEnumerator<ICogFrameGrabber> GetEnumerator() { yield return FileCamera.Instance; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Grabs one image from its operator (the FIFO) into OutputImage.</summary>
    [Serializable]
    public class CogAcqFifoTool : CogToolBase
    {
        [NonSerialized] private ICogImage mOutputImage;

        public ICogAcqFifo Operator { get; set; }
        public ICogImage OutputImage { get { return mOutputImage; } }

        protected override void RunTool()
        {
            mOutputImage = null;
            if (Operator == null) throw new InvalidOperationException("No acquisition FIFO");
            mOutputImage = FileCamera.Grab(Name);
        }
    }

    [Serializable]
    internal class FileAcqFifo : ICogAcqFifo, ICogAcqExposure, ICogAcqBrightness, ICogAcqContrast, ICogAcqGigEVisionTransport
    {
        public double Exposure { get; set; }
        public double Brightness { get; set; }
        public double Contrast { get; set; }
        public double Timeout { get; set; }
        public int LatencyLevel { get; set; }
        public int PacketSize { get; set; }
        public double TransportTimeout { get; set; }
        public ICogAcqExposure OwnedExposureParams { get { return this; } }
        public ICogAcqBrightness OwnedBrightnessParams { get { return this; } }
        public ICogAcqContrast OwnedContrastParams { get { return this; } }
        public ICogAcqGigEVisionTransport OwnedGigEVisionTransportParams { get { return this; } }
    }

    internal class FileCamera : ICogFrameGrabber
    {
        internal static readonly FileCamera Instance = new FileCamera();
        private static readonly Dictionary<string, int> NextFile = new Dictionary<string, int>();
        private static readonly string[] Extensions = { ".bmp", ".png", ".jpg", ".jpeg", ".gif", ".tif", ".tiff" };

        public string[] AvailableVideoFormats { get { return new[] { "Generic GigEVision (Mono)" }; } }

        public ICogAcqFifo CreateAcqFifo(string videoFormat, CogAcqFifoPixelFormatConstants pixelFormat, int cameraPort, bool autoPrepare)
        {
            return new FileAcqFifo();
        }

        public void Disconnect(bool forceDisconnect) { }

        internal static string Folder()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string folder = Environment.GetEnvironmentVariable("AFLOW_CAMERA_IMAGES");
            string ini = Path.Combine(baseDir, "AFLOW.ini");
            if (string.IsNullOrEmpty(folder) && File.Exists(ini))
            {
                string section = "";
                foreach (string raw in File.ReadAllLines(ini))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[")) section = line.Trim('[', ']').Trim();
                    else if (section.Equals("Camera", StringComparison.OrdinalIgnoreCase) && line.Contains("=")
                             && line.Substring(0, line.IndexOf('=')).Trim().Equals("ImageFolder", StringComparison.OrdinalIgnoreCase))
                        folder = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            if (string.IsNullOrEmpty(folder)) folder = "CameraImages";
            return Path.Combine(baseDir, folder);
        }

        internal static CogImage8Grey Grab(string toolName, bool fileOnly = false)
        {
            string folder = Folder();
            string sub = Path.Combine(folder, toolName ?? "");
            if (!string.IsNullOrEmpty(toolName) && Directory.Exists(sub)) folder = sub;
            string[] files = Directory.Exists(folder)
                ? Directory.GetFiles(folder).Where(f => Extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                           .OrderBy(f => f, StringComparer.Ordinal).ToArray()
                : new string[0];
            if (files.Length == 0) return fileOnly ? null : new CogImage8Grey(1280, 1024);
            int next;
            lock (NextFile)
            {
                NextFile.TryGetValue(toolName ?? "", out next);
                NextFile[toolName ?? ""] = next + 1;
            }
            return CogImage8Grey.FromFile(files[next % files.Length]);
        }
    }
}

namespace Cognex.VisionPro.FGGigE
{
    /// <summary>The GigE cameras found: always the one file-backed camera.</summary>
    public class CogFrameGrabberGigEs
    {
        public int Count { get { return 1; } }
        public ICogFrameGrabber this[int index]
        {
            get
            {
                if (index != 0) throw new ArgumentOutOfRangeException("index");
                return FileCamera.Instance;
            }
        }
    }
}
