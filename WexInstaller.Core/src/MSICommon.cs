using System;
using System.Windows.Forms;

namespace WexInstaller.Core
{
    public class MSICommon
    {
        /// <summary>
        /// Convert a new MSI so that it upgrades an unknown previous version.
        /// This modifies the cached MSI of the product before it is installed.
        /// </summary>
        public static bool PrepareProductForConvert(Product p)
        {
            bool success = true;
            Package package = p.Packages[0];

            // Open database
            string packageMsiPath = InstallerConfiguration.ProductCachePath + package.FileName;
            UIntPtr phDatabase;
            // Mode 1 opens the database in transacted mode, so no edit reaches the cached file
            // until MsiDatabaseCommit succeeds.
            const int accessMode = 1;
            MSIEnumError err = MsiInterop.MsiOpenDatabase(packageMsiPath, (IntPtr)accessMode, out phDatabase);
            if (err != MSIEnumError.Success)
            {
                // The handle was never opened here, so there is nothing to close.
                return false;
            }

            // Remove LaunchConditions: may stop install
            if (success)
                success = ExecuteSQL(phDatabase, "DELETE FROM `LaunchCondition` WHERE `Condition` IS NOT NULL");

            // Remove upgrade information for the same product upgrade code as the MSI
            if (success)
                success = IsSafeLiteral(package.ThisVersion) && ExecuteSQL(phDatabase, string.Format("DELETE FROM `Upgrade` WHERE `VersionMin` = '{0}'", package.ThisVersion));

            // Add Upgrade information for unknown version that equals the upgrade being installed
            if (success)
                success = UpdateConvertAttributes(phDatabase, p.UpgradeId, package.ThisVersion);

            // Commit only after every step succeeded. Otherwise closing the handle drops the
            // partial edits.
            if (success && MsiInterop.MsiDatabaseCommit(phDatabase) != MSIEnumError.Success)
            {
                success = false;
            }

            // Closed on every path once the open succeeded.
            MsiInterop.MsiCloseHandle(phDatabase);

            return success;
        }

        private static bool IsSafeLiteral(string value)
        {
            // A single quote would end the SQL string literal early. Null passes.
            return value == null || value.IndexOf('\'') < 0;
        }

        private static bool ExecuteSQL(UIntPtr db, string sql)
        {
            UIntPtr view = UIntPtr.Zero;
            MSIEnumError err = MsiInterop.MsiDatabaseOpenView(db, sql, ref view);
            if (err == MSIEnumError.Success)
            {
                err = MsiInterop.MsiViewExecute(view, UIntPtr.Zero);
            }
            // Runs even when the view failed to open.
            MsiInterop.MsiCloseHandle(view);

            return err == MSIEnumError.Success;
        }

        /// <summary>
        /// Update convert attributes in the MSI database.
        /// This changes the package into an upgrade for an unknown previous version.
        /// </summary>
        private static bool UpdateConvertAttributes(UIntPtr db, string productUpgradeId, string packageThisVersion)
        {
            // Clears every row, so the single row inserted below is the only upgrade rule left.
            if (!ExecuteSQL(db, "DELETE FROM `Upgrade`"))
            {
                return false;
            }

            // A null or malformed version fails the conversion. For example, "5.6.24" gives the
            // lowest version "5.6.0".
            Version v;
            if (!Version.TryParse(packageThisVersion, out v))
            {
                return false;
            }
            string lowest = String.Format("{0}.{1}.0", v.Major, v.Minor);
            if (!IsSafeLiteral(productUpgradeId))
            {
                return false;
            }
            // Matches any installed release from the minor line's .0 up to this version and lists
            // it in OLDERVERSIONBEINGUPGRADED.
            string insertSQL = string.Format(
                "INSERT INTO `Upgrade` (`UpgradeCode`, `VersionMin`, `VersionMax`, `Language`, `Attributes`, `ActionProperty`) " +
                "VALUES ('{0}', '{1}', '{2}', NULL, 769, 'OLDERVERSIONBEINGUPGRADED')", productUpgradeId, lowest, packageThisVersion);

            return ExecuteSQL(db, insertSQL);
        }
    }
}
