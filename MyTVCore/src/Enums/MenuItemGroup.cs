/*
 * Two groups a menu item can belong to: primary and secondary.
 */
namespace MyTV.Core.Enums
{
    public enum MenuItemGroup
    {
        Primary,
        Secondary
    }
}
