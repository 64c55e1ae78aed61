/*
 * Reports progress of an MSI action as a percentage and user token, plus an optional message and
 * verbose flag.
 */
using System.ComponentModel;

namespace WexInstaller.Core
{
    public class ProductMSIActionProgressEventArgs : ProgressChangedEventArgs
    {
        public ProductMSIActionProgressEventArgs(int progressPercentage, object userToken)
            : base(progressPercentage, userToken)
        {
        }

        /// <summary>
        /// Not constructor arguments; null and false until set.
        /// </summary>
        public string Message { get; set; }
        public bool Verbose { get; set; }
    }
}
