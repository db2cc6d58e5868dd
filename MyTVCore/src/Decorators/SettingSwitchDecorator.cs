/*
 * Extends a settings row with an on/off state for switch-type settings. The type still comes
 * through the base constructor.
 */
using MvvmCross.Commands;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Decorators
{
   public class SettingSwitchDecorator : SettingDecorator
   {
      bool isEnable;
      public bool IsEnable
      {
         get => isEnable;
         // Stored without a change notification, like the base class values.
         set => isEnable = value;
      }

      public SettingSwitchDecorator(SettingType settingType) : base(settingType)
      {
      }
   }
}
