using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.Commands
{
    /// <summary>
    /// Adds no members. All behaviour comes from AutoMapperCommand for Setting and DbSetting.
    /// </summary>
    public class SettingCommand : AutoMapperCommand<Setting, DbSetting>, ISettingCommand
    {
    }
}
