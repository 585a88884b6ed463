// Stand-in for Galil's gclib library (the .NET wrapper the code derives DMC from) together with the
// DMC motion controller behind it, which is a device that can't be had here. The controller is
// simulated inside this process (see SimulatedController.cs); no network address is ever contacted,
// whatever address apiOpen is given. Only the members the project calls are present.
using System.IO;
using System.Threading;

/// <summary>Bits of the TB status byte.</summary>
public enum DMC_STATUS
{
    DMC_PROG_BUSY = 0x80
}

public class gclib
{
    private static int _iLastHandle;
    private SimulatedController _controller;
    private string _sLastError = string.Empty;

    /// <summary>Handle of the open connection; 0 when closed.</summary>
    public int hDmc { get; private set; }

    /// <summary>Opens a connection to the controller named by the first word of the address; null on failure.</summary>
    public string apiOpen(string address)
    {
        apiClose();
        string sAddress = (address ?? string.Empty).Trim().Split(' ')[0];
        if (sAddress.Length == 0)
        {
            _sLastError = "No address given";
            return null;
        }
        _controller = SimulatedController.At(sAddress);
        hDmc = Interlocked.Increment(ref _iLastHandle);
        return sAddress + ", simulated DMC, handle " + hDmc;
    }

    public void apiClose()
    {
        _controller = null;
        hDmc = 0;
    }

    /// <summary>Sends a command line; returns the reply, or null when the controller rejects it or nothing is open.</summary>
    public string apiCommand(string command, out string response)
    {
        if (_controller == null)
        {
            response = _sLastError = "Controller has been disconnected";
            return null;
        }
        if (_controller.Command(command ?? string.Empty, out response)) return response;
        _sLastError = response;
        return null;
    }

    /// <summary>Downloads a program file to the controller; null on failure.</summary>
    public string apiProgramDownloadFile(string file, string preprocessor)
    {
        if (_controller == null)
        {
            _sLastError = "Controller has been disconnected";
            return null;
        }
        try
        {
            _controller.Download(File.ReadAllLines(file));
            return string.Empty;
        }
        catch (IOException ex)
        {
            _sLastError = ex.Message;
            return null;
        }
    }

    /// <summary>The unsolicited messages (MG from a running program) not yet read by any handle, "" when none.</summary>
    public string GMessage()
    {
        return _controller == null ? string.Empty : _controller.TakeMessages();
    }

    /// <summary>Waits until the given axes have stopped.</summary>
    public void GMotionComplete(string axes)
    {
        while (_controller != null && _controller.IsMoving(axes)) Thread.Sleep(10);
    }

    public string GError(long rc)
    {
        return rc == 0 ? string.Empty : "Error " + rc + ": " + _sLastError;
    }
}

public static class gclibExtensions
{
    /// <summary>The ref form of apiCommand used by the operator program.</summary>
    public static string apiCommand(this gclib api, string command, ref string response)
    {
        string sReply;
        string rc = api.apiCommand(command, out sReply);
        response = sReply;
        return rc;
    }
}
