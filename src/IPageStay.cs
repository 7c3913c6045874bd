/// <summary>
/// Pair of hooks called with a page name when that page begins and when it ends.
/// </summary>
public interface IPageStay
{
    void OnPageBegin(string pageName);

    void OnPageEnd(string pageName);
}
