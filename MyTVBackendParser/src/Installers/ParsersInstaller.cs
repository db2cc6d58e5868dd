/*
 * Registers each parser, resolver and validator as a singleton, so one shared instance serves the
 * whole container. XmltvParser gets both XMLTV sub-parsers injected, and each sub-parser gets its
 * validator.
 */
using Microsoft.Extensions.DependencyInjection;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.Parser.Validators;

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
            serviceCollection.AddSingleton<IM3UTypeResolver, M3UTypeResolver>();
            // Both playlist parsers share the IM3UParser service. M3UParserResolver receives them
            // together as an IEnumerable and picks one by M3UType. Resolving a single IM3UParser
            // directly yields the later registration, M3UPlusParser.
            serviceCollection.AddSingleton<IM3UParser, M3UParser>();
            serviceCollection.AddSingleton<IM3UParser, M3UPlusParser>();
            serviceCollection.AddSingleton<IM3UParserResolver, M3UParserResolver>();
            serviceCollection.AddSingleton<ISerieParser, SerieParser>();
            serviceCollection.AddSingleton<INameParser, NameParser>();
            serviceCollection.AddSingleton<IXmltvChannelValidator, XmltvChannelValidator>();
            serviceCollection.AddSingleton<IXmltvProgrammeValidator, XmltvProgrammeValidator>();
            serviceCollection.AddSingleton<IXmltvChannelParser, XmltvChannelParser>();
            serviceCollection.AddSingleton<IXmltvProgrammeParser, XmltvProgrammeParser>();
            serviceCollection.AddSingleton<IXmltvParser, XmltvParser>();
            serviceCollection.AddSingleton<ICrossEpgSourceParser, CrossEpgSourceParser>();
        }
    }
}
