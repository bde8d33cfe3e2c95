// Stand-in for Modern UI Pack (Michsky.UI.ModernUIPack) (author-modified fork; not in the tree): the author's
// CustomDropdown.ItemDropDownIcon.FromEnum, which fills a drop-down item from an item of a user enumeration (EnumSix).
namespace Michsky.UI.ModernUIPack
{
    public static class ItemDropDownIconExtensions
    {
        public static void FromEnum(this CustomDropdown.ItemDropDownIcon item, EnumSixItem enumItem)
        {
            item.itemName = enumItem.itemName;
            item.ID = enumItem.ID;
        }
    }
}
