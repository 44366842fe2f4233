/*
 * Wraps a filter as its type's full name plus a JSON string of its serialized properties.
 */
namespace ns.lib.common.query;

using Newtonsoft.Json;
using ns.lib.common.query.filter;

public class FmtFilter
{
    public string FilterName { get; set; }
    public string FormatValue { get; set; }

    /// <summary>
    /// 默认的构造函数
    /// 主要是用于 Newtonsoft.Json.JsonConvert.Deserialize使用
    /// </summary>
    public FmtFilter()
    {
    }

    public FmtFilter(IFilter flt)
    {
        // The full type name and the Newtonsoft.Json serialization of the filter together make up
        // its stored form.
        this.FilterName = flt.GetType().FullName;
        this.FormatValue = JsonConvert.SerializeObject(flt);
    }

    public FmtFilter(string filterName, string formatValue)
    {
        this.FilterName = filterName;
        this.FormatValue = formatValue;
    }

    /// <summary>
    /// 是否是合法的,为空就是不合法的
    /// 主要是用于外面调用时FmtFltArr的过滤
    /// </summary>
    public static bool IsLegal(FmtFilter fmtFlt)
    {
        if (null == fmtFlt)
        {
            return false;
        }

        // Both fields must be non-empty. A filter with a name but no formatted value fails this
        // check.
        return !string.IsNullOrEmpty(fmtFlt.FilterName) &&
               !string.IsNullOrEmpty(fmtFlt.FormatValue);
    }
}
