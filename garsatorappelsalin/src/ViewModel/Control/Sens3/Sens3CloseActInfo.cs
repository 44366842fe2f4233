/*
 * Data holder that pairs a close-action code byte with a name and description; the constructor
 * sets all three, and each property stays publicly settable.
 */
namespace garsator.app.elsalin.ViewModel.Control.Sens3
{
    public class Sens3CloseActInfo
    {
        public byte Act { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }


        public Sens3CloseActInfo(byte act, string name, string desc)
        {
            Act = act;
            Name = name;
            Desc = desc;
        }
    }
}
