// Stand-in for the Cognex VisionPro pattern-match, image-file and tool-group types (namespaces
// Cognex.VisionPro.PMAlign, .ImageFile and .ToolGroup). Pattern matching is not rebuilt: the program
// never trains a pattern, so a run reports no match. The image-file tool reads its next image file
// as the camera does (see Acquisition.cs), from the subfolder named after the tool ("CogImageFileTool1")
// when that exists, else from the camera's image folder; with no file there its run fails. The tool group holds its tools in order and runs them in turn.
using System;
using System.Collections.Generic;

namespace Cognex.VisionPro.PMAlign
{
    public enum CogPMAlignResultGraphicConstants { MatchRegion }

    [Serializable]
    public class CogPMAlignPattern
    {
        [NonSerialized] private ICogImage mTrainImage;
        public ICogImage TrainImage { get { return mTrainImage; } set { mTrainImage = value; } }
    }

    [Serializable]
    public class CogPMAlignResult
    {
        private readonly CogTransform2DLinear mPose;
        internal CogPMAlignResult(CogTransform2DLinear pose) { mPose = pose; }
        public CogTransform2DLinear GetPose() { return mPose; }
        public CogCompositeShape CreateResultGraphics(CogPMAlignResultGraphicConstants constants) { return new CogCompositeShape(); }
    }

    [Serializable]
    public class CogPMAlignResults : List<CogPMAlignResult> { }

    [Serializable]
    public class CogPMAlignTool : CogToolBase
    {
        [NonSerialized] private CogImage8Grey mInputImage;

        public CogImage8Grey InputImage { get { return mInputImage; } set { mInputImage = value; } }
        public CogPMAlignPattern Pattern { get; } = new CogPMAlignPattern();
        public CogPMAlignResults Results { get; private set; }

        protected override void RunTool()
        {
            Results = new CogPMAlignResults();
            if (mInputImage == null) throw new InvalidOperationException("No input image");
            if (Pattern.TrainImage == null) throw new InvalidOperationException("The pattern is not trained");
        }
    }
}

namespace Cognex.VisionPro.ImageFile
{
    /// <summary>An image file opened for reading or recording: here never opened, so it holds no image.</summary>
    public class CogImageFile
    {
        private readonly List<ICogImage> mImages = new List<ICogImage>();
        public int Count { get { return mImages.Count; } }
        public void DeleteImage(int index) { mImages.RemoveAt(index); }
        public void Close() { mImages.Clear(); }
    }

    [Serializable]
    public class CogImageFileTool : CogToolBase
    {
        [NonSerialized] private ICogImage mInputImage, mOutputImage;

        public ICogImage InputImage { get { return mInputImage; } set { mInputImage = value; } }
        public ICogImage OutputImage { get { return mOutputImage; } }

        protected override void RunTool()
        {
            mOutputImage = FileCamera.Grab(Name, true);
            if (mOutputImage == null) throw new InvalidOperationException("No image file");
        }
    }
}

namespace Cognex.VisionPro.ToolGroup
{
    [Serializable]
    public class CogToolGroup : CogToolBase
    {
        public List<ICogTool> Tools { get; } = new List<ICogTool>();
        public List<object> DataBindings { get; } = new List<object>();

        protected override void RunTool()
        {
            foreach (ICogTool tool in Tools) tool.Run();
        }
    }
}
