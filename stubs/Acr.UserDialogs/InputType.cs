// Stand-in for Acr.UserDialogs' InputType (the package is not served).
namespace Acr.UserDialogs
{
    public enum InputType
    {
        Default,
        Name
    }
}
