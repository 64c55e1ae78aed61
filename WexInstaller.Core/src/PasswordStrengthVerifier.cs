/*
 * Scores a password from 0 to 5 and maps the score to a strength. A non-empty password gets one
 * point. Only at 8 or more characters does it earn one more point each for 12+ length, a digit,
 * mixed case and a listed symbol.
 */
namespace WexInstaller.Core
{
  public static class PasswordStrengthVerifier
  {
    public static PasswordStrengthsEnum CheckPasswordStrength(string password)
    {
      int score = 0;
      
      if (password.Length > 0)
        score++;
      if (password.Length >= 8)
      {
        if (password.Length >= 12)
          score++;
        if (System.Text.RegularExpressions.Regex.IsMatch(password, "[0-9]"))
          score++;
        if (System.Text.RegularExpressions.Regex.IsMatch(password, "(?=.*[a-z])(?=.*[A-Z])"))
          score++;
        if (System.Text.RegularExpressions.Regex.IsMatch(password, "[!@#=$%^&*()_+|~=`{}\\[\\]:\";'<>?,.\\/ \\-]"))
          score++;
      }
      // For example, "abcdEFG1" scores 3 (Weak), and an empty string scores 0 (Blank).
      switch (score)
      {
        case 1:
        case 2:
        case 3:
          return PasswordStrengthsEnum.Weak;
        case 4:
          return PasswordStrengthsEnum.Medium;
        case 5:
          return PasswordStrengthsEnum.Strong;
        default:
          return PasswordStrengthsEnum.Blank;
      }
    }
  }
}
