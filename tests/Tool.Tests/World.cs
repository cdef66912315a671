using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data.SQLite;
using System.IO;
using Server.Sql;

namespace Tool.Tests
{
    /// <summary>
    /// A private copy of the shipped world database (FootUsWorld.db, built by data/Data.targets),
    /// with one pro team of world 1, its budget and the world's current day. Rows a test needs
    /// beyond that are written with plain SQL; the rules under test go through SqlHandler.
    /// </summary>
    public sealed class World : IDisposable
    {
        public readonly string Path;
        public readonly SqlHandler Handler;

        public World()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ToolTests-" + Guid.NewGuid().ToString("N") + ".db");
            File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FootUsWorld.db"), Path);
            Exec("UPDATE InfoCurrent SET Season = 2014, Day = 8");
            Row("TableTeam", "ID", 1, "Name", "Bears", "City", "Boston", "TypeLeague", 1, "IdWorld", 1, "IdImageIcon", 1);
            Row("TableBudget", "IdWorld", 1, "IdTeam", 1, "EarningsBase", 125000000);
            Handler = new SqlHandler(new SqlConnectionParameters { Database = Path, Offline = true });
            Handler.OpenConnection();
        }

        /// <summary>A player of team idTeam (0 for none) in world 1's pro league.</summary>
        public void AddPlayer(int id, int idTeam, bool signed)
        {
            Row("TablePlayer", "ID", id, "Surname", "Doe", "Name", "John", "IdWorld", 1, "TypeLeague", 1, "IdTeam", idTeam,
                "IdPlayerType", 1, "Titular", 1, "Signed", signed ? 1 : 0, "Year", 3);
        }

        public void AddContract(int idPlayer, int idTeam, int annualSalary, bool isOffer)
        {
            Row("TableContract", "IdTeam", idTeam, "IdPlayer", idPlayer, "StartSeason", 2014, "EndSeason", 2016,
                "AnnualSalary", annualSalary, "IsOffer", isOffer ? 1 : 0, "IdWorld", 1);
        }

        /// <summary>
        /// Inserts a row of table with the given column, value pairs; every other column but ID
        /// gets 0, an empty text or the world's first date, as the tables' readers expect values.
        /// </summary>
        public void Row(string table, params object[] pairs)
        {
            var values = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                values[(string)pairs[i]] = pairs[i + 1];
            var columns = new List<string>();
            var texts = new List<string>();
            using (var connection = Open())
            using (var command = new SQLiteCommand("PRAGMA table_info(" + table + ")", connection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    string name = (string)reader["name"], type = (string)reader["type"];
                    object value;
                    if (!values.TryGetValue(name, out value))
                    {
                        if (name == "ID") continue;
                        value = type == "TEXT" ? (object)"" : type == "DATETIME" ? (object)"2014-01-01 00:00:00" : 0;
                    }
                    columns.Add(name);
                    texts.Add(value is string ? "'" + value + "'" : Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            Exec("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", texts) + ")");
        }

        public void Exec(string sql)
        {
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
                command.ExecuteNonQuery();
        }

        public long Scalar(string sql)
        {
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                object value = command.ExecuteScalar();
                return value == null || value is DBNull ? -1 : Convert.ToInt64(value);
            }
        }

        private SQLiteConnection Open()
        {
            var connection = new SQLiteConnection("Data Source=" + Path);
            connection.Open();
            return connection;
        }

        public void Dispose()
        {
            Handler.TerminateConnection();
            SQLiteConnection.ClearAllPools();
            File.Delete(Path);
        }
    }
}
