using ns.garsator.@global.def;

namespace ns.protocol.xdev
{
    /// <summary>
    /// Model names come from XDevAppModelDef's table.
    /// </summary>
    public class DevModelInfo : XDevAppModelDef
    {
        /// <summary>
        /// Null for a model that is not in the table.
        /// </summary>
        public static string GetModelName(ushort model)
        {
            return DevAppModelDic.TryGetValue(model, out string name) ? name : null;
        }
    }
}
