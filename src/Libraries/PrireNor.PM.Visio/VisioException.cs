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
        VisioStencilFileNotLoaded = 11                   
    }
}
