// Stand-in for Acr.UserDialogs' ToastPosition (the package is not served).
namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Bottom,
        Top
    }
}
