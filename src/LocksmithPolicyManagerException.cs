using System;

namespace PolicyManager
{
    /// <summary>
    /// PolicyManager exceptions.
    /// </summary>
    public class LocksmithPolicyManagerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the LocksmithPolicyManagerException class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public LocksmithPolicyManagerException(string message) : base(message)
        {
        }
    }
}
