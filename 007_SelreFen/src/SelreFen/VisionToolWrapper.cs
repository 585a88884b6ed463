/*
 * Wraps one tool group that acquires grey images from a GigE camera, calibrates them with an
 * N-point tool, and runs pattern-match and line-finding tools for a lid and a base. The
 * constructor loads the group from Data\VisTools.vpp, or builds a default one from the first
 * camera. It binds the private fields to the group's tools by type and name, and can swap in
 * acquisition and calibration tools from Data\CurrentCalibration.vpp. Run sets the enable flags
 * for one mode, and RunTools then runs a lid chain on the first FIFO tool and a base chain on the
 * second. Both chains share one calibration tool. Six cached lighting values reach the FIFOs, and
 * the file, only through SaveTools.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.ToolGroup;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.ImageFile;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.FGGigE;
using Cognex.VisionPro.Implementation;
using Cognex.VisionPro.CalibFix;

namespace SelreFen
{
    /// <summary>
    /// Keeps one tool group plus field references into it. Images pass between tools by assigning
    /// InputImage before each Run, not through the group's data bindings, which the load path
    /// clears.
    /// </summary>
    public class VisionToolWrapper
    {
        #region Private Variables

        /// <summary>
        /// One flag per tool, 18 in all. Slot 0 gates calibration, and Run never clears it. Run
        /// resets every other slot before each run, so the other slots hold only the current mode's
        /// tools.
        /// </summary>
        private bool[] mEnabled = new bool[18];
        /// <summary>
        /// The group that SaveTools serializes. Tool order matters here: LoadCalibrationToolGroup
        /// replaces Tools[0] and Tools[12] by index, and AddMissingToolsToToolGroup decides what to
        /// add from the tool count.
        /// </summary>
        private CogToolGroup mToolGroup;
        /// <summary>
        /// Group read from CurrentCalibration.vpp. It is only a source of replacement tools and is
        /// never saved here.
        /// </summary>
        private CogToolGroup mCalToolGroup;
        /// <summary>
        /// Constructor argument. When true, the FIFO tools found in the calibration file replace
        /// the main group's FIFO tools.
        /// </summary>
        private bool mCalTool;
        private bool mAbortRunOnToolFailure;
        /// <summary>
        /// Created once in the constructor as an Accept status with an empty message. Run returns
        /// this object.
        /// </summary>
        private ICogRunStatus mRunStatus;
        private Object ImageSrc;
        String VisToolGroupFilename;
        /// <summary>
        /// Index 0 selects camera input and index 1 selects image-file input. The ImageSource
        /// setters always leave exactly one of them true, and the constructor starts with the
        /// camera.
        /// </summary>
        private bool[] ImageIn = new bool[2];
        /// <summary>
        /// Set by Run to the numeric value of RunVisMode.LastRunv, whatever mode was requested.
        /// </summary>
        private int mLastRun;
        /// <summary>
        /// CreateDefaultToolGroup assigns all three to the same OwnedGigEVisionTransportParams
        /// object of the first FIFO. Each name refers to that one transport settings object.
        /// </summary>
        ICogAcqGigEVisionTransport mLatencyLevel, mPacketSize, mTransportTimeOut;
        /// <summary>
        /// GigE frame grabber list, created on first need. Only entry 0 is ever used.
        /// </summary>
        CogFrameGrabberGigEs mCameras;
        private string cameraName;
        private ICogFrameGrabber mCamera;
        /// <summary>
        /// Operator of the first FIFO tool, which RunTools runs for the lid flags. Set only when
        /// the default group is built.
        /// </summary>
        private ICogAcqFifo mCogAcqFifo = null;
        /// <summary>
        /// Operator of the second FIFO tool, which RunTools runs for the base flags.
        /// </summary>
        private ICogAcqFifo mCogAcqFifo2 = null;
        private CogImage8Grey mbayerImage;
        /// <summary>
        /// Lighting cache for the first FIFO (lid chain). It is filled from that FIFO's operator
        /// when the group is built or loaded, and written back into it by SaveTools.
        /// </summary>
        private double lBrightness, lContrast, lExposure;
        /// <summary>
        /// Lighting cache for the second FIFO (base chain), handled the same way as the lid values.
        /// </summary>
        private double bBrightness, bContrast, bExposure;
        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// Named "CogAcqFifoTool" in the group. Lookups by name depend on this exact string.
        /// </summary>
        private CogAcqFifoTool mCogAcqFifoTool;
        /// <summary>
        /// Named "CogAcqFifoTool1" in the group, not "CogAcqFifoTool2".
        /// AssociateLocalToolsToLoadedToolGroup, LoadCalibrationToolGroup and SaveTools all find it
        /// by that name.
        /// </summary>
        private CogAcqFifoTool mCogAcqFifoTool2;
        private CogCalibNPointToNPointTool mCogCalibNPointToNPointTool1;
        private CogPMAlignTool mLidPatMatch;
        private CogPMAlignTool mBasePatMatch;
        private CogPMAlignTool mTLCLidPatMatch;
        private CogPMAlignTool mTLCBasePatMatch;
        private CogPMAlignTool mBRCLidPatMatch;
        private CogPMAlignTool mBRCBasePatMatch;
        private CogFindLineTool mTLLidVertEdgeFind;
        private CogFindLineTool mTLLidHorzEdgeFind;
        private CogFindLineTool mBRLidVertEdgeFind;
        private CogFindLineTool mBRLidHorzEdgeFind;
        private CogFindLineTool mTLBaseVertEdgeFind;
        private CogFindLineTool mTLBaseHorzEdgeFind;
        private CogFindLineTool mBRBaseVertEdgeFind;
        private CogFindLineTool mBRBaseHorzEdgeFind;
        /// <summary>
        /// Neither load path adds this tool to mToolGroup, so SaveTools never serializes it. The
        /// constructor creates a fresh one each time.
        /// </summary>
        private CogImageFileTool mCogImageFileTool1;
        private String CurrentFile;
        private string FilePath;
        private CogImageFile ImageFile;

        

        /// <summary>
        /// If VisTools.vpp loads, its tools are reused and patched up. Otherwise a default group is
        /// built, and saved unless an existing file failed to load. Any exception is shown in a
        /// message box and passed on, so the caller gets no partly built wrapper.
        /// </summary>
        public VisionToolWrapper(Boolean calTool)
        {
            cameraName = string.Empty;
            FilePath = string.Empty;
            // Set when the group is built or extended. It makes the constructor save the group at
            // the end.
            bool toolGroupChanged = false;
            // Set only when VisTools.vpp exists but will not deserialize. It stops the default
            // group from overwriting that file.
            bool toolFileUnreadable = false;
            mCalTool = calTool;
            // All six lighting caches start at zero. They stay zero if the constructor returns
            // early, for example when no camera is found.
            lExposure = 0;
            lBrightness = 0;
            lContrast = 0;
            bExposure = 0;
            bBrightness = 0;
            bContrast = 0;
            // Load tools and tool groups
            try
            {
                CurrentFile = Application.StartupPath + @"\Data\CurrentCalibration.vpp";
                VisToolGroupFilename = Application.StartupPath + @"\Data\VisTools.vpp";
                // If VisTools.vpp is absent, mToolGroup stays null and the default group is built
                // below.
                System.IO.FileInfo toolgroupFile = new System.IO.FileInfo(VisToolGroupFilename);
                if (toolgroupFile.Exists)
                {
                    try
                    {
                        mToolGroup = null;
                        // Uses the same binary formatter and option flags that SaveTools uses when
                        // no pattern tool holds a trained image.
                        mToolGroup = (CogToolGroup)CogSerializer.LoadObjectFromFile(VisToolGroupFilename, typeof(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter),
                                                           CogSerializationOptionsConstants.Constructors |
                                                           CogSerializationOptionsConstants.MinimizeVersionDependency);
                    }
                    catch (Exception ex)
                    {
                        // A failed load is reported and then handled as a missing file, except
                        // that toolFileUnreadable blocks the later save.
                        mToolGroup = null;
                        toolFileUnreadable = true;
                        MessageBox.Show(ex.Message);
                    }
                }
                // When CreateDefaultToolGroup finds no camera it returns false. The constructor
                // then returns at once, with no run status, no enable flags set, neither image
                // source selected, and nothing saved.
                if (mToolGroup == null)
                    if (CreateDefaultToolGroup()) toolGroupChanged = true;
                    else return;
                else
                {
                    // Must run before AddMissingToolsToToolGroup, which uses the tool count. It
                    // also reads the operators of both FIFO tools to fill the lighting caches.
                    AssociateLocalToolsToLoadedToolGroup();
                    // Returns false only when it needed a camera for a new second FIFO and found
                    // none. The constructor then stops here without saving.
                    if (!AddMissingToolsToToolGroup(ref toolGroupChanged))
                    {
                        return;
                    }
                    // The image file tool is not stored in the group, so the load path needs its
                    // own instance.
                    mCogImageFileTool1 = new CogImageFileTool();
                    mCogImageFileTool1.Name = "CogImageFileTool1";
                    // Drops any tool-to-tool links saved in the file. RunTools does all wiring by
                    // direct assignment, and saved links could otherwise feed images outside that
                    // order.
                    mToolGroup.DataBindings.Clear();

                    // The calibration file is optional. Without it the group's own calibration and
                    // FIFO tools stay in use.
                    toolgroupFile = new System.IO.FileInfo(CurrentFile);
                    if (toolgroupFile.Exists)
                    {
                        LoadCalibrationToolGroup();
                    }
                }
                mAbortRunOnToolFailure = true;
                // Run clears slots 1 to 17 before every run. Of these startup values, only slot 0
                // lasts past the first Run.
                mEnabled[0] = true;             //Calibration for Lid
                mEnabled[1] = true;             //Pattern Match
                mEnabled[2] = true;             //Base Pattern Match
                mEnabled[3] = true;             //Lid Vertical Edge Find
                mEnabled[4] = true;             //Lid Horizontal Edge Find
                mEnabled[6] = true;             //Lid Vertical Edge Find
                mEnabled[7] = true;             //Lid Horizontal Edge Find
                mEnabled[9] = true;             //Base Vertical Edge Find
                mEnabled[10] = true;             //Base Horizontal Edge Find
                mEnabled[12] = true;           // Base Vertical Edge Find
                mEnabled[13] = true;            // Base Horizontal Edge Find
                mEnabled[14] = true;          //for tlc pattern match
                mEnabled[15] = true;    //for brc pattern matching
                mEnabled[16] = true;        //pattern match for base tlc
                mEnabled[17] = true;      //for brc pattern matching for base
                // Accept result with an empty message and zero times. Run hands back this same
                // object.
                mRunStatus = new CogRunStatus(CogToolResultConstants.Accept, "", 0.0, 0.0, null);
                ImageSrc = mCogAcqFifoTool;
                // Camera input is the default. The ImageSource setters switch it.
                ImageIn[0] = true;
                ImageIn[1] = false;
                // SaveTools writes the lighting fields into the FIFOs. An existing tool file that
                // failed to load is not overwritten.
                if (toolGroupChanged && !toolFileUnreadable) SaveTools();
            }
            catch (Exception e)
            {
                // Both messages are shown before the exception is rethrown to the caller.
                MessageBox.Show(e.Message);
                MessageBox.Show("Error occurred at VisionToolWrapper CONSTRUCTOR");
                throw;
            }
        }
        /// <summary>
        /// Runs on the finalizer thread, and the catch swallows every exception. If a field is
        /// still null, for example after the constructor returned early, Dispose throws there and
        /// all later cleanup is skipped.
        /// </summary>
        ~VisionToolWrapper()
        {
            try
            {
                mCogAcqFifoTool.Dispose();
                mCogAcqFifoTool2.Dispose();
                mCogCalibNPointToNPointTool1.Dispose();
                mLidPatMatch.Dispose();
                mBasePatMatch.Dispose();
                mTLLidVertEdgeFind.Dispose();
                mTLLidHorzEdgeFind.Dispose();
                mBRLidVertEdgeFind.Dispose();
                mBRLidHorzEdgeFind.Dispose();
                mTLBaseVertEdgeFind.Dispose();
                mTLBaseHorzEdgeFind.Dispose();
                mBRBaseVertEdgeFind.Dispose();
                mBRBaseHorzEdgeFind.Dispose();
                mCogImageFileTool1.Dispose();
                mToolGroup.Dispose();
                // ImageFile is created only in CreateDefaultToolGroup. On the load path it stays
                // null and this block is skipped.
                if (ImageFile != null && ImageFile.Count > 0)
                {
                    for (int i = 0; i < ImageFile.Count; i++)
                    {
                        ImageFile.DeleteImage(i);
                    }
                    ImageFile.Close();
                }
                ImageFile = null;
                mCameras = null;
                mCogCalibNPointToNPointTool1.Dispose();
            }

            catch
            {
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds 17 tools in a fixed order: FIFO at 0, calibration at 1, Lid and Base pattern
        /// tools at 2 and 3, eight line finders at 4 to 11, the second FIFO at 12, and the four
        /// corner pattern tools at 13 to 16. Other code relies on this layout: Tools[0] and
        /// Tools[12] in LoadCalibrationToolGroup, and the counts 13 and 14 in
        /// AddMissingToolsToToolGroup. Returns false when no camera is found. The tools already
        /// exist by then but have no operators.
        /// </summary>
        private bool CreateDefaultToolGroup()
        {

            // FilePath is set only on this path.
            FilePath = Application.StartupPath + @"\Data\VisionData";
            mToolGroup = new CogToolGroup();
            mToolGroup.Name = "CogToolGroup";
            mCogAcqFifoTool = new CogAcqFifoTool();
            mCogAcqFifoTool.Name = "CogAcqFifoTool";
            mCogAcqFifoTool2 = new CogAcqFifoTool();
            mCogAcqFifoTool2.Name = "CogAcqFifoTool1";
            mToolGroup.Tools.Add(mCogAcqFifoTool);
            mCogCalibNPointToNPointTool1 = new CogCalibNPointToNPointTool();
            mCogCalibNPointToNPointTool1.Name = "CogCalibNPointToNPointTool";
            mToolGroup.Tools.Add(mCogCalibNPointToNPointTool1);
            mLidPatMatch = new CogPMAlignTool();
            mLidPatMatch.Name = "LidPatMatch";
            mToolGroup.Tools.Add(mLidPatMatch);
            mBasePatMatch = new CogPMAlignTool();
            mBasePatMatch.Name = "BasePatMatch";
            mToolGroup.Tools.Add(mBasePatMatch);
            mTLLidVertEdgeFind = new CogFindLineTool();
            mTLLidVertEdgeFind.Name = "TLLidVertEdgeFind";
            mToolGroup.Tools.Add(mTLLidVertEdgeFind);
            mTLLidHorzEdgeFind = new CogFindLineTool();
            mTLLidHorzEdgeFind.Name = "TLLidHorzEdgeFind";
            mToolGroup.Tools.Add(mTLLidHorzEdgeFind);
            mBRLidVertEdgeFind = new CogFindLineTool();
            mBRLidVertEdgeFind.Name = "BRLidVertEdgeFind";
            mToolGroup.Tools.Add(mBRLidVertEdgeFind);
            mBRLidHorzEdgeFind = new CogFindLineTool();
            mBRLidHorzEdgeFind.Name = "BRLidHorzEdgeFind";
            mToolGroup.Tools.Add(mBRLidHorzEdgeFind);
            mTLBaseVertEdgeFind = new CogFindLineTool();
            mTLBaseVertEdgeFind.Name = "TLBaseVertEdgeFind";
            mToolGroup.Tools.Add(mTLBaseVertEdgeFind);
            mTLBaseHorzEdgeFind = new CogFindLineTool();
            mTLBaseHorzEdgeFind.Name = "TLBaseHorzEdgeFind";
            mToolGroup.Tools.Add(mTLBaseHorzEdgeFind);
            mBRBaseVertEdgeFind = new CogFindLineTool();
            mBRBaseVertEdgeFind.Name = "BRBaseVertEdgeFind";
            mToolGroup.Tools.Add(mBRBaseVertEdgeFind);
            mBRBaseHorzEdgeFind = new CogFindLineTool();
            mBRBaseHorzEdgeFind.Name = "BRBaseHorzEdgeFind";
            mToolGroup.Tools.Add(mBRBaseHorzEdgeFind);
            // The second FIFO is added after the line finders, which puts it at index 12.
            mToolGroup.Tools.Add(mCogAcqFifoTool2);
            mCogImageFileTool1 = new CogImageFileTool();
            mCogImageFileTool1.Name = "CogImageFileTool1";
            mTLCLidPatMatch = new CogPMAlignTool();
            mTLCLidPatMatch.Name = "TLCLidPatMatch";
            mToolGroup.Tools.Add(mTLCLidPatMatch);
            mTLCBasePatMatch = new CogPMAlignTool();
            mTLCBasePatMatch.Name = "TLCBasePatMatch";
            mToolGroup.Tools.Add(mTLCBasePatMatch);
            mBRCLidPatMatch = new CogPMAlignTool();
            mBRCLidPatMatch.Name = "BRCLidPatMatch";
            mToolGroup.Tools.Add(mBRCLidPatMatch);
            mBRCBasePatMatch = new CogPMAlignTool();
            mBRCBasePatMatch.Name = "BRCBasePatMatch";
            mToolGroup.Tools.Add(mBRCBasePatMatch);
            ImageFile = new CogImageFile();
            // The camera list is created only if an earlier call has not already done so.
            if (mCameras == null) mCameras = new CogFrameGrabberGigEs();

            // With zero cameras, the shared camera flag is cleared for other code, and false makes
            // the constructor return without saving.
            if (mCameras != null && mCameras.Count == 0)
            {
                WindowUtility.isCameraEnabled = false;
                return false;
            }
            else
            {
                // Both FIFOs come from the first camera and its first available video format, in
                // 8-bit grey. The lid and base chains therefore see the same camera with different
                // lighting settings.
                mCamera = mCameras[0];

                mCogAcqFifo = mCamera.CreateAcqFifo(mCamera.AvailableVideoFormats[0], CogAcqFifoPixelFormatConstants.Format8Grey, 0, true);
                mCogAcqFifo2 = mCamera.CreateAcqFifo(mCamera.AvailableVideoFormats[0], CogAcqFifoPixelFormatConstants.Format8Grey, 0, true);
                // Default lid lighting is exposure 300, brightness 0.5 and contrast 0.7. Base
                // lighting below differs only in contrast, 0.5. Both FIFOs use timeout 1000.
                mCogAcqFifo.OwnedExposureParams.Exposure = 300;
                mCogAcqFifo.OwnedBrightnessParams.Brightness = 0.5;
                mCogAcqFifo.OwnedContrastParams.Contrast = 0.7;
                mCogAcqFifo.Timeout = 1000;
                mCogAcqFifo2.OwnedExposureParams.Exposure = 300;
                mCogAcqFifo2.OwnedBrightnessParams.Brightness = 0.5;
                mCogAcqFifo2.OwnedContrastParams.Contrast = 0.5;
                mCogAcqFifo2.Timeout = 1000;

                // All three fields refer to one transport object, so the three settings below all
                // land on the first FIFO only.
                mLatencyLevel = mCogAcqFifo.OwnedGigEVisionTransportParams;
                mPacketSize = mCogAcqFifo.OwnedGigEVisionTransportParams;
                mTransportTimeOut = mCogAcqFifo.OwnedGigEVisionTransportParams;

                mLatencyLevel.LatencyLevel = 3;
                mPacketSize.PacketSize = 8164;
                mTransportTimeOut.TransportTimeout = 2000;

                mCogAcqFifoTool.Operator = mCogAcqFifo;
                mCogAcqFifoTool2.Operator = mCogAcqFifo2;
                // Copies the just-set values into the caches. For example, lExposure becomes 300,
                // so the constructor's SaveTools call writes 300 back into the same FIFO.
                lExposure = mCogAcqFifo.OwnedExposureParams.Exposure;
                lBrightness = mCogAcqFifo.OwnedBrightnessParams.Brightness;
                lContrast = mCogAcqFifo.OwnedContrastParams.Contrast;
                bExposure = mCogAcqFifo2.OwnedExposureParams.Exposure;
                bBrightness = mCogAcqFifo2.OwnedBrightnessParams.Brightness;
                bContrast = mCogAcqFifo2.OwnedContrastParams.Contrast;

                mCogCalibNPointToNPointTool1.CurrentRecordEnable = CogCalibNPointToNPointCurrentRecordConstants.Calibration | CogCalibNPointToNPointCurrentRecordConstants.InputImage
                    | CogCalibNPointToNPointCurrentRecordConstants.Results
                    | CogCalibNPointToNPointCurrentRecordConstants.Stack
                    | CogCalibNPointToNPointCurrentRecordConstants.RunParams;
                // Three point pairs, which match the point properties for indices 0 to 2. The DOF
                // setting computes scaling, aspect, rotation, skew and translation.
                mCogCalibNPointToNPointTool1.Calibration.NumPoints = 3;
                mCogCalibNPointToNPointTool1.Calibration.DOFsToCompute = CogNPointToNPointDOFConstants.ScalingAspectRotationSkewAndTranslation;
                // These give each tool the calibration tool's current input as a starting value.
                // RunTools reassigns every tool's InputImage before running it.
                mLidPatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBasePatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLCLidPatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLCBasePatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRCLidPatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRCBasePatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLLidVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLLidHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRLidVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRLidHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLBaseVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLBaseHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRBaseVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRBaseHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mCogImageFileTool1.InputImage = mCogCalibNPointToNPointTool1.InputImage;
                return true;
            }
        }
        /// <summary>
        /// Associates the tool group with the local tool referneces using name property
        /// </summary>
        private void AssociateLocalToolsToLoadedToolGroup()
        {
            // Matches each tool first by runtime type name, then by tool Name. A field with no
            // matching tool keeps its previous value, which is null in a fresh wrapper.
            for (int i = 0; i < mToolGroup.Tools.Count; i++)
            {
                if (mToolGroup.Tools[i].GetType().Name.Equals("CogAcqFifoTool"))
                {
                    if (mToolGroup.Tools[i].Name.Equals("CogAcqFifoTool")) mCogAcqFifoTool = (CogAcqFifoTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("CogAcqFifoTool1")) mCogAcqFifoTool2 = (CogAcqFifoTool)mToolGroup.Tools[i];
                }
                else if (mToolGroup.Tools[i].GetType().Name.Equals("CogCalibNPointToNPointTool")) mCogCalibNPointToNPointTool1 = (CogCalibNPointToNPointTool)mToolGroup.Tools[i];
                else if (mToolGroup.Tools[i].GetType().Name.Equals("CogPMAlignTool"))
                {
                    if (mToolGroup.Tools[i].Name.Equals("LidPatMatch")) mLidPatMatch = (CogPMAlignTool)mToolGroup.Tools[i];
                    if (mToolGroup.Tools[i].Name.Equals("BasePatMatch")) mBasePatMatch = (CogPMAlignTool)mToolGroup.Tools[i];
                    if (mToolGroup.Tools[i].Name.Equals("TLCLidPatMatch")) mTLCLidPatMatch = (CogPMAlignTool)mToolGroup.Tools[i];
                    if (mToolGroup.Tools[i].Name.Equals("TLCBasePatMatch")) mTLCBasePatMatch = (CogPMAlignTool)mToolGroup.Tools[i];
                    if (mToolGroup.Tools[i].Name.Equals("BRCLidPatMatch")) mBRCLidPatMatch = (CogPMAlignTool)mToolGroup.Tools[i];
                    if (mToolGroup.Tools[i].Name.Equals("BRCBasePatMatch")) mBRCBasePatMatch = (CogPMAlignTool)mToolGroup.Tools[i];
                    
                   
                }
                else if (mToolGroup.Tools[i].GetType().Name.Equals("CogFindLineTool"))
                {
                    if (mToolGroup.Tools[i].Name.Equals("TLLidVertEdgeFind")) mTLLidVertEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("TLLidHorzEdgeFind")) mTLLidHorzEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("BRLidVertEdgeFind")) mBRLidVertEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("BRLidHorzEdgeFind")) mBRLidHorzEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("TLBaseVertEdgeFind")) mTLBaseVertEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("TLBaseHorzEdgeFind")) mTLBaseHorzEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("BRBaseVertEdgeFind")) mBRBaseVertEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                    else if (mToolGroup.Tools[i].Name.Equals("BRBaseHorzEdgeFind")) mBRBaseHorzEdgeFind = (CogFindLineTool)mToolGroup.Tools[i];
                }
            }
            // Goes through the public properties, so both FIFO tools and their operators must have
            // been found above. The base values come from the tool named "CogAcqFifoTool1".
            lExposure = CogAcqFifoTool1.Operator.OwnedExposureParams.Exposure;
            lBrightness = CogAcqFifoTool1.Operator.OwnedBrightnessParams.Brightness;
            lContrast = CogAcqFifoTool1.Operator.OwnedContrastParams.Contrast;

            bExposure = CogAcqFifoTool2.Operator.OwnedExposureParams.Exposure;
            bBrightness = CogAcqFifoTool2.Operator.OwnedBrightnessParams.Brightness;
            bContrast = CogAcqFifoTool2.Operator.OwnedContrastParams.Contrast;
        }
        /// <summary>
        /// Adds in any missing tools to the loaded tool group
        /// This is the backwards compatibility hook.
        /// A word of caution. This code will need to be modified if new tools are added to the end of the toolblock.
        /// However, as new tools are generally added at the end, this backward compatibilty should still work.
        /// </summary>
        private bool AddMissingToolsToToolGroup(ref bool toolGroupModified)
        {
            bool success = true;
            if (mToolGroup.Tools.Count < 13)
            {
                mCogAcqFifoTool2 = new CogAcqFifoTool();
                mCogAcqFifoTool2.Name = "CogAcqFifoTool1";
                mToolGroup.Tools.Add(mCogAcqFifoTool2);
                toolGroupModified = true;

                // Reuses the camera list if one already exists.
                if (mCameras == null) mCameras = new CogFrameGrabberGigEs();

                if (mCameras != null && mCameras.Count == 0)
                {
                    MessageBox.Show("No cameras found!");
                    success = false;
                }
                else
                {
                    mCamera = mCameras[0];

                    mCogAcqFifo2 = mCamera.CreateAcqFifo(mCamera.AvailableVideoFormats[0], CogAcqFifoPixelFormatConstants.Format8Grey, 0, true);
                    // These base lighting values are not copied into the b* caches. The
                    // constructor's SaveTools call, made because the group changed, writes the
                    // cached values into this FIFO.
                    mCogAcqFifo2.OwnedExposureParams.Exposure = 4;
                    mCogAcqFifo2.OwnedBrightnessParams.Brightness = 1.0;
                    mCogAcqFifo2.OwnedContrastParams.Contrast = 1.0;
                    mCogAcqFifoTool2.Operator = mCogAcqFifo2;
                }
            }

            // Checked after the first block, so a group that just grew from 12 to 13 tools also
            // gets the four corner tools here.
            if (mToolGroup.Tools.Count < 14)
            {
                mTLCLidPatMatch = new CogPMAlignTool();
                mTLCLidPatMatch.Name = "TLCLidPatMatch";
                mToolGroup.Tools.Add(mTLCLidPatMatch);
                mTLCBasePatMatch = new CogPMAlignTool();
                mTLCBasePatMatch.Name = "TLCBasePatMatch";
                mToolGroup.Tools.Add(mTLCBasePatMatch);
                mBRCLidPatMatch = new CogPMAlignTool();
                mBRCLidPatMatch.Name = "BRCLidPatMatch";
                mToolGroup.Tools.Add(mBRCLidPatMatch);
                mBRCBasePatMatch = new CogPMAlignTool();
                mBRCBasePatMatch.Name = "BRCBasePatMatch";
                mToolGroup.Tools.Add(mBRCBasePatMatch);
                toolGroupModified = true;
            }
            return success;
        }

        private void LoadCalibrationToolGroup()
        {
            // Holds the main group's calibration tool so it can be restored if the file supplies
            // none.
            CogCalibNPointToNPointTool groupCalibTool = mCogCalibNPointToNPointTool1;
            try
            {
                // Cleared first; if CurrentCalibration.vpp holds no calibration tool, the tool
                // from the loaded group is put back below.
                mCogCalibNPointToNPointTool1 = null;
                // The first attempt uses the serializer's default format. If that fails, the
                // binary formatter with the save options is tried next.
                mCalToolGroup = (CogToolGroup)CogSerializer.LoadObjectFromFile(CurrentFile);

            }
            catch { mCalToolGroup = null; }
            if (mCalToolGroup == null)
            {
                try
                {
                    mCalToolGroup = null;
                    mCalToolGroup = (CogToolGroup)CogSerializer.LoadObjectFromFile(CurrentFile, typeof(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter),
                                                      CogSerializationOptionsConstants.Constructors |
                                                      CogSerializationOptionsConstants.MinimizeVersionDependency);
                }
                catch
                {
                    mCalToolGroup = null;
                }
            }
            if (mCalToolGroup != null)
            {
                // Classifies each tool in the file by runtime type name and Name, the same way as
                // the main group.
                for (int i = 0; i < mCalToolGroup.Tools.Count; i++)
                {
                    if (mCalToolGroup.Tools[i].GetType().Name.Equals("CogAcqFifoTool") && !mCalToolGroup.Tools[i].Name.Equals("CogAcqFifoTool1"))
                    {
                        if (mCalTool)
                        {
                            mCogAcqFifoTool = (CogAcqFifoTool)mCalToolGroup.Tools[i];
                            // Replaces index 0 directly, which relies on the first FIFO being at
                            // index 0. The lighting caches are not refreshed from the replacement,
                            // so a later SaveTools writes the earlier cached values into it.
                            mToolGroup.Tools[0] = mCogAcqFifoTool;
                        }
                    }
                    else if (mCalToolGroup.Tools[i].GetType().Name.Equals("CogAcqFifoTool") && mCalToolGroup.Tools[i].Name.Equals("CogAcqFifoTool1"))
                    {
                        if (mCalTool)
                        {
                            mCogAcqFifoTool2 = (CogAcqFifoTool)mCalToolGroup.Tools[i];
                            // Index 12 is where both CreateDefaultToolGroup and
                            // AddMissingToolsToToolGroup place the second FIFO.
                            mToolGroup.Tools[12] = mCogAcqFifoTool2;
                        }
                    }
                    else if (mCalToolGroup.Tools[i].GetType().Name.Equals("CogCalibNPointToNPointTool"))
                    {
                        mCogCalibNPointToNPointTool1 = null;
                        // Only the field changes, while mToolGroup.Tools[1] keeps the group's own
                        // tool. RunTools uses the file's calibration tool, and SaveTools
                        // serializes the group's own.
                        mCogCalibNPointToNPointTool1 = (CogCalibNPointToNPointTool)mCalToolGroup.Tools[i];
                    }
                }

            }
            // Restores the group's calibration tool when the file failed to load or held no
            // calibration tool.
            if (mCogCalibNPointToNPointTool1 == null) mCogCalibNPointToNPointTool1 = groupCalibTool;

        }
        /// <summary>
        /// Runs two chains in turn: lid (flags 1, 3, 4, 6, 7, 14, 15) and then base (flags 2, 9,
        /// 10, 12, 13, 16, 17). Each chain gets an image from its FIFO or the file tool, calibrates
        /// it if slot 0 is on, and runs its enabled tools. The base chain overwrites the shared
        /// calibration input. A failed ToolCheck ends the whole run. Example: LidFindTLC sets 3 and
        /// 4, so the lid chain acquires, calibrates and runs both top-left lid finders, and the
        /// base chain acquires nothing.
        /// </summary>
        private void RunTools()
        {
            if (ImageIn[0] == true)
            {
                // Flags 4 and 7 do not trigger acquisition on their own. Run always sets them
                // together with 3 and 6, which do.
                if (mEnabled[1] || mEnabled[3] || mEnabled[6] || mEnabled[14] || mEnabled[15]) // Lid related Checkbox
                {
                    // Run the AcqFifo Tool first
                    mCogAcqFifoTool.Run();
                    // The calibration tool only gets a new image if acquisition passed its check.
                    if (!ToolCheck(mCogAcqFifoTool)) { return; }
                    // Connect the AcqFifo Tool output to the CTNP tool input to allow individual image adjustment
                    mCogCalibNPointToNPointTool1.InputImage = mCogAcqFifoTool.OutputImage;
                    // Connect the AcqFifo tool output to the file tool input for file recording if requested (will be disabled otherwise)
                    mCogImageFileTool1.InputImage = mCogAcqFifoTool.OutputImage;
                }
            }
            // In file mode the file tool runs here whatever flags are set, and runs again in the
            // base chain. Each Run therefore runs it twice.
            if (ImageIn[1] == true)
            {
                mCogImageFileTool1.Run();
                if (!ToolCheck(mCogImageFileTool1)){ return; }
                // Connect the image File tool output to the CTNP tool input to allow image averaging/calibration
                mCogCalibNPointToNPointTool1.InputImage = mCogImageFileTool1.OutputImage;
            }
            // Calibration runs only if slot 0 is on and at least one lid tool will use its output
            // or input.
            if (mEnabled[0])
            {
                if (mEnabled[1] || mEnabled[3] || mEnabled[6] || mEnabled[14] || mEnabled[15]) // Lid Related File FIle box is checked
                {
                    mCogCalibNPointToNPointTool1.Run();
                    if (!ToolCheck(mCogCalibNPointToNPointTool1)) { return; }
                }
            }
            // Pattern-match tools read the calibrated output. Edge finders read the raw
            // uncalibrated input image.
            if (mEnabled[1])
            {
                // Connect the CTNP tool output to the Pattern Match tool input
                mLidPatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.OutputImage;           
                mLidPatMatch.Run();
                if (!ToolCheck(mLidPatMatch)) { return; }
            }
            // The edge finders take the image fed to the calibration tool, from the camera or the
            // image file.
            if (mEnabled[3])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mTLLidVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLLidVertEdgeFind.Run();
                if (!ToolCheck(mTLLidVertEdgeFind)) { return; }
            }
            if (mEnabled[4])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mTLLidHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLLidHorzEdgeFind.Run();
                if (!ToolCheck(mTLLidHorzEdgeFind)) { return; }
            }
            if (mEnabled[6])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mBRLidVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRLidVertEdgeFind.Run();
                if (!ToolCheck(mBRLidVertEdgeFind)) { return; }
            }
            if (mEnabled[7])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mBRLidHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRLidHorzEdgeFind.Run();
                if (!ToolCheck(mBRLidHorzEdgeFind)) { return; }
            }
            if (mEnabled[14])
            {
                // Connect the CTNP tool output to the Pattern Match tool input
                mTLCLidPatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.OutputImage;
                mTLCLidPatMatch.Run();
                if (!ToolCheck(mTLCLidPatMatch)) { return; }
            }
            if (mEnabled[15])
            {
                // Connect the CTNP tool output to the Pattern Match tool input
                mBRCLidPatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.OutputImage;
                mBRCLidPatMatch.Run();
                if (!ToolCheck(mBRCLidPatMatch)) { return; }
            }
            // The base chain repeats the lid sequence on the second FIFO. It replaces the
            // calibration input that the lid tools just used.
            if (ImageIn[0] == true)
            {
                if (mEnabled[2] || mEnabled[9] || mEnabled[12] || mEnabled[16] || mEnabled[17])
                {
                    // Run the AcqFifo Tool first
                    CogAcqFifoTool2.Run();
                    if (!ToolCheck(mCogAcqFifoTool2)) { return; }
                    // Connect the AcqFifo Tool output to the CTNP tool input to allow individual image adjustment (averaging/calibration)
                    mCogCalibNPointToNPointTool1.InputImage = mCogAcqFifoTool2.OutputImage;
                    // Connect the AcqFifo tool output to the file tool input for file recording if requested (will be disabled otherwise)
                    mCogImageFileTool1.InputImage = mCogAcqFifoTool2.OutputImage;
                }
            }
            // A second file read, feeding the base chain.
            if (ImageIn[1] == true)
            {
                mCogImageFileTool1.Run();
                if (!ToolCheck(mCogImageFileTool1)) { return; }
                mCogCalibNPointToNPointTool1.InputImage = mCogImageFileTool1.OutputImage;
            }
            if (mEnabled[0])
            {
                // Same gate as the lid calibration, using the base flags.
                if (mEnabled[2] || mEnabled[9] || mEnabled[12] || mEnabled[16] || mEnabled[17]) // Base related File FIle box is checked
                {
                    mCogCalibNPointToNPointTool1.Run();
                    if (!ToolCheck(mCogCalibNPointToNPointTool1)) { return; }
                }
            }
            if (mEnabled[2])
            {
                // Base pattern tools read the calibrated output, like the lid pattern tools.
                mBasePatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.OutputImage;
                mBasePatMatch.Run();
                if (!ToolCheck(mBasePatMatch)) { return; }
            }
            if (mEnabled[9])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mTLBaseVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLBaseVertEdgeFind.Run();
                if (!ToolCheck(mTLBaseVertEdgeFind)) { return; }
            }
            if (mEnabled[10])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mTLBaseHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mTLBaseHorzEdgeFind.Run();
                if (!ToolCheck(mTLBaseHorzEdgeFind)) { return; }
            }
            if (mEnabled[12])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mBRBaseVertEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRBaseVertEdgeFind.Run();
                if (!ToolCheck(mBRBaseVertEdgeFind)) { return; }
            }
            if (mEnabled[13])
            {
                // Connect the uncalibrated input image to the Find Edge tool input since it does not have calibration
                mBRBaseHorzEdgeFind.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.InputImage;
                mBRBaseHorzEdgeFind.Run();
                if (!ToolCheck(mBRBaseHorzEdgeFind)) { return; }
            }
            if (mEnabled[16])
            {
                // Connect the CTNP tool output to the Pattern Match tool input
                mTLCBasePatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.OutputImage;
                mTLCBasePatMatch.Run();
                if (!ToolCheck(mBasePatMatch)) { return; }
            }
            if (mEnabled[17])
            {
                // Connect the CTNP tool output to the Pattern Match tool input
                mBRCBasePatMatch.InputImage = (CogImage8Grey)mCogCalibNPointToNPointTool1.OutputImage;
                mBRCBasePatMatch.Run();
                if (!ToolCheck(mBasePatMatch)) { return; }
            }
        }

        /// <summary>
        /// Reads the tool's name, result, message and timing, plus the wrapper's own RunStatus,
        /// into locals. Nothing is written back to a field, and the result is retVal as set on its
        /// first line.
        /// </summary>
        private bool ToolCheck(ICogTool CurTool)
        {
            bool retVal = true;
            CogToolResultConstants result;
            string name, msg;
            name = CurTool.Name;
            result = CurTool.RunStatus.Result;
            msg = CurTool.RunStatus.Message;
            if (msg != "") msg = name + ": " + msg;
            double dTime = CurTool.RunStatus.ProcessingTime;
            double tTime = CurTool.RunStatus.TotalTime;
            result = CurTool.RunStatus.Result;
            msg = RunStatus.Message;
            double pTime = RunStatus.ProcessingTime + dTime;
            double ttTime = RunStatus.TotalTime + tTime;
            return retVal;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Entry point for one inspection. Clears flags 1 to 17, enables the tools for the mode,
        /// runs RunTools and returns the shared status object. A mode not matched below leaves only
        /// slot 0 set, so RunTools runs nothing but the file tool in file mode. Example:
        /// PlaceVerifyBRC sets 6, 7, 12 and 13, so both chains acquire and calibrate and run their
        /// bottom-right finders.
        /// </summary>
        public ICogRunStatus Run(RunVisMode mode)
        {
            // First, clear/disable all the tool execution flags:
            for (int i = 1; i < mEnabled.Length; i++)   // Don't uncheck 0 -- always want Calibration checked
            { mEnabled[i] = false; }
            // Records a fixed enum value, not the requested mode.
            mLastRun = (int)RunVisMode.LastRunv;
            // Set the execution flags accordingly:
            switch (mode)
            {
                case RunVisMode.LidFindPM:                  // Find lid using Pattern Matching ONLY
                mEnabled[1] = true;
                break;
                case RunVisMode.TLCLidFindPM:                  // Find lid using Pattern Matching ONLY
                mEnabled[14] = true;
                break;
                case RunVisMode.BRCLidFindPM:                  // Find lid using Pattern Matching ONLY
                mEnabled[15] = true;
                break;
                case RunVisMode.BaseFindPM:                 // Find base using Pattern Mathcing ONLY
                mEnabled[2] = true;
                break;
                case RunVisMode.TLCBaseFindPM:                 // Find base using Pattern Mathcing ONLY
                mEnabled[16] = true;
                break;
                case RunVisMode.BRCBaseFindPM:                 // Find base using Pattern Mathcing ONLY
                mEnabled[17] = true;
                break;
                // Edge-only modes assume the part was already located. Each vertical finder is
                // always enabled together with its horizontal partner.
                case RunVisMode.LidFind:                    // Find lid using edge detection only
                mEnabled[3] = true;                      // - ONLY USE THESE TOOLS AFTER LID IS FOUND!
                mEnabled[4] = true;
                mEnabled[6] = true;
                mEnabled[7] = true;
                break;
                case RunVisMode.BaseFind:                   // Find base using edge detction only
                mEnabled[9] = true;                      // - ONLY USE THESE TOOLS AFTER BASE IS FOUND!
                mEnabled[10] = true;
                mEnabled[12] = true;
                mEnabled[13] = true;
                break;
                // Enables all eight line finders, so both chains acquire and calibrate.
                case RunVisMode.PlaceVerify:                // Verify PnP Locations for Lid and Base
                mEnabled[3] = true;                      // - ONLY USE THESE TOOLS AFTER LID AND BASE ARE FOUND!
                mEnabled[4] = true;
                mEnabled[6] = true;
                mEnabled[7] = true;
                mEnabled[9] = true;
                mEnabled[10] = true;
                mEnabled[12] = true;
                mEnabled[13] = true;
                break;
                case RunVisMode.LidFindTLC:                    // Find lid using edge detection only
                mEnabled[3] = true;                      // - ONLY USE THESE TOOLS AFTER LID IS FOUND!
                mEnabled[4] = true;
                break;
                case RunVisMode.LidFindBRC:                    // Find lid using edge detection only
                mEnabled[6] = true;                      // - ONLY USE THESE TOOLS AFTER LID IS FOUND!
                mEnabled[7] = true;
                break;
                case RunVisMode.BaseFindTLC:                   // Find base using edge detction only
                mEnabled[9] = true;                      // - ONLY USE THESE TOOLS AFTER BASE IS FOUND!
                mEnabled[10] = true;
                break;
                case RunVisMode.BaseFindBRC:                   // Find base using edge detction only
                mEnabled[12] = true;                     // - ONLY USE THESE TOOLS AFTER BASE IS FOUND!
                mEnabled[13] = true;
                break;
                case RunVisMode.PlaceVerifyTLC:                // Verify PnP Locations for Lid and Base in the TLC
                mEnabled[3] = true;                      // - ONLY USE THESE TOOLS AFTER LID AND BASE ARE FOUND!
                mEnabled[4] = true;
                mEnabled[9] = true;
                mEnabled[10] = true;
                break;
                case RunVisMode.PlaceVerifyBRC:                // Verify PnP Locations for Lid and Base
                mEnabled[6] = true;                      // - ONLY USE THESE TOOLS AFTER LID AND BASE ARE FOUND!
                mEnabled[7] = true;
                mEnabled[12] = true;
                mEnabled[13] = true;
                break;
            }
            RunTools();
            return mRunStatus;
        }

        /// <summary>
        /// Writes the six cached lighting values into the two FIFO operators, found by name, and
        /// then serializes the whole group to VisTools.vpp. The image file tool is not in the group
        /// and is not saved.
        /// </summary>
        public void SaveTools()
        {
            CogSerializationOptionsConstants SerializationOptions = CogSerializationOptionsConstants.Constructors |
                                                                    CogSerializationOptionsConstants.MinimizeVersionDependency;
            // Besides the FIFO writes, this loop checks the pattern tools to choose the save
            // options.
            for (int i = 0; i < mToolGroup.Tools.Count; i++)
            {
                if (mToolGroup.Tools[i].GetType().Name.Equals("CogAcqFifoTool"))
                {
                    if (mToolGroup.Tools[i].Name.Equals("CogAcqFifoTool"))
                    {
                        ((CogAcqFifoTool)mToolGroup.Tools[i]).Operator.OwnedBrightnessParams.Brightness = lidBrightness;
                        ((CogAcqFifoTool)mToolGroup.Tools[i]).Operator.OwnedContrastParams.Contrast = lidContrast;
                        ((CogAcqFifoTool)mToolGroup.Tools[i]).Operator.OwnedExposureParams.Exposure = lidExposure;
                    }
                    else if (mToolGroup.Tools[i].Name.Equals("CogAcqFifoTool1"))
                    {
                        ((CogAcqFifoTool)mToolGroup.Tools[i]).Operator.OwnedBrightnessParams.Brightness = baseBrightness;
                        ((CogAcqFifoTool)mToolGroup.Tools[i]).Operator.OwnedContrastParams.Contrast = baseContrast;
                        ((CogAcqFifoTool)mToolGroup.Tools[i]).Operator.OwnedExposureParams.Exposure = baseExposure;
                    }
                }
                else if (mToolGroup.Tools[i] is CogPMAlignTool)
                {
                    // If any pattern tool has a trained image, the options drop to None for the
                    // whole group. For example, a trained LidPatMatch alone is enough.
                    if (((CogPMAlignTool)mToolGroup.Tools[i]).Pattern.TrainImage != null)
                    {
                        SerializationOptions = CogSerializationOptionsConstants.None;
                    }
                }
            }
            // Overwrites the tool file in place. The constructor skips this call when the existing
            // file would not load.
            CogSerializer.SaveObjectToFile(mToolGroup, VisToolGroupFilename,
                                            typeof(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter),
                                            SerializationOptions);
        }


        #endregion

        #region PublicVariables
        /// <summary>
        /// Hands out the live array, so a caller's changes affect the next RunTools. RunTools reads
        /// up to index 17, so a replacement array needs at least 18 entries.
        /// </summary>
        public bool[] Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
        /// <summary>
        /// The getter reports the camera whenever ImageIn[0] is set. The setter switches both flags
        /// and points ImageSrc at the first FIFO tool or the file tool.
        /// </summary>
        public ImageDev ImageSource
        {
            get
            {
                if (ImageIn[0] == true) return ImageDev.AcqFifo;
                return ImageDev.ImageFile;
            }
            set
            {
                if (value == ImageDev.AcqFifo)
                {
                    ImageIn[0] = true;
                    ImageIn[1] = false;
                    ImageSrc = mCogAcqFifoTool;
                }
                else if (value == ImageDev.ImageFile)
                {
                    ImageIn[0] = false;
                    ImageIn[1] = true;
                    ImageSrc = mCogImageFileTool1;
                }
            }
        }
        /// <summary>
        /// Shares ImageIn with ImageSource, so setting either property changes what both return.
        /// The only difference is that ImageSrc gets the second FIFO tool.
        /// </summary>
        public ImageDev ImageSource2
        {
            get
            {
                if (ImageIn[0] == true) return ImageDev.AcqFifo;
                return ImageDev.ImageFile;
            }
            set
            {
                if (value == ImageDev.AcqFifo)
                {
                    ImageIn[0] = true;
                    ImageIn[1] = false;
                    ImageSrc = mCogAcqFifoTool2;
                }
                else if (value == ImageDev.ImageFile)
                {
                    ImageIn[0] = false;
                    ImageIn[1] = true;
                    ImageSrc = mCogImageFileTool1;
                }
            }
        }

        /// <summary>
        /// The setter only writes when the value differs, and the result is the same stored value
        /// either way.
        /// </summary>
        public bool AbortRunOnToolFailure
        {
            get { return mAbortRunOnToolFailure; }
            set { if (value != mAbortRunOnToolFailure) mAbortRunOnToolFailure = value; }
        }
        /// <summary>
        /// The same object that Run returns.
        /// </summary>
        public ICogRunStatus RunStatus
        {
            get { return mRunStatus; }
        }
        public CogToolGroup ToolGroup
        {
            get { return mToolGroup; }
        }
        /// <summary>
        /// Replaces the field, not the group entry. SaveTools works on mToolGroup.Tools, so a tool
        /// set here that is not in the group is neither saved nor given the cached lighting.
        /// </summary>
        public CogAcqFifoTool CogAcqFifoTool1
        {
            get { return mCogAcqFifoTool; }
            set { mCogAcqFifoTool = value; }
        }
        public CogAcqFifoTool CogAcqFifoTool2
        {
            get { return mCogAcqFifoTool2; }
            set { mCogAcqFifoTool2 = value; }
        }
        /// <summary>
        /// RunTools and the calibration point properties use this field, while SaveTools saves
        /// whatever calibration tool sits in the group.
        /// </summary>
        public CogCalibNPointToNPointTool CogCalibNPointToNPointTool1
        {
            get { return mCogCalibNPointToNPointTool1; }
            set { mCogCalibNPointToNPointTool1 = value; }
        }
        public CogPMAlignTool LidPatMatch
        {
            get { return mLidPatMatch; }
        }
        public CogPMAlignTool BasePatMatch
        {
            get { return mBasePatMatch; }
        }
        public CogPMAlignTool TLCLidPatMatch
        {
            get { return mTLCLidPatMatch; }
        }
        public CogPMAlignTool TLCBasePatMatch
        {
            get { return mTLCBasePatMatch; }
        }
        public CogPMAlignTool BRCLidPatMatch
        {
            get { return mBRCLidPatMatch; }
        }
        public CogPMAlignTool BRCBasePatMatch
        {
            get { return mBRCBasePatMatch; }
        }
       
        public CogFindLineTool TLLidVertEdgeFind
        {
            get { return mTLLidVertEdgeFind; }
        }
        public CogFindLineTool TLLidHorzEdgeFind
        {
            get { return mTLLidHorzEdgeFind; }
        }
        public CogFindLineTool BRLidVertEdgeFind
        {
            get { return mBRLidVertEdgeFind; }
        }
        public CogFindLineTool BRLidHorzEdgeFind
        {
            get { return mBRLidHorzEdgeFind; }
        }
        public CogFindLineTool TLBaseVertEdgeFind
        {
            get { return mTLBaseVertEdgeFind; }
        }
        public CogFindLineTool TLBaseHorzEdgeFind
        {
            get { return mTLBaseHorzEdgeFind; }
        }
        public CogFindLineTool BRBaseVertEdgeFind
        {
            get { return mBRBaseVertEdgeFind; }
        }
        public CogFindLineTool BRBaseHorzEdgeFind
        {
            get { return mBRBaseHorzEdgeFind; }
        }   
        public CogImageFileTool CogImageFileTool1
        {
            get { return mCogImageFileTool1; }
        }
        /// <summary>
        /// Each calibration property writes only when the new value differs from the current one,
        /// so assigning the same value leaves the calibration untouched.
        /// </summary>
        public bool CalibrationSwapCalibratedHandedness_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.SwapCalibratedHandedness;
            }
            set
            {
                if (value != this.CalibrationSwapCalibratedHandedness_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.SwapCalibratedHandedness = value;
            }
        }
        /// <summary>
        /// Indices 0 to 2 match the three points the default group sets up. A loaded calibration
        /// keeps the point count saved in its file.
        /// </summary>
        public double CalibrationUncalibratedPointX0_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointX(0);
            }
            set
            {
                if (value != this.CalibrationUncalibratedPointX0_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.SetUncalibratedPointX(0, value);
            }
        }
        public double CalibrationUncalibratedPointY0_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointY(0);
            }
            set
            {
                if (value != this.CalibrationUncalibratedPointY0_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.SetUncalibratedPointY(0, value);
            }
        }
        public double CalibrationUncalibratedPointX1_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointX(1);
            }
            set
            {
                if (value != this.CalibrationUncalibratedPointX1_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.SetUncalibratedPointX(1, value);
            }
        }
        public double CalibrationUncalibratedPointY1_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointY(1);
            }
            set
            {
                if (value != this.CalibrationUncalibratedPointY1_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.SetUncalibratedPointY(1, value);
            }
        }
        public double CalibrationUncalibratedPointX2_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointX(2);
            }
            set
            {
                if (value != this.CalibrationUncalibratedPointX2_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.SetUncalibratedPointX(2, value);
            }
        }
        public double CalibrationUncalibratedPointY2_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointY(2);
            }
            set
            {
                if (value != this.CalibrationUncalibratedPointY2_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.SetUncalibratedPointY(2, value);
            }
        }
        /// <summary>
        /// The origin values go straight to the active calibration tool's Calibration object.
        /// </summary>
        public double CalibrationCalibratedOriginX_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.CalibratedOriginX;
            }
            set
            {
                if (value != this.CalibrationCalibratedOriginX_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.CalibratedOriginX = value;
            }
        }
        public double CalibrationCalibratedOriginY_CogCalibNPointToNPointTool1
        {
            get
            {
                return mCogCalibNPointToNPointTool1.Calibration.CalibratedOriginY;
            }
            set
            {
                if (value != this.CalibrationCalibratedOriginY_CogCalibNPointToNPointTool1)
                    mCogCalibNPointToNPointTool1.Calibration.CalibratedOriginY = value;
            }
        }
        public int LastRun
        {
            get { return mLastRun; }
        }
        /// <summary>
        /// A plain stored image. None of the run code reads or writes it.
        /// </summary>
        public CogImage8Grey CurrentImage
        {
            get { return mbayerImage; }
            set { mbayerImage = value; }
        }

        /// <summary>
        /// Setting a lighting property only changes the cache. The camera gets the new value when
        /// SaveTools copies it into the FIFO operator, which also rewrites the tool file.
        /// </summary>
        public double lidBrightness
        {
            get
            {
                return lBrightness;
            }
            set
            {
                lBrightness = value;
            }
        }

        public double lidContrast{
            get
            {
                return lContrast;
            }
            set
            {
                lContrast = value;
            }
        }
        public double lidExposure
        {
            get
            {
                return lExposure;
            }
            set
            {
                lExposure = value;
            }
        }

        /// <summary>
        /// The base values go to the FIFO named "CogAcqFifoTool1" on the next SaveTools.
        /// </summary>
        public double baseBrightness
        {
            get
            {
                return bBrightness;
            }
            set
            {
                bBrightness = value;
            }
        }

        public double baseContrast
        {
            get
            {
                return bContrast;
            }
            set
            {
                bContrast = value;
            }
        }
        public double baseExposure
        {
            get
            {
                return bExposure;
            }
            set
            {
                bExposure = value;
            }
        }

        #endregion

    }
}
