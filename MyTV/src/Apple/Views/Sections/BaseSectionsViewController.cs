/*
 * Base controller for a tab that lists sections in a full-screen table. LoadView builds the root
 * view and the table and feeds the table from the view model's Sections. ViewDidLoad then binds
 * the title and loading state first and adds and constrains the table second. Both of those steps
 * are virtual, so subclasses can extend them, and an override that skips the base SetupConstraints
 * leaves the table outside the view hierarchy.
 */
using MyTV.Apple.Views.Sections.Cells;
using MelviTra.Components.Apple.TableView.Sources;
using MelviTra.Components.Apple.Views.Cells;
using MelviTra.Contracts.Core.Localizations;
using MyTV.Core.ViewModels;
using MyTV.Core.Constants;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Views;
using UIKit;

namespace MyTV.Apple.Views.Sections
{
    public abstract class BaseSectionsViewController<TModel> : MvxViewController<TModel>
        where TModel : BaseSectionsViewModel
    {
        private UITableView tableView;
        private LoadableEntityTableViewSource tableViewSource;

        public override void LoadView()
        {
            View = new UIView
            {
                BackgroundColor = Color.Background,
            };

            tableView = new UITableView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                RowHeight = SectionCell.RowHeight,
                SeparatorColor = Color.CellSeparator,
                BackgroundColor = Color.Background,
            };

            // Rows are built with the section cell binder. The empty state's callback does
            // nothing.
            tableViewSource = new LoadableEntityTableViewSource(
                tableView,
                new SectionCell.Binder(),
                new EmptyState(() => { })
            )
            {
                // The source is given the Sections collection directly, so rows come from that
                // collection and not from a binding.
                ItemsSource = ViewModel.Sections
            };

            tableView.Source = tableViewSource;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            SetupBindings();
            SetupConstraints();
        }

        protected virtual void SetupConstraints()
        {
            // The table is added here rather than in LoadView. It is pinned to the root view's
            // edges, not to the safe area.
            View.AddSubview(tableView);

            NSLayoutConstraint.ActivateConstraints(new[]
            {
                tableView.TopAnchor.ConstraintEqualTo(View.TopAnchor),
                tableView.BottomAnchor.ConstraintEqualTo(View.BottomAnchor),
                tableView.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor),
                tableView.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor)
            });
        }

        protected virtual void SetupBindings()
        {
            var bindings = this.CreateBindingSet<BaseSectionsViewController<TModel>, TModel>();

            bindings.Bind(this)
                .For(v => v.Title)
                .To(vm => vm.Title);

            // Binds the view model's LoadableEntity to the source's LoadableEntity, so the source
            // follows the loading state.
            bindings.Bind(tableViewSource)
                .For(s => s.LoadableEntity)
                .To(vm => vm.LoadableEntity);

            bindings.Apply();
        }
    }
}
