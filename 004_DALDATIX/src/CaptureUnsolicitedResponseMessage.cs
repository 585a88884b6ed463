/*
 * Polls a Galil controller over a second gclib connection and passes each received message, with
 * the parent's current operation mode, to a callback. A separate half-second timer runs an
 * I/O-input callback. Both ticks check the parent's DMC handle. Once the handle is no longer
 * positive, the tick sets the shared event and disposes its own timer. The message tick also
 * disposes the I/O timer. Exceptions in either tick are not rethrown; their text goes to the
 * message callback.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace DALDATIX
{
    /// <summary>
    /// Capture the responded message by the unsolicited messages from a GALIL controller
    /// </summary>
    public class CaptureUnsolicitedResponseMessage
	{
        /// <summary>
        /// Set once either tick sees the controller handle drop, and never reset here, so a waiting
        /// thread can learn that polling has ended.
        /// </summary>
        public ManualResetEvent _TimerEvent;

        private DMC _objParent;
        private DMC.__delRespondedMessage _delResMessage;
        private DMC.__delGetIOInput _delIOInput;

        public System.Threading.Timer timer = null;
        public System.Threading.Timer _TimerGetIOInput = null;
        public gclib captureGC;

        private bool _StopRecordForJogDialog;
        private bool _fDonotWeld;

        public CaptureUnsolicitedResponseMessage(
            DMC objParent,
            DMC.__delRespondedMessage delObject,
            DMC.__delGetIOInput delIOInput)
        {
            this._objParent = objParent;
            this._delResMessage = delObject;
            this._delIOInput = delIOInput;

            this._TimerEvent = new ManualResetEvent(false);
            // Both timers start ticking during construction: messages every 0.1 s and I/O every
            // 0.5 s.
            this.timer = new System.Threading.Timer(new TimerCallback(CaptureRespondedMessage), null, TimeSpan.FromSeconds(0.1), TimeSpan.FromSeconds(0.1));
            this._TimerGetIOInput = new System.Threading.Timer(new TimerCallback(GetIOInputStatus), null, TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(0.5));

            captureGC = new gclib();
            // Opens a second connection to the same address, with gclib options asking for
            // data-record and message traffic.
            this.captureGC.apiOpen(this._objParent.GalilIPAddress + " --direct -s DR -s MG");
        }

        public void CaptureRespondedMessage(object objectstate)
        {
            string str = string.Empty;
            ManualResetEvent e = _TimerEvent;

            try
            {
                if ((_objParent != null) && _objParent.GetDMCApiObject.hDmc > 0)
                {
                    str = this.captureGC.GMessage();
                    // An empty string means no message to forward on this tick.
                    if (str.Length > 0)
                    {
                        // Runs before the callback, so a message containing "ESTOP" is delivered
                        // with mode already set to "ESTOP".
                        if (str.IndexOf("ESTOP") > -1)
                            this._objParent.OperationMode = "ESTOP";

                        if (this._delResMessage != null)
                            _delResMessage(str, _objParent.OperationMode);
                    }
                }
                else
                {
                    // Nulling the I/O timer after disposing it keeps a later message tick from
                    // disposing it again.
                    e.Set();
                    this.timer.Dispose();
                    if (_TimerGetIOInput != null)
                    {
                        this._TimerGetIOInput.Dispose();
                        _TimerGetIOInput = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exception text goes through the same callback as controller messages, tagged
                // with the current mode.
                if (this._delResMessage != null)
                    _delResMessage(ex.Message, _objParent.OperationMode);                
            }
        }


        public void GetIOInputStatus(object objectstate)
        {
            ManualResetEvent e = _TimerEvent;

            try
            {
                if ((_objParent != null) && _objParent.GetDMCApiObject.hDmc > 0)
                {
                    // While StopRecordForJogDialog is true, the timer keeps ticking but the I/O
                    // callback is skipped.
                    if (this._delIOInput != null && !this._StopRecordForJogDialog)
                        _delIOInput();
                }
                else
                {
                    e.Set();
                    this._TimerGetIOInput.Dispose();
                }
            }
            catch (Exception ex)
            {
                if (this._delResMessage != null)
                    _delResMessage(ex.Message, _objParent.OperationMode);
            }
        }

        public bool StopRecordForJogDialog
        {
            set
            {
                this._StopRecordForJogDialog = value;
            }
            get
            {
                return this._StopRecordForJogDialog;
            }
        }

        /// <summary>
        /// Only stored and returned here; nothing in this class reads it.
        /// </summary>
        public bool DonotWeld
        {
            set
            {
                this._fDonotWeld = value;
            }
            get
            {
                return this._fDonotWeld;
            }
        }
    }	
}
