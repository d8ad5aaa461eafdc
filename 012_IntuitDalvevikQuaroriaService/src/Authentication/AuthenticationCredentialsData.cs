using System;

namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    /// <summary>
    /// Contains authentication credentials
    /// </summary>
    public class AuthenticationCredentialsData
    {
        /// <summary>
        /// Password and answer start as empty strings. The question ID starts at -1, which
        /// HasSecurityQuestion reads as "no security question".
        /// </summary>
        private string myPassword = string.Empty;
        private string mySecurityAnswer = string.Empty;
        private int mySecurityQuestionID = -1;

        /// <summary>
        /// Constructor
        /// </summary>
		public AuthenticationCredentialsData()
		{
            // This repeats the field initializer, so a default instance always reports
            // HasSecurityQuestion as false.
            mySecurityQuestionID = -1;
		}

		/// <summary>
        /// Constructor
		/// </summary>
		/// <param name="password">password</param>
		/// <param name="securityAnswer">security answer</param>
		/// <param name="securityQuestionID">security question id</param>
        public AuthenticationCredentialsData(String password, String securityAnswer, int securityQuestionID )
        {
            // Values are stored as given with no checks. Passing -1 as the question ID gives the
            // same result as the default constructor for HasSecurityQuestion.
            myPassword = password;
            mySecurityAnswer = securityAnswer;
            mySecurityQuestionID = securityQuestionID;
        }

        /// <summary>
        /// Gets or sets password
        /// </summary>
        public string Password
        {
            get
            {
                return myPassword;
            }
            set
            {
                myPassword = value;
            }
        }

        /// <summary>
        /// Gets or sets security answer
        /// </summary>
        public string SecurityAnswer
        {
            get 
            { 
                return mySecurityAnswer;
            }
            set
            {
                mySecurityAnswer = value;
            }
        }

        /// <summary>
        /// Gets or sets security question id
        /// </summary>
        public int SecurityQuestionID
        {
            get
            { 
                return mySecurityQuestionID; 
            }
            set
            { 
                mySecurityQuestionID = value;
            }
        }

		/// <summary>
		/// Gets if authentication credentials has security question
		/// </summary>
		public bool HasSecurityQuestion
		{
			// Only -1 means "none". Any other value, including 0 or another negative number,
			// counts as having a security question.
			get
			{
				// in constructor we set securityquestionid to -1 it meaans we don't have one
				return mySecurityQuestionID != -1;
			}
		}
    }
}
