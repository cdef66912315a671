/*
 * Builds SQL connection parameters lazily from the "customConfiguration" section of the
 * application config and caches them in a static field, so each SqlHandler from NewSqlHandler
 * receives that same object.
 */
using System.Configuration;
using Server.Sql;

namespace SimulationServer.ServerConfig {
	public class ServerConfiguration {
		private static SqlConnectionParameters connectionParameters;

		public static SqlConnectionParameters ConnectionParameters {
			get {
				// The config file is read only while the field is null, so a value assigned
				// through the setter is kept, and assigning null makes the next read reload it.
				if (connectionParameters == null) {
					var configuration = (CustomConfigurationSection) ConfigurationManager.GetSection("customConfiguration");

					connectionParameters = new SqlConnectionParameters();
					connectionParameters.ReadServer = configuration.DatabaseReadServer;
					connectionParameters.WriteServer = configuration.DatabaseWriteServer;
                    connectionParameters.Database = configuration.DatabaseName;
				}

				return connectionParameters;
			}
			set { connectionParameters = value; }
		}


		public static SqlHandler NewSqlHandler()
		{
			return new SqlHandler(ConnectionParameters);
		}
	}
}
