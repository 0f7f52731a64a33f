namespace MetroGraphicsPackage.MetroService
{
    public class CheckForUpdatesRequest { }
    public class CheckForUpdatesResponse { }
    public class MetroStudioServiceSoapClient
    {
        public string CheckForUpdates(string version) { return null; }
    }
}
