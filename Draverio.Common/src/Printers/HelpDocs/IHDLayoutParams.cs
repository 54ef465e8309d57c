/*
 * Help document page layout settings. These are top and bottom toggles, an alternative bottom
 * flag, two left and two right top texts, three bottom texts and a page split level.
 */
namespace Draverio.Common.Printers.HelpDocs
{
    public interface IHDLayoutParams
    {
        bool UsedPageTop { get; set; }
        bool UsedPageBottom { get; set; }
        bool PageBottomAlternative { get; set; }
        string PageTopLeftText0 { get; set; }
        string PageTopLeftText1 { get; set; }
        string PageTopRightText0 { get; set; }
        string PageTopRightText1 { get; set; }
        string PageBottomLeftText { get; set; }
        string PageBottomMiddleText { get; set; }
        string PageBottomRightText { get; set; }
        int PageSplitLevel { get; set; }
    }
}
