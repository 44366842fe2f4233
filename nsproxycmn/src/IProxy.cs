/*
 * Contract for a proxy's lifecycle calls and its connection checks.
 */
namespace ns.proxy.cmn
{
    public interface IProxy
    {
        bool Initialize();
        void Start();
        void Stop();
        bool IsConnected();
        bool IsDisconnected();
    }
}
