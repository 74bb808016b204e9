/*
 * Severity ranks for Logger; a higher value is more severe.
 */
namespace CyneTo
{
    public enum TraceLevel
    {
        ERROR_LEVEL = 3,
        WARNING_LEVEL = 2,
        INFO_LEVEL = 1,
        DEGUG_LEVEL = 0
    }
}
