/*
 * Holds an indexable name and the programme decorators of one grid row. The caller sets both after
 * the empty constructor.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace MyTV.Core.Decorators
{
   public class EPGGridDecorator : MvxNotifyPropertyChanged
   {
      public string IndexableName { set; get; }
      public List<EPGGridProgrammeDecorator> ProgrammeDecorators { set; get; }

      public EPGGridDecorator()
      {
      }
   }
}
