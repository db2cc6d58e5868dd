using System;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;
using MyTV.RestService.Model;
using TalviVan.ServiceModel.Common;
using System.Dynamic;
using MyTV.Core.Extensions;
using MyTV.DataModel.Sync;
using MyTV.ServiceModel.Backend;
using MyTV.Core.Contracts;
using MyTV.Backend.Parser.Common.Get;
using MyTV.Backend.ServiceModel;
using MoreLinq.Extensions;
using MyTV.Core.Decorators;
using TalviVan.DataModel;
using Humanizer;
using MyTV.Core.Models;

namespace MyTV.Core.ViewModels
{
	public class EPGGridViewModel : BaseDownloadProgrammeViewModel<Section>, ILoadableViewModel
	{
		public event EventHandler OnSetup;
		public event EventHandler SetupCompleted;

		public event EventHandler LoadCompleted;
		public event EventHandler<EPGGridProgrammeDecorator> ReminderRequested;

		public override void Prepare(Section parameter)
		{
			// Raised before base.Prepare, so handlers run before the section reaches the base
			// class.
			OnSetup?.Invoke(this, null);

			base.Prepare(parameter);
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			// Once detached, SetupCompleted is no longer raised for the destroyed view.
			gridService.DataModelChanged -= OnDataModelChanged;
		}

		private void OnDataModelChanged(object sender, EventArgs e)
		{
			// Every data model change raises SetupCompleted with null arguments.
			SetupCompleted?.Invoke(this, null);
		}
	}
}
