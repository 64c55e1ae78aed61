/*
 * Gathers installer state, per-product status and a snapshot of operating system and hardware
 * details, writes them as an XML file under the installer's Logs directory and can also post that
 * XML to a collector URL. One static InstallerInfo instance is the root of the XmlSerializer
 * graph, and its OperatingSystem and Hardware fields run their WMI queries when that instance is
 * built, so those values reflect the moment the type is first used. Properties that read live
 * state (date, product flags, screens, frameworks, free drive space) are evaluated only when
 * serialization reads them. WmiInfo.GetValue turns a missing property or null value into "0".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Management;
using System.Net;
using System.IO;
using WexInstaller.Core;

namespace WexInstaller
{
    /// <summary>
    /// Root object handed to XmlSerializer; its public read/write properties become XML attributes
    /// or child elements.
    /// </summary>
    public class InstallerInfo
    {
        /// <summary>
        /// Built at type initialization, which also constructs the OperatingSystem and Hardware
        /// fields and runs their WMI queries once.
        /// </summary>
        static InstallerInfo singleton = new InstallerInfo();

        /// <summary>
        /// Always writes the XML file; only when doSend is true does it read the file back and POST
        /// it. Writing, reading and sending share one try block, so a failure at any step is logged
        /// and ends the method without throwing.
        /// </summary>
        public static void SaveAndSend(bool doSend)
        {
            Logger.LogInformation("Serializing installer information.");

            // save the xml file
            string productInfoPath = Path.Combine(InstallerConfiguration.HomeDir, @"Logs\product-info.xml");
            try
            {
                // Serializing the singleton calls every property getter, so values such as the
                // date and the product list are taken at this moment.
                XmlSerializer writer = new XmlSerializer(typeof(InstallerInfo));
                // StreamWriter overwrites any product-info.xml left by an earlier call.
                using (TextWriter textWriter = new StreamWriter(productInfoPath))
                    writer.Serialize(textWriter, singleton);

                // Sending reads back the file just written, so the posted content matches what was
                // saved.
                if (doSend)
                {
                    Logger.LogInformation("Sending installer information.");

                    // send it to server side
                    StreamReader reader = new StreamReader(productInfoPath);
                    string content = reader.ReadToEnd();
                    reader.Close();

                    UTF8Encoding encoding = new UTF8Encoding();
                    // The whole XML text is sent, escaped, as a single form field named info.
                    byte[] buffer = encoding.GetBytes("info=" + Uri.EscapeDataString(content));

                    // The address comes from the product manifest; the fixed address below is used
                    // only when that value is null or empty.
                    string url = ProductManager.Manifest.CollectorUrl;
                    if (string.IsNullOrEmpty(url))
                        // just in case we get an empty manifest file
                        url = "http://collector.example/installer/result.php";

                    HttpWebRequest req = (HttpWebRequest)
                        WebRequest.Create(url);
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    // ContentLength must be set before GetRequestStream and must equal the number
                    // of bytes written, or the request fails.
                    req.ContentLength = buffer.Length;
                    req.AuthenticationLevel = System.Net.Security.AuthenticationLevel.None;
                    req.ImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.None;
                    req.UserAgent = "Installer Collector";
                    // Two seconds for the response, so an unreachable collector delays the
                    // installer only briefly.
                    req.Timeout = 2000;
                    // The stream is closed before GetResponse so the body is complete when the
                    // response is requested.
                    Stream postData = req.GetRequestStream();
                    postData.Write(buffer, 0, buffer.Length);
                    postData.Flush();
                    postData.Close();

                    // The server's reply is only written to the trace log; its content does not
                    // change what happens next.
                    using (WebResponse resp = req.GetResponse())
                    {
                        Stream respData = resp.GetResponseStream();
                        StreamReader rd = new StreamReader(respData, System.Text.Encoding.UTF8);
                        Logger.LogTrace(rd.ReadToEnd());
                        rd.Close();
                        respData.Close();
                    }

                    Logger.LogInformation("Done sending installer information.");
                }
            }
            catch (Exception ex)
            {
                // Catches failures from file writing as well as from sending, even though the
                // message mentions sending only.
                Logger.LogError(string.Format("Could not send anonymized data, because of the following error:\n\t{0}", ex.ToString()));
            }
        } // SaveAndSend()

        #region Installation info

        /// <summary>
        /// Gives the time of serialization, not a stored value, in sortable 24-hour form such as
        /// 2021-03-04 17:05:09.
        /// </summary>
        [XmlAttribute("installation-date")]
        public string InstallationDate
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
            // The empty setter exists because XmlSerializer writes only public properties that
            // have both get and set; assigned values are dropped.
            set { }
        }

        [XmlAttribute("installer-version")]
        public string InstallerVersion
        {
            // The version of the running installer executable, read from its assembly.
            get { return Application.ProductVersion; }
            set { }
        }

        [XmlAttribute("manifest-version")]
        public int ManifestVersion
        {
            get { return ProductManager.Manifest.Version; }
            set { }
        }

        [XmlAttribute("setup-type")]
        public string SetupType
        {
            get { return ProductManager.CurrentSetupType; }
            set { }
        }

        [XmlAttribute("installation-started")]
        public bool InstallationStarted
        {
            get { return ProductManager.InstallationStarted; }
            set { }
        }

        [XmlAttribute("installation-finished")]
        public bool InstallationFinished
        {
            get { return ProductManager.InstallationFinished; }
            set { }
        }
        #endregion

        #region Individual Product info

        /// <summary>
        /// Builds a new list of ProductDetails copies on each read, one per ProductManager product
        /// in the same order; it has no setter because XmlSerializer fills collections through
        /// their getter.
        /// </summary>
        public List<ProductDetails> Products
        {
            get
            {
                List<ProductDetails> results = new List<ProductDetails>();

                foreach (Product product in ProductManager.Products)
                {
                    ProductDetails pd = new ProductDetails();

                    pd.ProductCode = product.ProductCode;
                    pd.UpgradeCode = product.UpgradeId;
                    pd.MutualExclusives = product.MutualExclusive;
                    pd.Installed = product.Installed;
                    pd.ProposedInstalled = product.ProposedInstalled;
                    pd.CurrentState = product.CurrentState;
                    pd.FoundLocal = product.FoundLocal;

                    results.Add(pd);
                }

                return results;
            }
        }

        /// <summary>
        /// Passes through ProductManager's list; each string becomes one element in the XML.
        /// </summary>
        public List<string> ConfigurationErrors
        {
            get { return ProductManager.ConfigurationErrors; }
            set { }
        }

        #endregion

        #region OperatingSystem info

        /// <summary>
        /// Public field, so XmlSerializer writes it as a child element; the WMI query ran when the
        /// singleton was created.
        /// </summary>
        public OperatingSystem OperatingSystem = new OperatingSystem();

        #endregion

        #region Hardware Info

        /// <summary>
        /// Constructing Hardware also runs drive, video, network and processor queries.
        /// </summary>
        public Hardware Hardware = new Hardware();

        #endregion
    } //class InstallerInfo

    /// <summary>
    /// Plain data holder copied from a Product so only these fields appear, as attributes, in the
    /// XML.
    /// </summary>
    public class ProductDetails
    {
        [XmlAttribute("product-code")]
        public string ProductCode { get; set; }

        [XmlAttribute("upgrade-code")]
        public string UpgradeCode { get; set; }

        [XmlAttribute("mutual-exclusives")]
        public string MutualExclusives { get; set; }

        [XmlAttribute("is-installed")]
        public bool Installed { get; set; }

        [XmlAttribute("proposed")]
        public bool ProposedInstalled { get; set; }

        /// <summary>
        /// XmlSerializer writes the enum member's name as the attribute value.
        /// </summary>
        [XmlAttribute("product-state")]
        public ProductState CurrentState { get; set; }

        [XmlAttribute("package-local")]
        public bool FoundLocal { get; set; }
    }

    /// <summary>
    /// Base for the WMI-backed classes below, sharing the lookup that turns any missing value into
    /// "0".
    /// </summary>
    public class WmiInfo
    {
        /// <summary>
        /// Returns the property's value as text, or "0" when the name is absent, the value is null,
        /// or the collection is null because the query found no instance.
        /// </summary>
        protected string GetValue(PropertyDataCollection collection, string name)
        {
            PropertyData pd = null;
            // An unknown property name makes the indexer throw, and so does a null collection;
            // both are swallowed so pd stays null.
            try
            {
                pd = collection[name];
            }
            catch (Exception) { }

            if (pd != null)
            {
                if (pd.Value != null)
                    return pd.Value.ToString();
                else
                    return "0";
            }
            else
                return "0";
        } // GetValue()
    } // class WmiInfo

    /// <summary>
    /// Values are read from the first Win32_OperatingSystem instance; the display and framework
    /// properties are computed each time they are read.
    /// </summary>
    public class OperatingSystem : WmiInfo
    {
        private PropertyDataCollection properties;

        /// <summary>
        /// Keeps only the first result; if the query returns nothing, properties stays null and
        /// every WMI getter gives "0".
        /// </summary>
        public OperatingSystem()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "select * from Win32_OperatingSystem");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                properties = queryObj.Properties;
                break;
            }
        }

        #region OS Info

        [XmlAttribute("os")]
        public string Caption
        {
            get
            {
                return GetValue(properties, "Caption");
            }
            set { }
        }

        [XmlAttribute("csd-version")]
        public string CSDVersion
        {
            get
            {
                return GetValue(properties, "CSDVersion");
            }
            set { }
        }

        [XmlAttribute("dep")]
        public string DEP
        {
            get
            {
                // Reported as the raw WMI code, not as text.
                return GetValue(properties, "DataExecutionPrevention_SupportPolicy");
            }
            set { }
        }

        [XmlAttribute("architecture")]
        public string Architecture
        {
            get
            {
                return GetValue(properties, "OSArchitecture");
            }
            set { }
        }

        [XmlAttribute("language")]
        public string Language
        {
            get
            {
                return GetValue(properties, "OSLanguage");
            }
            set { }
        }

        [XmlAttribute("os-product-type")]
        public string ProductType
        {
            get
            {
                return GetValue(properties, "ProductType");
            }
            set { }
        }

        [XmlAttribute("system-dir")]
        public string SystemDir
        {
            get
            {
                return GetValue(properties, "SystemDirectory");
            }
            set { }
        }

        [XmlAttribute("version")]
        public string Version
        {
            get
            {
                return GetValue(properties, "Version");
            }
            set { }
        }

        #endregion

        #region Frameworks

        /// <summary>
        /// Counts every attached display, for example "2" with two monitors.
        /// </summary>
        [XmlAttribute("monitors")]
        public string MonitorCount
        {
            get
            {
                return Screen.AllScreens.Length.ToString();
            }
            set { }
        }

        [XmlAttribute("working-area")]
        public string WorkingArea
        {
            get
            {
                // Rectangle.ToString gives text like {X=0,Y=0,Width=1920,Height=1040}, the desktop
                // area left after taskbars.
                return Screen.PrimaryScreen.WorkingArea.ToString();
            }
            set { }
        }

        [XmlAttribute("resolution")]
        public string Resolution
        {
            get
            {
                // Taken from Utilities, evaluated at serialization time.
                return Utilities.CurrentDPI.ToString();
            }
            set { }
        }

        /// <summary>
        /// Walks the .NET Framework setup keys in the registry and returns versions joined by
        /// commas, with a " client" or " full" suffix when the version comes from a profile subkey,
        /// for example "a,b client,b full". Returns an empty string when the key is missing,
        /// nothing is found, or an error occurs before anything is collected.
        /// </summary>
        [XmlAttribute("frameworks")]
        public string Frameworks
        {
            get
            {
                Microsoft.Win32.RegistryKey localMachineKey = Microsoft.Win32.Registry.LocalMachine;
                StringBuilder installedFrameworks = new StringBuilder();
                try
                {
                    // The variable is reused for the subkey so the finally block closes whichever
                    // handle is current; if this call throws, the LocalMachine root itself is
                    // closed.
                    localMachineKey = localMachineKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\", false);

                    if (localMachineKey == null)
                        return string.Empty;

                    string[] frameworkKeyNames = localMachineKey.GetSubKeyNames();
                    foreach (string frameworkKeyName in frameworkKeyNames)
                    {
                        // CDF is skipped because the code treats it as a separate key rather than
                        // a framework version.
                        if (frameworkKeyName == "CDF")
                            continue;

                        Microsoft.Win32.RegistryKey framework = localMachineKey.OpenSubKey(frameworkKeyName);
                        string value = framework.GetValue("") as string;
                        // A subkey whose default value is "deprecated" contributes nothing.
                        if (value == "deprecated")
                        {
                            framework.Close();
                            continue;
                        }
                        // A Version value directly under the framework key wins; the Client and
                        // Full subkeys are checked only when it is absent.
                        value = framework.GetValue("Version") as string;
                        if (value != null)
                        {
                            installedFrameworks.Append(value);
                            installedFrameworks.Append(",");
                        }
                        else
                        {
                            // When both profiles have a Version, both are listed, so one framework
                            // can appear twice with different suffixes.
                            Microsoft.Win32.RegistryKey profile = framework.OpenSubKey("Client");
                            if (profile != null)
                            {
                                value = profile.GetValue("Version") as string;
                                if (value != null)
                                {
                                    installedFrameworks.Append(value);
                                    installedFrameworks.Append(" client,");
                                }
                                profile.Close();
                            }
                            profile = framework.OpenSubKey("Full");
                            if (profile != null)
                            {
                                value = profile.GetValue("Version") as string;
                                if (value != null)
                                {
                                    installedFrameworks.Append(value);
                                    installedFrameworks.Append(" full,");
                                }
                                profile.Close();
                            }
                        }
                        framework.Close();
                    }
                }
                catch (Exception exc)
                {
                    // Errors are logged and whatever was collected before the failure is still
                    // returned.
                    Logger.LogException(exc);
                }
                finally
                {
                    if (localMachineKey != null)
                        localMachineKey.Close();
                }
                if (installedFrameworks.Length == 0)
                    return string.Empty;
                // Every entry ends with a comma, so the last character is cut off: "a,b full,"
                // becomes "a,b full".
                return installedFrameworks.ToString(0, installedFrameworks.Length - 1);
            }
            set { }
        }

        #endregion
    } // class OperatingSystem

    #region Hardware Info

    /// <summary>
    /// Free space on the drive that holds the Windows system directory.
    /// </summary>
    public class SystemDrive : WmiInfo
    {
        private ManagementObject drive;
        private string driveLetter = null;

        public SystemDrive()
        {
            // The first two characters of the system directory, e.g. "C:" from
            // C:\Windows\system32.
            driveLetter = Environment.SystemDirectory.Substring(0, 2);
            // Binds to the Win32_LogicalDisk instance keyed by that letter; the WMI object is
            // fetched when a property is first read.
            drive = new ManagementObject("Win32_LogicalDisk.DeviceId=\"" + driveLetter + "\"");
        }

        [XmlAttribute("drive")]
        public string Drive
        {
            get { return driveLetter; }
            set { }
        }

        [XmlAttribute("free-space")]
        public string FreeSpace
        {
            // Reads the FreeSpace property in bytes and returns it as text; unlike GetValue there
            // is no "0" fallback, so a null value makes ToString throw.
            get { return drive["FreeSpace"].ToString(); }
            set { }
        }
    } //class SystemDrive

    /// <summary>
    /// Describes only the first Win32_VideoController returned, even on systems with several
    /// adapters.
    /// </summary>
    public class VideoAdapter : WmiInfo
    {
        private PropertyDataCollection videoController;

        public VideoAdapter()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "select * from Win32_VideoController");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                videoController = queryObj.Properties;
                break;
            }
        }

        #region Currently Used Adapter

        [XmlAttribute("name")]
        public string Name
        {
            get { return GetValue(videoController, "Name"); }
            set { }
        }

        [XmlAttribute("adapter-ram")]
        public string AdapterRAM
        {
            get { return GetValue(videoController, "AdapterRAM"); }
            set { }
        }

        [XmlAttribute("adapter-compatibility")]
        public string AdapterCompatibility
        {
            get { return GetValue(videoController, "AdapterCompatibility"); }
            set { }
        }

        [XmlAttribute("driver-version")]
        public string DriverVersion
        {
            get { return GetValue(videoController, "DriverVersion"); }
            set { }
        }

        [XmlAttribute("video-mode-description")]
        public string VideoModeDescription
        {
            get { return GetValue(videoController, "VideoModeDescription"); }
            set { }
        }

        [XmlAttribute("video-processor")]
        public string VideoProcessor
        {
            get { return GetValue(videoController, "VideoProcessor"); }
            set { }
        }

        #endregion
    } //class VideoAdapter

    /// <summary>
    /// Picks the first network adapter configuration that has IP enabled and reports whether one
    /// was found.
    /// </summary>
    public class Network : WmiInfo
    {
        ManagementObject networkAdapter;

        public Network()
        {
            ManagementClass networkAdapters = new ManagementClass("Win32_NetworkAdapterConfiguration");
            foreach (ManagementObject mo in networkAdapters.GetInstances())
            {
                // IPEnabled is cast straight to bool, assuming WMI always supplies it.
                if ((bool)mo["IPEnabled"])
                {
                    networkAdapter = mo;
                    break;
                }
            }
        }

        [XmlAttribute("connected")]
        public string Connected
        {
            // "yes" only means some adapter has IP enabled, not that a remote host can be reached.
            get { return networkAdapter != null ? "yes" : "no"; }
            set { }
        }

        [XmlAttribute("caption")]
        public string Caption
        {
            get { return networkAdapter != null ? networkAdapter["Caption"].ToString() : string.Empty; }
            set { }
        }

        [XmlAttribute("proxy-set")]
        public bool ProxySet
        {
            // Comes from NetworkUtilities and is evaluated at serialization time.
            get { return NetworkUtilities.IsProxyActive; }
            set { }
        }
    }

    /// <summary>
    /// Adds up counts across all Win32_Processor instances and keeps the highest clock speed.
    /// </summary>
    public class ProcessorInfo : WmiInfo
    {
        private ManagementObject processor;

        #region Data coming from the internal query

        private uint cpuCount;
        private uint coreCount;
        private uint logicalCpuCount;
        private uint maxClockSpeed;

        #endregion

        public ProcessorInfo()
        {
            // Only the three needed columns are requested.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "select NumberOfCores, NumberOfLogicalProcessors, MaxClockSpeed from Win32_Processor");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                // Stores the first instance; the totals below still cover every instance.
                if (processor == null)
                {
                    processor = queryObj;
                }

                // Each Win32_Processor instance is considered an individual processor
                cpuCount++;

                // This is the definition of NumberOfCores
                coreCount += (uint)queryObj["NumberOfCores"];

                // This is the defintion of NumberOfLogicalProcessors
                logicalCpuCount += (uint)queryObj["NumberOfLogicalProcessors"];

                // Example: two processors with 4 cores, 8 logical CPUs and speeds 2400 and 2600
                // give cpu-count 2, core-count 8, logical-cpu-count 16, max-clock-speed 2600.
                uint currentMaxClockSpeed = (uint)queryObj["MaxClockSpeed"];
                if (currentMaxClockSpeed > maxClockSpeed)
                    maxClockSpeed = currentMaxClockSpeed;
            }
        }

        [XmlAttribute("cpu-count")]
        public uint CpuCount
        {
            get { return cpuCount; }
            set { }
        }

        [XmlAttribute("core-count")]
        public uint CoreCount
        {
            get { return coreCount; }
            set { }
        }

        [XmlAttribute("logical-cpu-count")]
        public uint LogicalCpuCount
        {
            get { return logicalCpuCount; }
            set { }
        }

        [XmlAttribute("max-clock-speed")]
        public uint MaxClockSpeed
        {
            get { return maxClockSpeed; }
            set { }
        }
    }

    /// <summary>
    /// Class to retrieve info about the hardware config
    /// </summary>
    public class Hardware : WmiInfo
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these four queries run before the
        /// OS query below.
        /// </summary>
        private SystemDrive systemDrive = new SystemDrive();
        private VideoAdapter videoAdapter = new VideoAdapter();
        private Network network = new Network();
        private ProcessorInfo processorInfo = new ProcessorInfo();
        private PropertyDataCollection osProperties;

        /// <summary>
        /// Runs the same Win32_OperatingSystem query as OperatingSystem separately, keeping the
        /// first result; if none comes back, every memory getter gives "0".
        /// </summary>
        public Hardware()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "select * from Win32_OperatingSystem");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                osProperties = queryObj.Properties;
                break;
            }
        }

        [XmlAttribute("free-physical-mem")]
        public string FreePhysical
        {
            get
            {
                // WMI reports these memory sizes in kilobytes; the raw number is written
                // unchanged.
                return GetValue(osProperties, "FreePhysicalMemory");
            }
            set { }
        }

        [XmlAttribute("free-virtual-mem")]
        public string FreeVirtual
        {
            get
            {
                return GetValue(osProperties, "FreeVirtualMemory");
            }
            set { }
        }

        [XmlAttribute("max-process-mem")]
        public string MaxProcessMemory
        {
            get
            {
                return GetValue(osProperties, "MaxProcessMemorySize");
            }
            set { }
        }

        [XmlAttribute("total-swap")]
        public string TotalSwap
        {
            get
            {
                return GetValue(osProperties, "TotalSwapSpaceSize");
            }
            set { }
        }

        [XmlAttribute("total-virtual-mem")]
        public string TotalVirtual
        {
            get
            {
                return GetValue(osProperties, "TotalVirtualMemorySize");
            }
            set { }
        }

        [XmlAttribute("total-visible-mem")]
        public string TotalVisible
        {
            get
            {
                return GetValue(osProperties, "TotalVisibleMemorySize");
            }
            set { }
        }

        /// <summary>
        /// These four properties lack XmlAttribute, so each is written as a nested element with its
        /// own attributes.
        /// </summary>
        public SystemDrive SystemDrive
        {
            get { return systemDrive; }
            set { }
        }

        public VideoAdapter VideoAdapter
        {
            get { return videoAdapter; }
            set { }
        }

        public Network Network
        {
            get { return network; }
            set { }
        }

        public ProcessorInfo Processor
        {
            get { return processorInfo; }
            set { }
        }
    } // class Hardware

    #endregion
}
