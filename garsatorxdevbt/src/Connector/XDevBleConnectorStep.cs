namespace garsator.xdev.bt.Connector
{
    // connector step; the second name of each pair is the one the bind process uses
    public enum XDevBleConnectorStep
    {
        Stop = 0,
        Disconnected = Stop,
        Searching = 2,
        RetrievingDevice = Searching,
        Connecting = 3,
        DevGettingService = 4,
        GettingServices = DevGettingService,
        DevGettingChars = 5,
        GettingChars = DevGettingChars,
        DevOpenningIndicate = 6,
        OpeningIndicate = DevOpenningIndicate,
        ConnectorReady = 7,
        Connected = ConnectorReady,
        NetworkError = 10,
        Error = NetworkError,
    }
}
