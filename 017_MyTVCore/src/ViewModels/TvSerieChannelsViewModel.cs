using System.Collections.Defaults;
using System.Linq;
using MvvmCross.Commands;
using MyTV.Backend.Enums;
using MyTV.Backend.Framework.Extensions;
using MyTV.Backend.Parser;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Decorators;
using MyTV.RestService.Backend.Request;
using MyTV.ServiceModel;
using MelviTra.Exceptions;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class TvSerieChannelsViewModel : BaseChannelsViewModel<TvSerieChannelDecorator>
    {
        #region Public methods

        public override void Prepare(Section section)
        {
            // The text must contain a ';'. The part after the first ';' becomes the title, up to
            // the next ';'. Text without a ';' throws.
            Title = section.GetText(Language.LanguageCode, $"m3u_{section.Language}_category_name").Split(';')[1];
            // All entries come back in a single page of int.MaxValue size. Each distinct,
            // non-blank group-title becomes one decorator, kept in first-seen order, and its
            // command captures that category.
            Decorators = BackendManagerService.GetSections(section.Id, null, BackendManagerService.DefaultPage, int.MaxValue)
                .Ok
                .Where(attribute => !string.IsNullOrWhiteSpace(attribute.GetExtension("group-title")))
                .Select(attribute => attribute.GetExtension("group-title")).Distinct()
                .Select(category => new TvSerieChannelDecorator(null, category)
                {
                    DoChannelsCommand = new MvxAsyncCommand(() => DoBackendCommand(category))
                })
                .ToList();
            // Only the three known categories set Columns. Any other value leaves Columns as it
            // was.
            switch (section.GridColumnCategories)
            {
                case (int)GridColumnCategory.Small:
                    // Every entry is a factory, so each call builds a new GridColumn.
                    Columns = new GridDefaults(() => new GridColumn(Idiom.Watch, 1),
                        () => new GridColumn(Idiom.Watch, 1).Phone(2, 1).Tablet(3, 1),
                        () => new GridColumn(Idiom.Watch, 2).Phone(2, 2).Tablet(3, 2),
                        () => new GridColumn(Idiom.Watch, 3).Phone(2, 3).Tablet(3, 3));
                    break;
                case (int)GridColumnCategory.Medium:
                    Columns = new GridDefaults(() => new GridColumn(Idiom.Watch, 1),
                        () => new GridColumn(Idiom.Watch, 1).Phone(1, 1).Tablet(2, 1),
                        () => new GridColumn(Idiom.Watch, 2).Phone(1, 2).Tablet(3, 2),
                        () => new GridColumn(Idiom.Watch, 3).Phone(1, 3).Tablet(3, 3));
                    break;
                case (int)GridColumnCategory.Large:
                    Columns = new GridDefaults(() => new GridColumn(Idiom.Watch, 1),
                        () => new GridColumn(Idiom.Watch, 1).Phone(1, 1).Tablet(1, 1),
                        () => new GridColumn(Idiom.Watch, 2).Phone(1, 2).Tablet(1, 2),
                        () => new GridColumn(Idiom.Watch, 3).Phone(1, 3).Tablet(1, 3));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The list is only dropped when the view is finishing. A view that is rebuilt without
        /// finishing keeps its decorators without a reload.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
                Decorators = null;
        }

        #endregion

        #region Private methods

        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            
        }

        #endregion
    }
}
