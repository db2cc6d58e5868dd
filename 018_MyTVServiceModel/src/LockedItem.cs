namespace MyTV.ServiceModel
{
    /// <summary>
    /// Refers to the locked entity only through its URN string.
    /// </summary>
    public class LockedItem : BaseServiceModel
    {
        private string _entityUrn;

        // P - PROPERTIES
        // -----------------------

        public string EntityUrn { set => _entityUrn = value; }
    }
}
