using System;
using System.Text;
using PrireNor.PM.Resources.Visio;

namespace PrireNor.PM.Visio
{
    /// <summary>
    /// Defines the visio exceptions
    /// </summary>
    public class VisioException : Exception
    {
        // Attributes

        VisioExceptionType exceptionType;

        /// <summary>
        /// Gets or sets the type of the exception
        /// </summary>
        public VisioExceptionType ExceptionType
        {
            get { return exceptionType; }
            set { exceptionType = value; }
        }

        // To store aditional information for the exception
        object aditionalInformation;

        /// <summary>
        /// Gets or sets the aditional information for the exception
        /// </summary>
        public object AditionalInformation
        {
            get { return aditionalInformation; }
            set { aditionalInformation = value; }
        }

        public override string Message
        {
            get
            {
                return Messages.ResourceManager.GetString(this.exceptionType.ToString());
            }
        }

        // Constructor

        public VisioException()
        {
        }

        public VisioException(VisioExceptionType exceptionType)
        {
            this.exceptionType = exceptionType;
        }

        public VisioException(VisioExceptionType exceptionType, object aditionalInformation)
        {
            this.exceptionType = exceptionType;
            this.aditionalInformation = aditionalInformation;
        }
    }
}
