/*
 * Generic event data pairing a GId with a nullable struct value of type T.
 */
namespace garsator.app.elsalin.Data.Args
{
    public class DevGIdTStruEventArgs<T> where T : struct
    {
        public string GId { get; set; }
        public T? Data { get; set; }
    }
}
