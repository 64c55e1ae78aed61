/*
 * Table-driven checks of three helpers: version string normalisation, toggling of ListView
 * extended styles through window messages, and password strength scoring.
 */
using System;
using System.Windows.Forms;
using MySQL.Utilities.SysUtils;
using WexInstaller.Controls;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class RulesTests
  {
    [Theory]
    [InlineData("5.6.24", "5.6.24.0")]
    [InlineData("5.1a", "5.1.1.0")]
    [InlineData("5.1.2b.4", "5.1.2.6")]
    [InlineData("1.2.3.4c", "1.2.3.5")]
    [InlineData("x.7", "0.7.0.0")]
    public void NormalVersionReadsDigitsAndCarriesALetterIntoTheNextPortion(string version, string expected)
    {
      Assert.Equal(Version.Parse(expected), Utilities.NormalVersion(version));
    }

    [Fact]
    public void ListViewDoubleBufferingSetsAndClearsOnlyItsOwnStyles()
    {
      WizardDriver.OnUiThread(() =>
      {
        using (ListView list = new ListView())
        {
          // Sets a style bit that the helper does not own, to prove that enabling and disabling
          // keep it.
          ListViewHelper.SetExtendedStyle(list, (ListViewExtendedStyles)0x20);
          ListViewHelper.EnableDoubleBuffer(list);
          // Enabling adds both DoubleBuffer and BorderSelect on top of the preset bit. The style
          // is read back with the GetExtendedStyle message, and after disabling only the preset
          // bit remains.
          Assert.Equal(0x20 | (int)ListViewExtendedStyles.DoubleBuffer | (int)ListViewExtendedStyles.BorderSelect, (int)Win32.SendMessage(list.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0));

          ListViewHelper.DisableDoubleBuffer(list);
          Assert.Equal(0x20, (int)Win32.SendMessage(list.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0));
        }
      });
    }

    /// <summary>
    /// The two longest rows share the same mix of digit, upper case and symbol. Going from 11
    /// characters to 12 moves the result from Medium to Strong.
    /// </summary>
    [Theory]
    [InlineData("", PasswordStrengthsEnum.Blank)]
    [InlineData("ab1!xyz", PasswordStrengthsEnum.Weak)]
    [InlineData("abcdefgh1X!", PasswordStrengthsEnum.Medium)]
    [InlineData("abcdefghi1X!", PasswordStrengthsEnum.Strong)]
    public void PasswordStrengthScoresLengthDigitsCaseAndSymbols(string password, PasswordStrengthsEnum expected)
    {
      Assert.Equal(expected, PasswordStrengthVerifier.CheckPasswordStrength(password));
    }
  }
}
