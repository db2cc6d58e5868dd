/*
 * Table cell whose poster image closes the detail screen when it is tapped once.
 */
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Commands;

namespace MyTV.iOS.Views.Details
{
	public partial class VodChannelCloseTableViewCell : MvxTableViewCell
	{
		/// <summary>
		/// The command is not stored. The setter binds the poster's single-tap recognizer to the
		/// view model's CloseCommand.
		/// </summary>
		public IMvxCommand CloseCommand { set => PosterImageView.GetTapGestureRecognizer(numberOfTapsRequired: 1)?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.CloseCommand).Apply(); }

		public override void UpdateConstraints()
		{
			if (!constraintsSet)
			{
				PosterImageView.AscPlaneShowOffSceenTop();
				constraintsSet = true;
			}
			base.UpdateConstraints();
		}

		private void Setup()
		{
		}
	}
}
