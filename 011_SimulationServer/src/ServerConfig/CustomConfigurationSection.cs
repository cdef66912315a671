/*
 * Reads a configuration section holding database read and write servers, database name and chat
 * port; each attribute is required, so loading fails when one is missing.
 */
using System.Configuration;

namespace SimulationServer.ServerConfig
{
    public class CustomConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("databaseReadServer", IsRequired = true)]
		public string DatabaseReadServer
		{
			// The as cast yields null rather than throwing if the value is not a string.
			get { return this["databaseReadServer"] as string; }
		}

        [ConfigurationProperty("databaseWriteServer", IsRequired = true)]
		public string DatabaseWriteServer
		{
			get { return this["databaseWriteServer"] as string; }
		}

        [ConfigurationProperty("databaseName", IsRequired = true)]
		public string DatabaseName
		{
			get { return this["databaseName"] as string; }
		}

        [ConfigurationProperty("chatPort", IsRequired = true)]
        public int ChatPort
		{
			get { return (int)this["chatPort"]; }
		}
    }
}
