/*
 * A record naming one locked entity by its URN string.
 */
namespace MyTV.ServiceModel
{
    public class LockedItem : BaseServiceModel
    {
        private string _entityUrn;

        // P - PROPERTIES
        // -----------------------

        public string EntityUrn { get => _entityUrn; set => _entityUrn = value; }
    }
}
