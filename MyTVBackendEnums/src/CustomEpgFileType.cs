/*
 * Tells apart two custom EPG file kinds: Xmltv and CrossEpgSource.
 */
namespace MyTV.Backend.Enums {
    public enum CustomEpgFileType {
        Xmltv = 0,
		CrossEpgSource = 1,
	}
}
