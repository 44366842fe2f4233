using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.cmn.res.proxy
{
    /// <summary>
    /// Response carrying an access key and a list of strings; neither property has a JSON name
    /// attribute, so the C# names are used in JSON.
    /// </summary>
    public class GetProxyInfoRes : GarsatorItem
    {
        public string AccessKey { get; set; }


        public List<string> TransList { get; set; }


        public GetProxyInfoRes()
        {

        }
    }
}
