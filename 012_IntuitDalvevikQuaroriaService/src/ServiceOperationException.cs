using System;
using System.Text;

namespace Intuit.Dalvevik.Quaroria.Service
{
    /// <summary>
    /// Represents messages associated with 'expected' service errors.
    /// </summary>
    [Serializable]
    public class ServiceOperationException : Exception
    {
        /// <summary>
        /// These fields back the public properties and are independent of Message. Changing one
        /// after construction does not alter the text already passed to the base class.
        /// </summary>
        private string myServiceName;
        private string myServiceImplementationTypeName;
        private string myServiceMethod;
        private int myCode;
        /// <summary>
        /// Code and LegacyCode are 0 when an instance comes from a constructor rather than a
        /// builder. The builders set Code only, so LegacyCode stays 0 unless a caller assigns it.
        /// </summary>
        private int myLegacyCode;

        /// <summary>
        /// Returns a new instance of ServiceOperationException.
        /// </summary>
        /// <param name="code">
        /// The integer value which uniquely identifies the service operation error message.
        /// This value can be used to locate the message in a message file for presentation to the user.
        /// Value must be >= 1.
        /// </param>
        /// <param name="message">
        /// The exception's message associated with this instance of the ServiceOperationException class.
        /// </param>
        /// <param name="name">
        /// The name of the service that generated the error.
        /// </param>
        /// <param name="operation">
        /// The name of the method executed in the service that generated the error.
        /// </param>
        /// <param name="implementation">
        /// The typename for the service implementation class which generated the error.
        /// </param>
        /// <returns>
        /// Returns a reference to an instance of the ServiceOperationException object.
        /// </returns>
        public static ServiceOperationException BuildServiceOperationException(int code, string message, string name, string operation, string implementation)
        {
            StringBuilder msg = new StringBuilder();

            // The combined text is fixed here, before any property is assigned. For example,
            // message "Not found", name "TaxData", operation "Load" and implementation
            // "TaxDataImpl" give "Not found; ServiceName=TaxData; ServiceOperation=Load;
            // ImplementationClass=TaxDataImpl". The code never appears in the text, and a null
            // argument formats as an empty value such as "ServiceName=;".
            msg.AppendFormat("{0}; ServiceName={1}; ServiceOperation={2}; ImplementationClass={3}",
                             message,
                             name,
                             operation,
                             implementation);

            // The object initializer runs after the constructor, so Message already holds the
            // combined text. These assignments only fill the separate properties that callers can
            // read without parsing it.
            ServiceOperationException e = new ServiceOperationException(msg.ToString())
                                          {
                                              ServiceName = name,
                                              ServiceOperation = operation,
                                              ServiceImplementation = implementation,
                                              Code = code
                                          };

            return e;
        }

        /// <summary>
        /// Returns a new instance of ServiceOperationException.
        /// </summary>
        /// <param name="code">
        /// The integer value which uniquely identifies the service operation error message.
        /// This value can be used to locate the message in a message file for presentation to the user.
        /// Value must be >= 1.
        /// </param>
        /// <param name="message">
        /// The exception's message associated with this instance of the ServiceOperationException class.
        /// </param>
        /// <param name="name">
        /// The name of the service that generated the error.
        /// </param>
        /// <param name="operation">
        /// The name of the method executed in the service that generated the error.
        /// </param>
        /// <param name="implementation">
        /// The typename for the service implementation class which generated the error.
        /// </param>
        /// <param name="inner">
        /// The inner exception that caused this exception.
        /// </param>
        /// <returns>
        /// Returns a reference to an instance of the ServiceOperationException object.
        /// </returns>
        public static ServiceOperationException BuildServiceOperationException(int code, string message, string name, string operation, string implementation, Exception inner)
        {
            StringBuilder msg = new StringBuilder();

            // Keep this format identical to the overload without an inner exception, so messages
            // read the same whether or not a cause is attached.
            msg.AppendFormat("{0}; ServiceName={1}; ServiceOperation={2}; ImplementationClass={3}",
                             message,
                             name,
                             operation,
                             implementation);

            // The inner exception goes to the base constructor and is reachable through
            // InnerException. Its message is not merged into the combined text.
            ServiceOperationException e = new ServiceOperationException(msg.ToString(), inner)
                                          {
                                              ServiceName = name,
                                              ServiceOperation = operation,
                                              ServiceImplementation = implementation,
                                              Code = code
                                          };

            return e;
        }

        /// <summary>
        /// Constructs an instance of a ServiceOperationException object.
        /// </summary>
        /// <param name="message">
        /// The exception's message associated with this instance of the ServiceOperationException class.
        /// </param>
        public ServiceOperationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs an instance of a ServiceOperationException object.
        /// </summary>
        /// <param name="message">
        /// The exception's message associated with this instance of the ServiceOperationException class.
        /// </param>
        /// <param name="innerException">
        /// The inner exception, the real exception, that caused this exception.
        /// </param>
        public ServiceOperationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Gets or sets the name of the service that generated the error.
        /// </summary>
        public string ServiceName
        {
            get
            {
                return myServiceName;
            }

            set
            {
                myServiceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the service implementation that generated the error.
        /// </summary>
        public string ServiceImplementation
        {
            get
            {
                return myServiceImplementationTypeName;
            }

            set
            {
                myServiceImplementationTypeName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the method executed in the service that generated the error.
        /// </summary>
        public string ServiceOperation
        {
            get
            {
                return myServiceMethod;
            }

            set
            {
                myServiceMethod = value;
            }
        }

        /// <summary>
        /// Gets or sets the integer value which uniquely identifies the service operation error message.
        /// This value can be used to locate the message in a message file for presentation to the user.
        /// </summary>
        public int Code
        {
            get
            {
                return myCode;
            }

            set
            {
                myCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the legacy code for the error message.
        /// </summary>
        public int LegacyCode
        {
            get
            {
                return myLegacyCode;
            }

            set
            {
                myLegacyCode = value;
            }
        }
    }
}
