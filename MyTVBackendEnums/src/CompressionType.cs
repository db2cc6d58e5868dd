/*
 * Names two compression kinds, Gzip and Xz, with explicit numbers.
 */
namespace MyTV.Backend.Enums {
    public enum CompressionType {
        Gzip = 0,
        Xz = 1,
    }
}
