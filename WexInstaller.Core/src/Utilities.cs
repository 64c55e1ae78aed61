using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using WexInstaller.Core;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using System.Security.Principal;

namespace WexInstaller.Core
{
  public class Utilities
  {
    public static int CurrentDPI
    {
      get
      {
        using (var control = new Control())
        using (var g = control.CreateGraphics())
        {
          return (int)g.DpiX;
        }
      }
    }

    /// <summary>
    /// Left-pads the shorter string with zeros so that digit strings of different lengths compare
    /// by value. For example "9" and "10" become "09" and "10", and "09" sorts first. Neither
    /// string may be null.
    /// </summary>
    public static int CompareAsNumbers(string s1, string s2)
    {
      // first pad them out
      if (s1.Length < s2.Length)
        s1 = s1.PadLeft(s2.Length, '0');
      if (s2.Length < s1.Length)
        s2 = s2.PadLeft(s1.Length, '0');
      return s1.CompareTo(s2);
    }

    /// <summary>
    /// Splits on dots and turns each portion into a number, so the input must have at most four
    /// portions. A trailing letter on a portion is not kept in that portion. It becomes an offset
    /// that is added to the next portion, or to the fourth field when nothing follows.
    /// </summary>
    public static Version NormalVersion(string version)
    {
      string[] portions = version.Split(new char[] { '.' });
      int[] versionValues = new int[4];
      int i = 0;
      double nextval = 0;
      foreach (string portion in portions)
      {
        // Only the first run of digits and one optional letter right after it are read. Anything
        // else in the portion is ignored, and a portion with no digits counts as 0.
        var parser = new Regex("(?<number>\\d+)(?<alpha>[a-zA-Z]?)");
        var match = parser.Match(portion);
        versionValues[i] = 0;
        if (match.Success)
        {
          int.TryParse(match.Groups["number"].Value, out versionValues[i]);
          versionValues[i] += Convert.ToInt32(nextval);
          nextval = 0;
          string v = match.Groups["alpha"].Value;
          char c;
          // The letter offset comes from comparing the lowercased letter with 'z' and adding 26.
          // It is kept in nextval until the next portion or the end.
          if (v != string.Empty && v.Length == 1 && char.TryParse(v, out c))
            nextval = char.ToLower(c).CompareTo('z') + 26;
        }
        i++;
      }
      for (int j = i; j < versionValues.Length; j++)
        versionValues[j] = 0;
      // A letter on the last portion has no next portion to go into. It fills the first unused
      // field, or bumps the fourth field when all four are already used.
      if (nextval != 0)
      {
        if (i < 4) versionValues[i] = Convert.ToInt32(nextval);
        else versionValues[3]++;
      }
      // A negative field is folded into the field before it and then reset to 0. Only the major
      // field is clamped at 0, so the Version constructor never gets a negative value.
      for (int j = 3; j > 0; j--)
        if (versionValues[j] < 0)
        {
          versionValues[j - 1] += versionValues[j];
          versionValues[j] = 0;
        }
      if (versionValues[0] < 0) versionValues[0] = 0;
      return new Version(versionValues[0], versionValues[1], versionValues[2], versionValues[3]);
    }

    /// <summary>
    /// Scales the new font size down to default values from screen DPI settings
    /// This to account for Web Installer's font clarity issues
    /// </summary>
    /// <param name="originalSize"></param>
    /// <param name="dpi"></param>
    /// <returns></returns>
    public static float ScaleTo(float originalSize, float dpi)
    {
      // Converts a size chosen at 96 DPI back for the current DPI. For example, 12pt at 120 DPI
      // gives 12 * 96 / 120 = 9.6pt.
      return (originalSize * 96f) / dpi;
    }

    /// <summary>
    /// Applies the ScaleFontToScreen to a user control and
    /// its children
    /// </summary>
    /// <param name="control"></param>
    public static void ScaleControlFont(Control control)
    {
      // Home grown designer surface doesn't play well with font scaling
      // TextBoxBase with Multiline=true also doesn't play well with this
      if (control is TextBoxBase || control is TabControl) return;

      // CurrentDPI builds a new Control and Graphics on every call, and this runs once for each
      // control in the tree.
      control.Font = new Font(control.Font.FontFamily,
                            ScaleTo(control.Font.Size, CurrentDPI),
                            control.Font.Style,
                            control.Font.Unit);

      foreach (Control sub in control.Controls)
        ScaleControlFont(sub);
    }

    /// <summary>
    /// Gives every control in the tree its own Font object, so it no longer picks up its parent's
    /// font through the ambient property.
    /// </summary>
    public static void MakeFontsNonAmbient(Control control)
    {
      control.Font = new Font(control.Font.FontFamily, control.Font.Size, control.Font.Style, control.Font.Unit);
      foreach (Control sub in control.Controls)
        MakeFontsNonAmbient(sub);
    }

    public static void OpenBrowser(string url)
    {
      Process.Start(url);
    }

    public static Version GetDotNet4ClientVersion()
    {
      RegistryKey regKey = Registry.LocalMachine;
      regKey = regKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client\", false);

      try
      {
        if (regKey == null)
          return new Version();

        // The cast requires Install to be a DWORD. Any other type throws, and the catch then
        // returns the empty version.
        int install = (int)regKey.GetValue("Install", 0);
        if (install == 0)
          return new Version();

        // A missing or malformed Version value throws here. The catch logs it and returns new
        // Version(), which is 0.0.
        return new System.Version(regKey.GetValue("Version", "") as string);
      }
      catch (Exception e)
      {
        Logger.LogException(e);
        return new Version();
      }
      finally
      {
        if (regKey != null)
          regKey.Close();
      }
    }

    public static Version GetDotNet4FullVersion()
    {
      RegistryKey regKey = Registry.LocalMachine;
      regKey = regKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\", false);

      try
      {
        if (regKey == null)
          return new Version();

        int install = (int)regKey.GetValue("Install", 0);
        if (install == 0)
          return new Version();

        return new System.Version(regKey.GetValue("Version", "") as string);
      }
      catch (Exception e)
      {
        Logger.LogException(e);
        return new Version();
      }
      finally
      {
        if (regKey != null)
          regKey.Close();
      }
    }

    public static Version GetSystemFileVersion(string file)
    {
      string fullFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), file);
      if (!File.Exists(fullFile))
        return new Version();

      FileVersionInfo v = FileVersionInfo.GetVersionInfo(fullFile);

      // The numeric parts are read, as the FileVersion string may carry build text or be missing.
      return new Version(v.FileMajorPart, v.FileMinorPart, v.FileBuildPart, v.FilePrivatePart);
    }

    /// <summary>
    /// Checks for the installation of the Visual C++ Runtime by querying
    /// the registry using the product code and the product GUIDs for the
    /// Visual C++ Runtime redistributables for each respective version.
    /// </summary>
    /// <param name="version">Major version of the Visual C++ Runtime to check</param>
    /// <param name="architecture">Architecture of the Visual C++ Runtime to check</param>
    /// <returns>true if the runtime is installed; false otherwise</returns>
    public static bool IsVCRuntimeInstalled(int version, PackageArchitecture architecture)
    {
      string prodCode = "";
      switch (version)
      {
        case 10:
          if (architecture == PackageArchitecture.X64)
            prodCode = "{5B75F761-BAC8-33BC-A381-464DDDD813A3}";
          else
            prodCode = "{1F4F1D2A-D9DA-32CF-9909-48485DA06DD5}";
          break;
        case 9:
          prodCode = "{AA783A14-A7A3-3D33-95F0-9A351D530011}";
          break;
        default:
          Logger.LogWarning(string.Format("Invalid version for VC++ runtime check specified ({0}).", version));
          return false;
      }

      // The capacity of 39 holds a 38-character braced GUID plus its terminating null.
      StringBuilder sb = new StringBuilder(39);
      Logger.LogInformation("Checking VC++ runtime installation: " + prodCode);
      // First, asks MSI for any product related to the code. A result of 0 means one was found.
      MSIEnumError res = MsiInterop.MsiEnumRelatedProducts(prodCode, 0, 0, sb);
      if (res == MSIEnumError.Success)
        return true;

      // check for the existence of the Visual C++ runtime redistributable package
      // on the system using its product GUID, which is different for each version and architecture.
      if (version == 10)
      {
        // These are the compact, unbraced product GUID forms that are used as key names under
        // Installer\Products.
        if (architecture == PackageArchitecture.X64)
          prodCode = "FAA8C7C1D61A8E23985E6F1D56EDB0EC";
        else
          prodCode = "304DE9D5ED490AB31B6D174FDB4A216E";
      }
      else
      {
        // For version 9 the compact form of the code from above is probed.
        prodCode = "41A387AA3A7A33D3590FA953D1350011";
      }
      if (prodCode.Length > 0)
      {
        Logger.LogInformation("No redistributable package found. Probing registry now.");
        RegistryKey regKey = Registry.ClassesRoot;
        regKey = regKey.OpenSubKey(@"Installer\Products\" + prodCode, false);
        if (regKey != null)
        {
          regKey.Close();
          return true;
        }
      }
      Logger.LogWarning("No VC++ runtime found.");
      return false;
    }

    public enum ExcelVersions
    {
      None,
      OfficeXP,
      Office2003,
      Office2007,
      Office2010_x32,
      Office2010_x64,
      Office2013_x32,
      Office2013_x64
    };

    public static ExcelVersions IsExcelInstalled()
    {
      ExcelVersions installedVersion = ExcelVersions.None;
      Dictionary<ExcelVersions, string> componentIds = new Dictionary<ExcelVersions, string>();
      componentIds.Add(ExcelVersions.Office2013_x64, "{E3BD1151-B9CA-4D45-A77E-51A6E0ED322A}");
      componentIds.Add(ExcelVersions.Office2013_x32, "{C8A65ABE-3270-4FD7-B854-50C8082C8F39}");
      componentIds.Add(ExcelVersions.Office2010_x64, "{8B1BF0B4-A1CA-4656-AA46-D11C50BC55A4}");
      componentIds.Add(ExcelVersions.Office2010_x32, "{538F6C89-2AD5-4006-8154-C6670774E980}");
      componentIds.Add(ExcelVersions.Office2007, "{0638C49D-BB8B-4CD1-B191-052E8F325736}");
      componentIds.Add(ExcelVersions.Office2003, "{A2B280D4-20FB-4720-99F7-40C09FBCE10A}");
      componentIds.Add(ExcelVersions.OfficeXP, "{5572D282-F5E5-11D3-A8E8-0060083FD8D3}");

      // Stops at the first component that is installed locally. Other install states such as
      // advertised or absent are treated as not installed.
      foreach (var kvp in componentIds)
      {
        // The buffer size is passed by reference and is reset before each component is located.
        uint bufSize = 300;
        StringBuilder builder = new StringBuilder((int)bufSize);
        var state = MsiInterop.MsiLocateComponent(kvp.Value, builder, ref bufSize);
        if (state == InstallState.Local)
        {
          installedVersion = kvp.Key;
          break;
        }
      }
      return installedVersion;
    }

    //Check if VSTO 4.x is installed
    public static bool IsVSTOv4Installed()
    {
      bool isInstalled = false;
      var regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VSTO Runtime Setup\v4R");
      // On a 64-bit OS the key may exist only in the 32-bit registry view, so that view is tried
      // when the default lookup finds nothing.
      if (regKey == null && MySQL.Utilities.SysUtils.Win32.Is64BitOS())
      {
        RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        regKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\VSTO Runtime Setup\v4R");
        baseKey.Close();
      }
      if (regKey != null)
      {
        isInstalled = !String.IsNullOrEmpty(regKey.GetValue("VSTORFeature_CLR40", String.Empty).ToString());
        regKey.Close();
      }
      return isInstalled;
    }
    
    //Return whether the required version of Python is installed
    public static bool IsPythonInstalled(string version)
    {
      bool isInstalled = false;
      string keyPath = string.Format(@"SOFTWARE\Python\PythonCore\{0}\InstallPath", version);
      using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
        isInstalled = (key != null) ? true : false;
      if (!isInstalled && MySQL.Utilities.SysUtils.Win32.Is64BitOS())
      {
        using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
        using (RegistryKey key = baseKey.OpenSubKey(keyPath))
          isInstalled = (key != null) ? true : false;
      }
      return isInstalled;
    }

    //Return whether the required version of Microsoft Visual Studio is installed
    public static bool IsVisualStudioInstalled(string version)
    {
      bool isInstalled = false;
      string regPath = string.Format(@"SOFTWARE\Microsoft\VisualStudio\{0}\Setup\VS", version);
      var regKey = Registry.LocalMachine.OpenSubKey(regPath);
      if (regKey == null && MySQL.Utilities.SysUtils.Win32.Is64BitOS())
      {
        RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        regKey = baseKey.OpenSubKey(regPath);
        baseKey.Close();
      }
      if (regKey != null)
      {
        isInstalled = !String.IsNullOrEmpty(regKey.GetValue("EnvironmentDirectory", String.Empty).ToString());
        regKey.Close();
      }
      return isInstalled;
    }

    //Return whether any version of Microsoft Visual Studio is installed
    public static bool IsVisualStudioInstalled()
    {
      // Only the 9.0 through 12.0 registry versions are checked.
      return IsVisualStudioInstalled("9.0") || IsVisualStudioInstalled("10.0") ||
        IsVisualStudioInstalled("11.0") || IsVisualStudioInstalled("12.0");
    }

    public static bool DeleteDirectory(string target)
    {
      // Returns false only when target is empty or does not exist. Once past this point the method
      // returns true, even if some files or folders could not be deleted.
      bool success = !String.IsNullOrEmpty(target) && Directory.Exists(target);
      if (!success) return false;
      string[] files = Directory.GetFiles(target);
      string[] dirs = Directory.GetDirectories(target);

      foreach (string file in files)
      {
        try
        {
          // Attributes are reset to Normal so that read-only files can be deleted. Failures on a
          // single file are swallowed.
          File.SetAttributes(file, FileAttributes.Normal);
          File.Delete(file);
        }
        catch { }
      }

      // Subfolders are emptied first because the final delete below is not recursive.
      foreach (string dir in dirs)
      {
        DeleteDirectory(dir);
      }
      File.SetAttributes(target, FileAttributes.Normal);

      try
      {
        Directory.Delete(target, false);
      }
      catch (DirectoryNotFoundException)
      {
      }
      catch (IOException)
      {
        // Our directory might've been the current directory for our process
        // In which case the delete will fail. If that is the case, change
        // the current directory and try the delete again. This is essentially
        // a CLI technique
        if (Directory.GetCurrentDirectory().Equals(target, StringComparison.InvariantCultureIgnoreCase)) 
          Directory.SetCurrentDirectory("..");

        // Yields the thread once before a single retry. A second failure is ignored.
        Thread.Sleep(0); 
        try
        {
          Directory.Delete(target, false);
        }
        catch (Exception)
        {
        }
      }
      return success;
    }

    /// <summary>
    /// Backslash-escapes tab, CR, LF, NUL, single quote, double quote and backslash. For example
    /// a'b becomes a\'b. Entry must not be null.
    /// </summary>
    public static string SanitizeEntry(string Entry)
    {
      StringBuilder RetVal = new StringBuilder();
      char[] letters = Entry.ToCharArray();
      foreach (var letter in letters)
      {
        if (letter.Equals('\t'))
          RetVal.Append("\\t");
        else if (letter.Equals('\r'))
          RetVal.Append("\\r");
        else if (letter.Equals('\n'))
          RetVal.Append("\\n");
        else if (letter.Equals('\0'))
          RetVal.Append("\\0");
        else
        {
          if (letter.ToString() == "'" || letter.ToString() == "\"" || letter.ToString() == "\\")
            RetVal.Append("\\");
          RetVal.Append(letter);
        }
      }
      return RetVal.ToString();
    }
  }
}
