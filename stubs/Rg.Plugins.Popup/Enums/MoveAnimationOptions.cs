// Stand-in for Rg.Plugins.Popup's MoveAnimationOptions (the package is not served): where a popup
// comes in from and goes out to.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}
