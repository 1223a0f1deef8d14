/*
 * Thrown when cloud sign-in yields no token or a drive rejects the saved one. Both constructors
 * share the same message.
 */
using System;

namespace Mediadl.Cloud.Exceptions
{
    public class CloudAuthenticateException : Exception
    {
        public CloudAuthenticateException() : base("Cloud sign-in failed.")
        {
        }

        public CloudAuthenticateException(Exception innerException) : base("Cloud sign-in failed.", innerException)
        {
        }
    }
}
