/*
 * Names client device platforms; Unknown is zero, so it is the default.
 */
namespace MyTV.Backend.Enums {
    public enum DeviceType {
        Unknown = 0,
		Ios = 1,
		Tvos = 2,
		Android = 3,
		AndroidTv = 4,
	}
}
