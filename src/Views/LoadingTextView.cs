/*
 * A view with no members of its own beyond those of BaseUIView.
 */
namespace MTD.Views
{
    public class LoadingTextView : BaseUIView
    {
    }
}
