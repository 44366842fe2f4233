// Stands in for the cloud service: the model names the wave tables are keyed by.
using ns.garsator.global.def;

namespace elsalin.Server
{
    public class ModelName : XDevAppModelDef
    {
        public static string Of(ushort model)
        {
            string name;
            return DevAppModelDic.TryGetValue(model, out name) ? name : null;
        }
    }
}
