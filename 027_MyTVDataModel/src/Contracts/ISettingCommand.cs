namespace MyTV.DataModel.Contracts
{
    using MyTV.ServiceModel;

    /// <summary>
    /// Writes settings; one setting a type.
    /// </summary>
    public interface ISettingCommand : ICommand<Setting>
    {
    }
}
