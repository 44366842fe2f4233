namespace garsator.xdev.bt.Connector
{
    // builds the login request sent once the connector is ready
    public interface IXDevBleConnectorLogin
    {
        byte[] GetLoginReq();
    }
}
