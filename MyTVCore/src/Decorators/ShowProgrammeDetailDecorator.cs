/*
 * Carries one grid programme and three commands into the programme detail view: reminder, cancel
 * download and download.
 */
using MvvmCross.Commands;

namespace MyTV.Core.Decorators
{
   public class ShowProgrammeDetailDecorator
   {
      /// <summary>
      /// Every property of this class is write-only. Values are stored in fields that only code
      /// inside the class can read.
      /// </summary>
      EPGGridProgrammeDecorator programmeDecorator;
      public EPGGridProgrammeDecorator ProgrammeDecorator
      {
         set => programmeDecorator = value;
      }

      IMvxCommand doReminderRequestedCommand;
      public IMvxCommand DoReminderRequestedCommand
      {
         set => doReminderRequestedCommand = value;
      }

      IMvxCommand doCancelDownloadProgrammeCommand;
      public IMvxCommand DoCancelDownloadProgrammeCommand
      {
         set => doCancelDownloadProgrammeCommand = value;
      }

      IMvxCommand doDownloadProgrammeAsyncCommand;
      public IMvxCommand DoDownloadProgrammeAsyncCommand
      {
         set => doDownloadProgrammeAsyncCommand = value;
      }

      /// <summary>
      /// Nothing is set here. The programme and the commands stay null until assigned.
      /// </summary>
      public ShowProgrammeDetailDecorator()
      {
      }
   }
}
