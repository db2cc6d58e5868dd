/*
 * Pairs a tab title with an MvvmCross command, both kept through write-only properties.
 */
using MyTV.Core.Enums;
using MvvmCross.Commands;

namespace MyTV.Core.Models
{
    public class MenuTab
    {
        private string title;
        private IMvxCommand command;

        public string Title { set => title = value; }
        public IMvxCommand Command { set => command = value; }
    }
}
