using MySQL.Utilities.SysUtils;

namespace WexInstaller.Core
{
  /// <summary>
  /// Receives the progress and the result of a chained setup program.
  /// </summary>
  public interface IProgressObserver
  {
    void OnProgress(byte progress);
    void Finished(Win32.HRESULT result);
  }
}
