/*
 * Bundles an assembly, a type name and an integer version into one value-type record, filled in
 * together through its constructor.
 */
using System;
using System.Reflection;

namespace WexInstaller.Core
{
    struct ControllerType
    {
        public Assembly HostingAssembly;
        public string TypeName;
        public int Version;

        public ControllerType(Assembly a, string type, int version)
        {
            this.HostingAssembly = a;
            this.TypeName = type;
            this.Version = version;
        }
    }
}
