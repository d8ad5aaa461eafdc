namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    using System;
    using System.Text;

    /// <summary>
    /// The authentication service operation exception
    /// </summary>
    /// 
    [Serializable]
    public class AuthenticationServiceOperationException : ServiceOperationException
    {
        /// <summary>
        /// This passes the message through unchanged and leaves the service fields and code unset;
        /// use the builders to fill them.
        /// </summary>
        public AuthenticationServiceOperationException(string message)
            : base(message)
        {
        }

        public AuthenticationServiceOperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Builds the authentication service operation exception.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="message">The message.</param>
        /// <param name="name">The name.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="implementation">The implementation.</param>
        /// <returns></returns>
        public static AuthenticationServiceOperationException BuildAuthenticationServiceOperationException(int code, string message, string name, string operation, string implementation)
        {
            StringBuilder builder = new StringBuilder();
            // The message reads as "Login failed; ServiceName=Auth; ServiceOperation=SignIn;
            // ImplementationClass=AuthImpl" for those four values, and a null argument appears as
            // empty text after its label.
            builder.AppendFormat("{0}; ServiceName={1}; ServiceOperation={2}; ImplementationClass={3}", message, name, operation, implementation);
            // The code is kept only in the Code property and never enters the message text.
            return new AuthenticationServiceOperationException(builder.ToString()) { ServiceName = name, ServiceOperation = operation, ServiceImplementation = implementation, Code = code };
        }

        /// <summary>
        /// Builds the authentication service operation exception.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="message">The message.</param>
        /// <param name="name">The name.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="implementation">The implementation.</param>
        /// <param name="inner">The inner.</param>
        /// <returns></returns>
        public static AuthenticationServiceOperationException BuildAuthenticationServiceOperationException(int code, string message, string name, string operation, string implementation, Exception inner)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0}; ServiceName={1}; ServiceOperation={2}; ImplementationClass={3}", message, name, operation, implementation);
            // This matches the builder above but keeps the cause as InnerException.
            return new AuthenticationServiceOperationException(builder.ToString(), inner) { ServiceName = name, ServiceOperation = operation, ServiceImplementation = implementation, Code = code };
        }
    }
}
