/*
 * Backs a contact form. Label texts come from the text provider on every read, and the summary,
 * description and email the user types are bound to plain properties. DoneCommand checks those
 * three fields, sends them to the service desk and then closes the screen. CloseCommand closes the
 * screen without sending anything. A blank field or a failed send shows an alert and leaves the
 * screen open with its fields intact.
 */
using MelviTra.Contracts.Core;
using MyTV.ServiceModel;
using MelviTra.RestService.Core;
using MyTV.Core.Enums;
using AutoMapper;
using MyTV.Core.Localization;
using Acr.UserDialogs;
using MyTV.RestService;
using MelviTra.ServiceDesk.Core;
using Humanizer;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MelviTra.Zipper.Core;
using MelviTra.NotificationService.Core;
using Microsoft.AppCenter.Crashes;
using MyTV.DataModel;
using MyTV.Backend.Parser;
using MyTV.Backend.Enums;
using MyTV.ServiceModel;
using MyTV.Backend.ServiceModel;
using MelviTra.Player.Core;
using MelviTra.ServiceModel.Core;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.ServiceDesk;
using MelviTra.Contracts.Core.AppInfo;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// Holds the ticket fields typed in by the user and can be closed through ICloseable.
	/// </summary>
	public class ServiceDeskViewModel : MvxNavigationViewModel, ICloseable
	{
		private readonly IServiceDesk serviceDesk;
		private readonly IMvxTextProvider textProvider;
		private readonly IUserDialogs userDialogs;

		#region Constructors

		public ServiceDeskViewModel(IServiceDesk serviceDesk, IMvxTextProvider textProvider, IUserDialogs userDialogs, IAppInfo appInfo)
		{
			this.serviceDesk = serviceDesk;
			this.textProvider = textProvider;
			this.userDialogs = userDialogs;
			// The app's version and build, as the phone shows them: 1.4.2 (45).
			this.SettingsAppVersion = $"{appInfo.Version} ({appInfo.BuildNumber})";
			// Closing goes through the inherited NavigationService, so this command and a
			// successful send both leave the screen the same way.
			this.CloseCommand = new MvxAsyncCommand(() => this.NavigationService.Close(this));
			this.DoneCommand = new MvxAsyncCommand(this.DoDoneCommandAsync);
		}

		#endregion

		#region Properties

		public IMvxCommand CloseCommand { get; }
		public IMvxCommand DoneCommand { get; }

		/// <summary>
		/// None of these labels is cached: each get asks the text provider again.
		/// </summary>
		public string SettingsName => this.textProvider.GetText("settings_contact_us_title");
		public string SettingsSummaryLabel => this.textProvider.GetText("summary");
		public string SettingsDescriptionHintText => this.textProvider.GetText("service_desk_description_hint");
		/// <summary>
		/// Every %s in the localized text is removed and the ends are trimmed, so a text such as
		/// "Version %s" becomes "Version".
		/// </summary>
		public string SettingsAppVersionLabel => this.textProvider.GetText("setttings_version_title").Replace("%s", string.Empty).Trim();
		public string SettingsDescriptionLabel => this.textProvider.GetText("service_desk_description");
		public string SettingsSenderLabel => this.textProvider.GetText("your_email");
		public string SettingsSenderHintText => this.textProvider.GetText("your_email_hint");

		/// <summary>
		/// Free-text fields bound to the view; DoneCommand refuses the request while one is empty.
		/// </summary>
		public string SettingsSummary { set; get; }
		public string SettingsDescription { set; get; }
		public string SettingsSender { set; get; }
		public string SettingsAppVersion { set; get; }

		#endregion

		#region Command handlers

		/// <summary>
		/// The first empty field is named to the user; a complete form is raised at the help desk
		/// on behalf of the sender, and the screen closes.
		/// </summary>
		private async Task DoDoneCommandAsync()
		{
			// The fields are checked in the order summary, description, sender, and only the first
			// blank one is reported. A null, empty or whitespace-only value counts as blank, so
			// for example "   " in the summary is refused.
			var error = string.IsNullOrWhiteSpace(this.SettingsSummary) ? "error_servicedesk_empty_summary"
				: string.IsNullOrWhiteSpace(this.SettingsDescription) ? "error_servicedesk_empty_description"
				: string.IsNullOrWhiteSpace(this.SettingsSender) ? "error_servicedesk_empty_sender"
				: null;
			if (error != null)
			{
				// The method waits for the alert before returning, so the screen stays open for
				// the user to correct the field.
				await this.userDialogs.AlertAsync(this.textProvider.GetText(error));
				return;
			}

			try
			{
				// The arguments go in the order sender, summary, description. With
				// CancellationToken.None, the request cannot be cancelled from here.
				await this.serviceDesk.CreateRequestAsync(this.SettingsSender, this.SettingsSummary, this.SettingsDescription, CancellationToken.None);
			}
			catch (Exception)
			{
				// Any exception from the send ends in this single generic alert and a return. The
				// screen stays open, so the user can try again without retyping.
				await this.userDialogs.AlertAsync(this.textProvider.GetText("error_servicedesk_issue_creation"));
				return;
			}

			// This line is reached only after CreateRequestAsync completes without throwing.
			await this.NavigationService.Close(this);
		}

		#endregion
	}
}
