/*
 * Lists custom EPG refresh intervals plus TurnOff, each explicitly numbered.
 */
namespace MyTV.Backend.Enums {
    public enum CustomEpgRefreshRate {
        Daily = 0,
        TwelveHours = 1,
        SeventyTwoHours = 2,
        Weekly = 3,
		Monthly = 4,
		TurnOff = 5,
	}
}
