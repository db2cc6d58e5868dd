/*
 * Describes one row of a settings list: its type, title, description, image path and command. The
 * constructor sets the type, and the caller fills the rest.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Decorators
{
   public class SettingDecorator : MvxNotifyPropertyChanged
   {
      SettingType _settingType;

      public SettingType SettingType
      {
         get => _settingType;
         // Setters here store values without raising PropertyChanged, so a binding sees a change
         // only when it reads again.
         set => _settingType = value;
      }

      string _title;

      public string Title
      {
         get => _title;
         set => _title = value;
      }

      string _description;

      public string Description
      {
         get => _description;
         set => _description = value;
      }

      IMvxCommand _command;

      public IMvxCommand Command
      {
         get => _command;
         set => _command = value;
      }

      string _imagePath;

      public string ImagePath
      {
         get => _imagePath;
         set => _imagePath = value;
      }

      /// <summary>
      /// Goes through the property setter. This has the same effect as writing the field, since the
      /// setter only stores the value.
      /// </summary>
      public SettingDecorator(SettingType settingType)
      {
         SettingType = settingType;
      }
   }
}
