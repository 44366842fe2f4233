/*
 * Holds a device GId and its Name; unlike most classes here, it does not derive from EventArgs.
 */
namespace garsator.app.elsalin.Data.Args
{
    public class XDevStaticInfoEventArgs
    {
        public XDevStaticInfoEventArgs(string gId, string name)
        {
            GId = gId;
            Name = name;
        }

        public string GId { get; set; }
        public string Name { get; set; }
    }
}
