using Microsoft.Extensions.DependencyInjection;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser.Installers
{
    public static class ParsersInstaller
    {
        /// <summary>
        /// A plain static method, not an extension method. It returns void, so calls cannot be
        /// chained.
        /// </summary>
        public static void Install(IServiceCollection serviceCollection)
        {
        }
    }
}
