/*
 * An implementer offers an on-boarding guide: its identifier, whether it shows manually, and an
 * asynchronous show call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.Contracts
{
    public interface ISupportsOnBoarding
    {
        string OnBoardingIdentifier { get; }
        bool ShowManually { get; }
        Task ShowOnBoardingGuideAsync(CancellationToken token = default);
    }
}
