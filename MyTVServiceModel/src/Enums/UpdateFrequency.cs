/*
 * Three implicit values; Daily is 0 and the default value.
 */
namespace MyTV.ServiceModel.Enums
{
    public enum UpdateFrequency
    {
        Daily,
        Weekly,
        Monthly
    }
}
