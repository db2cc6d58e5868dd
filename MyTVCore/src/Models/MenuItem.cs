/*
 * Plain mutable holder for one menu entry: each property reads and writes its own backing field
 * with no validation, so null or empty values are stored exactly as given.
 */
using MyTV.Core.Enums;
using MvvmCross.Commands;
using System.ComponentModel;

namespace MyTV.Core.Models
{
    /// <summary>
    /// Describes one menu entry by its title, description, image path, MenuItemGroup and bound
    /// command.
    /// </summary>
    public class MenuItem
    {
        private string title;
        private string description;
        private string imagePath;
        private MenuItemGroup menuItemGroup;
        private IMvxCommand command;

        public string Title { get => title; set => title = value; }
        public string Description { get => description; set => description = value; }
        public string ImagePath { get => imagePath; set => imagePath = value; }
        public MenuItemGroup MenuItemGroup { get => menuItemGroup; set => menuItemGroup = value; }
        /// <summary>
        /// Command stays null until assigned; nothing in this class runs it.
        /// </summary>
        public IMvxCommand Command { get => command; set => command = value; }
    }
}
