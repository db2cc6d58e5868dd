using System;
using System.Runtime.CompilerServices;
using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser.Validators
{
    public partial class XmltvProgrammeValidator : IXmltvProgrammeValidator
    {
        private const int MaxIndexableNameLength = 128;
        private const int MaxTitleLength = 512;

        /// <summary>
        /// Keeps a programme with a channel and a title that fit their columns, that ends after it
        /// starts, and that has not ended by dateTime.
        /// </summary>
        public bool Validate(DbProgramme programme, DateTime dateTime)
            => !string.IsNullOrWhiteSpace(programme.IndexableName) && programme.IndexableName.Length <= MaxIndexableNameLength
                && !string.IsNullOrWhiteSpace(programme.Title) && programme.Title.Length <= MaxTitleLength
                && programme.EndDate > programme.StartDate
                && programme.EndDate > dateTime;
    }
}
