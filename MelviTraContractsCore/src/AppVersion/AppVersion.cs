namespace MelviTra.Contracts.Core.AppVersion
{
    /// <summary>
    /// The app's version as the user sees it, such as "1.4.2".
    /// </summary>
    public class AppVersion
    {
        public AppVersion(string value)
        {
            this.Value = value;
        }

        public string Value { get; }

        public override string ToString() => this.Value;
    }
}
