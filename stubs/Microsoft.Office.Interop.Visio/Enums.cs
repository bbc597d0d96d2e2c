// Stand-in for Microsoft Visio's COM object model: the constants the PrireNor PM library passes to it.
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Flags of Documents.OpenEx
    /// </summary>
    public enum VisOpenSaveArgs : short
    {
        visOpenRO = 2,
        visOpenDocked = 4,
        visOpenRW = 32,
        visOpenHidden = 64
    }

    /// <summary>
    /// Flags of Document.SaveAsEx
    /// </summary>
    public enum VisSaveAsFlags : short
    {
        visSaveAsWS = 1
    }

    /// <summary>
    /// Units of cell results
    /// </summary>
    public enum VisUnitCodes : short
    {
        visPoints = 50,
        visInches = 65,
        visMillimeters = 70
    }

    /// <summary>
    /// Cell values
    /// </summary>
    public enum VisCellVals : short
    {
        visUnitsPixels = 1
    }

    /// <summary>
    /// Sections of a shape sheet
    /// </summary>
    public enum VisSectionIndices : short
    {
        visSectionObject = 1
    }

    /// <summary>
    /// Rows of the object section
    /// </summary>
    public enum VisRowIndices : short
    {
        visRowXFormOut = 1,
        visRowXForm1D = 4
    }

    /// <summary>
    /// Cells of the 1-D row
    /// </summary>
    public enum VisCellIndices : short
    {
        vis1DBeginX = 0,
        vis1DEndX = 2
    }

    /// <summary>
    /// Arguments of Shape.get_UniqueID
    /// </summary>
    public enum VisUniqueIDArgs : short
    {
        visGetGUID = 0,
        visGetOrMakeGUID = 1
    }

    /// <summary>
    /// The part of a 1-D shape that a connect starts from
    /// </summary>
    public enum VisFromParts : short
    {
        visBegin = 9,
        visEnd = 12
    }
}
