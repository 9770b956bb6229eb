/*
 * Maps settings.xml in the home's Data folder onto one Settings object through XmlSerializer, and
 * gives the controller's classes narrow views of it through SettingsSection subclasses. Every view
 * holds the same instance, so a change made through one, such as a new ConfigLocation, is seen by
 * all. Save writes the whole object back. Load needs the file to exist, and FileName is set after
 * loading without being stored in it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ControllerServiceInterop
{
    /// <summary>
    /// All the controller's settings, in DataDir's settings.xml.
    /// </summary>
    [XmlRoot("Settings")]
    public class Settings
    {
        /// <summary>
        /// XmlSerializer runs the field initializers before reading, so any element that
        /// settings.xml omits keeps its initial value here.
        /// </summary>
        public string ID;
        public string TenantID;
        public AgentComm AgentComm = new AgentComm();
        public IntegratorComm IntegratorComm = new IntegratorComm();
        public ProxyServer ProxyServer = new ProxyServer();
        public List<IpAddress> IpConfiguration = new List<IpAddress>();
        public string AgentsServerURL;
        /// <summary>
        /// Relative to the home, so the default puts packages in home/Agent.
        /// </summary>
        public string AgentsLocalPath = "Agent";
        public ConfigLocation ConfigLocation = new ConfigLocation();

        /// <summary>
        /// XmlIgnore keeps the path out of the file. Save writes to it, so it must have been set by
        /// Load.
        /// </summary>
        [XmlIgnore]
        public string FileName;

        public static Settings Load(CrmiIni crmiIni)
        {
            string fileName = Path.Combine(crmiIni.DataDir(), "settings.xml");
            // A missing file throws FileNotFoundException, and the Controller constructor fails
            // with it.
            using (FileStream stream = File.OpenRead(fileName))
            {
                Settings settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
                settings.FileName = fileName;
                return settings;
            }
        }

        public void Save()
        {
            // Locking the instance keeps concurrent saves from interleaving. File.Create replaces
            // the earlier content.
            lock (this)
            {
                using (FileStream stream = File.Create(FileName))
                    new XmlSerializer(typeof(Settings)).Serialize(stream, this);
            }
        }
    }

    public class AgentComm
    {
        public ControllerServer controller = new ControllerServer();
    }

    /// <summary>
    /// The agent server's end; password is kept encrypted.
    /// </summary>
    public class ControllerServer
    {
        public string address;
        public string user;
        public string password;
        public int communicationId;
        public string proxy;
        public string proxyUser;
        public string proxyPassword;
        public bool validateCertificate;
    }

    public class IntegratorComm
    {
        public IntegratorServer integrator = new IntegratorServer();
        public IntegratorClientSettings controller = new IntegratorClientSettings();
    }

    /// <summary>
    /// The integrator's address and credentials; password is kept plain.
    /// </summary>
    public class IntegratorServer
    {
        public string address;
        public string user;
        public string password;
        public string proxy;
        public string proxyUser;
        public string proxyPassword;
    }

    public class IntegratorClientSettings
    {
        public int communicationId;
        public int archiveOverSize;
        public int maxServerRequests;
    }

    public class ProxyServer
    {
        public string address;
        public string user;
        public string password;
    }

    public class ConfigLocation
    {
        public string locationPath;
        public string user;
        public string password;
    }

    public enum ConfigurationType { Generic, Update }

    public enum AddressClass { Primary, Secondary, Full }

    public class IpAddress
    {
        /// <summary>
        /// The attributes and text give an element such as &lt;IpAddress type="Generic"
        /// class="Primary"&gt;value&lt;/IpAddress&gt;.
        /// </summary>
        [XmlAttribute] public ConfigurationType type;
        [XmlAttribute("class")] public AddressClass addressClass;
        [XmlText] public string value;
    }

    /// <summary>
    /// A part of the settings that the controller's classes read.
    /// </summary>
    public abstract class SettingsSection
    {
        /// <summary>
        /// All sections share this Settings instance and read its fields at call time, so they
        /// reflect changes made after construction.
        /// </summary>
        protected readonly Settings settings;

        protected SettingsSection(Settings settings)
        {
            this.settings = settings;
        }
    }

    public class CommSettings : SettingsSection
    {
        public CommSettings(Settings settings) : base(settings)
        {
        }

        /// <summary>
        /// The live section is returned, so a change made through it changes the shared settings.
        /// </summary>
        public AgentComm GetAgentComm()
        {
            return settings.AgentComm;
        }

        public IntegratorComm GetIntegratorComm()
        {
            return settings.IntegratorComm;
        }
    }

    public class GeneralSettings : SettingsSection
    {
        public GeneralSettings(Settings settings) : base(settings)
        {
        }

        public string GetID()
        {
            return settings.ID;
        }

        public string GetTenantID()
        {
            return settings.TenantID;
        }
    }

    public class ProxyServerSettings : SettingsSection
    {
        public ProxyServerSettings(Settings settings) : base(settings)
        {
        }

        public ProxyServer GetProxyServer()
        {
            return settings.ProxyServer;
        }
    }

    public class IpConfigurationProvider : SettingsSection
    {
        public IpConfigurationProvider(Settings settings) : base(settings)
        {
        }

        /// <summary>
        /// The addresses of that type and class, ';'-separated; Full gives every class.
        /// </summary>
        public string GetAddressString(ConfigurationType type, AddressClass addressClass)
        {
            // Example: entries (Generic, Primary, a), (Generic, Secondary, b) and (Update,
            // Primary, c) give "a;b" for Generic with Full, "a" for Generic with Primary, and ""
            // when nothing matches.
            return string.Join(";", settings.IpConfiguration
                .Where(a => a.type == type && (addressClass == AddressClass.Full || a.addressClass == addressClass))
                .Select(a => a.value));
        }
    }

    public class Security
    {
        /// <summary>
        /// Null and empty input come back unchanged, as AgentFramework.Security.Decrypt returns
        /// them.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            return AgentFramework.Security.Decrypt(cipherText);
        }
    }
}
