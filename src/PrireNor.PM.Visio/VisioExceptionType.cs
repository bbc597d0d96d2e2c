using System;
using PrireNor.PM.Util;

namespace PrireNor.PM.Visio
{
    /// <summary>
    /// The VisioException VisioExceptionType enum
    /// </summary>
    public enum VisioExceptionType : byte                                      
    {
        /// <summary>
        /// Specifies Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Specifies Visio Not Installed
        /// </summary>
        VisioNotInstalled = 1,                                                   
        /// <summary>
        /// Specifies Unable To Get Visio Process
        /// </summary>
        UnableToGetVisioProcess = 2,                                             
        /// <summary>
        /// Specifies Invalid Visio Application
        /// </summary>
        InvalidVisioApplication = 3,                                             
        /// <summary>
        /// Specifies Invalid Visio Document
        /// </summary>
        InvalidVisioDocument = 4,                                                
        /// <summary>
        /// Specifies Invalid Visio Shape
        /// </summary>
        InvalidVisioShape = 5,   
        /// <summary>
        /// Specifies Invalid PrireNorModeler Shape
        /// </summary>
        InvalidPrireNorModelerShape = 6,                                           
        /// <summary>
        /// Specifies Invalid Visio Master
        /// </summary>
        InvalidVisioMaster = 7,                                                  
        /// <summary>
        /// Specifies Unable To Load File
        /// </summary>
        UnableToLoadFile = 8,                                                    
        /// <summary>
        /// Specifies Visio Application Not Started
        /// </summary>
        VisioApplicationNotStarted = 9,
        /// <summary>
        /// Specifies Visio Version Not Supported
        /// </summary>
        VisioVersionNotSupported = 10,                  
        /// <summary>
        /// Specifies Visio Stencil File Not Loaded
        /// </summary>
        VisioStencilFileNotLoaded = 11,
        /// <summary>
        /// Specifies Visio Not Detected
        /// </summary>
        VisioNotDetected = 12,
        /// <summary>
        /// Specifies Visio File Does Not Exist
        /// </summary>
        VisioFileDoesNotExist = 13,
        /// <summary>
        /// Specifies Visio BPMN Stencil Not Detected
        /// </summary>
        VisioBPMNStencilNotDetected = 14,
        /// <summary>
        /// Specifies Invalid Visio Version
        /// </summary>
        InvalidVisioVersion = 15,
        /// <summary>
        /// Specifies Cannot Create Visio Application
        /// </summary>
        CannotCreateVisioApplication = 16,
        /// <summary>
        /// Specifies Visio Invalid Parameter Value Error
        /// </summary>
        VisioInvalidParameterValueError = 17,
        /// <summary>
        /// Specifies Visio Null Parameter Value Error
        /// </summary>
        VisioNullParameterValueError = 18,
        /// <summary>
        /// Specifies Visio Null Parameter Type Error
        /// </summary>
        VisioNullParameterTypeError = 19,
        /// <summary>
        /// Specifies Corrupt Process Definition
        /// </summary>
        CorruptProcessDefinition = 20,
        /// <summary>
        /// Specifies Stencil Stile Missing
        /// </summary>
        StencilStileMissing = 21
    }
}
