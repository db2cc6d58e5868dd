/*
 * Declares the iOS device-info type. It adds nothing to BaseDeviceInfo, so all of its behaviour
 * comes from that base class.
 */
using MelviTra.DeviceInfo.Apple;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.iOS.Services.Push;
using UIKit;
using CoreTelephony;
using MelviTra.ServiceModel.Core.Behaviours;
using MelviTra.Contracts.Backend;
using MyTV.Core.ViewModels.Menu;
using MyTV.Core.Services.Vod;
using MyTV.Core.Services.VodChannels;
using MyTV.Core.Services.VodChannelOfflines;
using MyTV.Core.Services.Recents;
using MyTV.Core.Services.EpgChannels;
using MyTV.Core.Services.Epgchannelloves;
using MyTV.Core.Services.Playouts;
using MyTV.RealtimeService.Services;
using MelviTra.Contracts.Core;

namespace MyTV.iOS
{
	public class DeviceInfo : BaseDeviceInfo
	{
	}
}
