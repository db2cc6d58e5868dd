/*
 * Shows programme information asynchronously from a ShowProgrammeDetailDecorator.
 */
using System.Threading.Tasks;
using MyTV.Core.Decorators;

namespace MyTV.Core.Contracts
{
    public interface IProgrammeDetail
    {
        Task ShowInfoAsync(ShowProgrammeDetailDecorator showProgrammeDetailDecorator);
    }
}
