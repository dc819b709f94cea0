using System;
using System.Web.Services.Protocols;

namespace SYRIVO.Sdk.Core
{
    /// <summary>
    /// Turns the faults of a service into the exceptions that the caller gets
    /// </summary>
    public class ExceptionResolver
    {
        private static readonly ExceptionResolver instance = new ExceptionResolver();

        /// <summary>
        /// The one shared resolver
        /// </summary>
        public static ExceptionResolver Instance
        {
            get
            {
                return instance;
            }
        }

        private ExceptionResolver()
        {
        }

        /// <summary>
        /// Derives the exception for a fault: a Client fault, meaning the request was wrong, becomes
        /// an ArgumentException and any other fault an InvalidOperationException
        /// </summary>
        /// <param name="exception">the fault the service answered with</param>
        /// <returns>the exception with the fault's message and the fault as its InnerException</returns>
        public Exception DeriveException(SoapException exception)
        {
            if (exception.Code == SoapException.ClientFaultCode)
            {
                return new ArgumentException(exception.Message, exception);
            }
            return new InvalidOperationException(exception.Message, exception);
        }
    }
}
