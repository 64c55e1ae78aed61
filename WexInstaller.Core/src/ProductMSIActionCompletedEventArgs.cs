/*
 * Carries the error, cancellation flag and user state of a finished MSI action, plus its integer
 * exit code.
 */
using System;
using System.ComponentModel;

namespace WexInstaller.Core
{
    public class ProductMSIActionCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ProductMSIActionCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }

        /// <summary>
        /// Not a constructor argument; stays 0 until assigned.
        /// </summary>
        public int ExitCode { get; set; }
    }
}
