using System;
using System.Net;

namespace WexInstaller.Core
{
  /// <summary>
  /// Sets up the proxy that every download of the installer goes through.
  /// </summary>
  public static class NetworkUtilities
  {
    /// <summary>
    /// True when the system proxy is used for the first update URL.
    /// </summary>
    public static bool IsProxyActive
    {
      get
      {
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        if (proxy == null || InstallerConfiguration.UpdateURLs.Count == 0)
          return false;
        Uri uri = new Uri(InstallerConfiguration.UpdateURLs[0].URL);
        return !proxy.IsBypassed(uri);
      }
    }

    public static void InitiateNetworkConfiguration()
    {
      try
      {
        IWebProxy proxy = WebRequest.GetSystemWebProxy();
        proxy.Credentials = CredentialCache.DefaultCredentials;
        WebRequest.DefaultWebProxy = proxy;
        Logger.LogInformation(string.Format("Network configuration done, proxy active: {0}.", IsProxyActive));
      }
      catch (Exception ex)
      {
        Logger.LogException(ex);
      }
    }
  }
}
