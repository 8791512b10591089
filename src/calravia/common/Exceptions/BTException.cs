using System;

using calravia.common.utils;

namespace calravia.common.Exceptions
{
    /// <summary>
    /// The library's exception: an error code and the enum type whose member names that code.
    /// </summary>
    public class BTException : Exception
    {
        public int ErrorCode { get; private set; }
        public Type ErrorEnumType { get; private set; }

        public BTException(string message)
            : this((int)ErrorCodes.undefined, message)
        {
        }

        public BTException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
            ErrorEnumType = typeof(ErrorCodes);
        }

        public BTException(int errorCode, Type errorEnumType)
            : this(errorCode, new string[0], errorEnumType)
        {
        }

        public BTException(int errorCode, string arg, Type errorEnumType)
            : this(errorCode, new string[] { arg }, errorEnumType)
        {
        }

        /// <summary>
        /// The message is the member name of errorCode in errorEnumType, or its digits when the
        /// enum has no such member, followed by the arguments.
        /// </summary>
        public BTException(int errorCode, string[] args, Type errorEnumType)
            : base((Enum.GetName(errorEnumType, errorCode) ?? errorCode.ToString()) + (args.Length > 0 ? ": " + string.Join(", ", args) : ""))
        {
            ErrorCode = errorCode;
            ErrorEnumType = errorEnumType;
        }
    }
}
