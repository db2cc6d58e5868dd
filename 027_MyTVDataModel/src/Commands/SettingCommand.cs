using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.Commands
{
    /// <summary>
    /// Adds no members beyond its constructor. All behaviour comes from AutoMapperCommand for
    /// Setting and DbSetting.
    /// </summary>
    public class SettingCommand : AutoMapperCommand<Setting, DbSetting>, ISettingCommand
    {
        public SettingCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
        }
    }
}
