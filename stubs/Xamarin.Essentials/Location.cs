// Stand-in for Xamarin.Essentials' Location (its served netstandard build throws for every
// member, which are the phone's); the app never reads a location's members.
namespace Xamarin.Essentials
{
    public class Location
    {
    }
}
