namespace WexInstaller.Core
{
  /// <summary>
  /// What the chained installer runs: a package file to install, or the product code of an
  /// installed product to change or remove, with the properties of its command line.
  /// </summary>
  public class PackageParameters
  {
    public PackageParameters(string path, InstallAction action)
    {
      Path = path;
      Action = action;
    }

    public string Path { get; private set; }
    public InstallAction Action { get; private set; }
    public string CommandLine { get; set; }
  }
}
