/*
 * Status values: None, Processing, Processed, Error; None is the default.
 */
namespace MyTV.Backend.Enums
{
    public enum ProcessStatus
    {
        None = 0,
        Processing = 1,
        Processed = 2,
        Error = 3,
    }
}
