/*
 * Connects the iOS document menu to a caller's callback. When the menu supplies a document picker,
 * handlers are attached to it and it is presented on the given view controller. A pick of one or
 * more URLs becomes a list of file-system paths that is passed to the callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Core.FileSystem;
using Acr.UserDialogs;
using MvvmCross;
using UIKit;

namespace MelviTra.FileSystem.iOS
{
    public class LocalFilePicker : IFilePicker
    {
        private readonly IFilePickerConfig config;
        private readonly IFileSystem fileSystem;
        private readonly IUserDialogs userDialogs;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LocalFilePicker(IFilePickerConfig config, IFileSystem fileSystem, IUserDialogs dialogs)
        {
            this.config = config;
            this.fileSystem = fileSystem;
            this.userDialogs = dialogs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickerMenuOnDidPickDocumentPicker(UIDocumentMenuDocumentPickedEventArgs args, UIViewController vc, Action<IEnumerable<String>> actions)
        {
            // Both handlers are attached before the picker is presented, so a pick made in it
            // reaches the callback.
            args.DocumentPicker.DidPickDocumentUrls += (s, e) => this.DocumentPickerOnDidPickDocumentAtUrls(e, actions);
            args.DocumentPicker.DidPickDocument += (s, e) => this.DocumentPickerOnDidPickDocument(e, actions);
            vc.PresentViewController(args.DocumentPicker, true, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DocumentPickerOnDidPickDocument(UIDocumentPickedEventArgs args, Action<IEnumerable<String>> actions)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DocumentPickerOnDidPickDocumentAtUrls(UIDocumentPickedAtUrlsEventArgs e, Action<IEnumerable<String>> action)
        {
            List<String> strings = new List<String>();
            foreach (Foundation.NSUrl url in e.Urls)
            {
                strings.Add(url.Path);
            }

            // The callback runs once per pick with the paths in the order of e.Urls; an empty Urls
            // array yields an empty list.
            action(strings);
        }
    }
}
