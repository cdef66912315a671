/*
 * Exposes a custom configuration section that holds the read and write database servers, the
 * database name, a chat port and optional logging settings. Each property reads the attribute with
 * the same key through the base indexer.
 */
using System.Configuration;

namespace DataBaseLite.DBConfig
{
	public class CustomConfigurationSection : ConfigurationSection
	{
		/// <summary>
		/// The three database attributes and chatPort are required, so loading the section fails
		/// when any of them is missing; doLog, logServerPort and logServer may be left out.
		/// </summary>
		[ConfigurationProperty("databaseReadServer", IsRequired = true)]
		public string DatabaseReadServer
		{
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
			// Unboxed straight to int; the configuration system converts the attribute text to the
			// property's declared type.
			get { return (int)this["chatPort"]; }
		}
		
		[ConfigurationProperty("doLog", IsRequired = false)]
		public bool DoLog
		{
			get { return (bool)this["doLog"]; }
		}
		
		[ConfigurationProperty("logServerPort", IsRequired = false)]
		public int LogServerPort
		{
			get { return (int)this["logServerPort"]; }
		}
				
		[ConfigurationProperty("logServer", IsRequired = false)]
		public string LogServer
		{
			get { return this["logServer"] as string; }
		}

	}
}
