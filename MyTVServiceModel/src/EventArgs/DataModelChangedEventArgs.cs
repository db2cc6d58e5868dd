namespace MyTV.ServiceModel.EventArgs
{
    // D - DATA MODEL CHANGED EVENT ARGS
    // -----------------------

    /// <summary>
    /// Raised by a command after it has written to the data model.
    /// </summary>
    public class DataModelChangedEventArgs : System.EventArgs
    {
    }
}
