/*
 * Enumerations for command-line argument handling. They cover error codes from 12000, internal
 * ones from 12100, the type an argument's value holds, and how many values an argument expects.
 */
namespace calravia.common.utils.commandline
{
    public enum ArgumentErrorCodes
    {
        DefaultArgValuesNotFound = 12000,
        DefaultArgValuesLoadError = 12001,
        ExpectedStringArgument = 12002,
        ExpectedStringsArgument = 12003,
        ExpectedIntegerArgument = 12004,
        ExpectedBooleanArgument = 12005,
        ExpectedArgumentSet = 12006,
        ExpectedArgumentWithPrefix = 12007,
        UnexpectedArgument = 12008,
        ExpectedMandatoryValueForArgument = 12009,
        ExpectedDefaultArgKey = 12010,
        WrongUsage = 12011,
        InternalError = 12100,
        InternalSemanticError = 12101
    }

    public enum ArgumentType
    {
        STRING = 0,
        INTEGER = 1,
        BOOLEAN = 2,
        STRING_ARRAY = 3
    }

    public enum ArgumentValueExpected
    {
        NONE = 0,
        ONE_MANDATORY = 1,
        ONE_OPTIONAL = 2,
        ONE_OR_MORE = 3
    }
}
