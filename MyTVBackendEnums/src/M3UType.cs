/*
 * Two M3U kinds; Legacy is zero, so it is the default.
 */
namespace MyTV.Backend.Enums {
    public enum M3UType {
        Legacy = 0,
        Plus = 1,
    }
}
