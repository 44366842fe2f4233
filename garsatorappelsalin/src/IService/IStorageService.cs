/*
 * String key-value storage; both config caches pass "" as defaultVa and treat an empty result as
 * nothing stored.
 */
namespace garsator.app.elsalin.IService
{
    /// <summary>
    /// 长效存储服务接口
    /// </summary>
    public interface IStorageService
    {
        void SetValue(string key, string va);

        string GetValue(string key, string defaultVa);

        void ClearValue(string key);
    }
}
