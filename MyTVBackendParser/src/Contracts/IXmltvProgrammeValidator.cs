/*
 * Decides whether a programme is kept, judged against a given time.
 */
using System;
using MyTV.Backend.DataModel;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IXmltvProgrammeValidator
    {
        bool Validate(DbProgramme programme, DateTime dateTime);
    }
}
