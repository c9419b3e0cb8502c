// Stand-in for UniWebView's UniWebViewEdgeInsets: written from its callers in src/; the space
// kept free around a web view.
/// <summary>
/// Space, in points, between each screen edge and the web view.
/// </summary>
public class UniWebViewEdgeInsets
{
    /// <summary>Space above.</summary>
    public int top;

    /// <summary>Space on the left.</summary>
    public int left;

    /// <summary>Space below.</summary>
    public int bottom;

    /// <summary>Space on the right.</summary>
    public int right;

    /// <summary>
    /// Insets in the order top, left, bottom, right.
    /// </summary>
    public UniWebViewEdgeInsets(int top, int left, int bottom, int right)
    {
        this.top = top;
        this.left = left;
        this.bottom = bottom;
        this.right = right;
    }
}
