/*
 * Extends the IQuery<Setting> contract with one asynchronous lookup that returns a single Setting
 * for a given SettingType, cancellable through an optional token.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.Contracts
{
    public interface ISettingQuery: IQuery<Setting>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Setting> GetBySettingTypeAsync(SettingType settingType, CancellationToken token = default);
    }
}
