using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;

namespace DataBaseLite.Handler
{
    /// <summary>
    /// Reads and writes a FullTeam: the team row with its emblem and jersey pictures. Insert and
    /// Update run on the caller's handler, inside the caller's transaction.
    /// </summary>
    public class FullTeamHandler
    {
        /// <summary>
        /// The team with its emblem (its icon) and jersey (its motif) pictures; an unknown team
        /// comes back with a failed statusInfo.
        /// </summary>
        public FullTeam Select(ulong idTeam, ulong idWorld)
        {
            SqlConnectionParameters world = DBConfig.DBConfig.GetWorldParameter(idWorld);
            SqlTeam sqlTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new Server.Sql.Filter.SqlFilter(idTeam), world);
            if (sqlTeam == null)
            {
                return new FullTeam { statusInfo = new StatusInfo("ERROR_DATA") };
            }
            return new FullTeam
            {
                statusInfo = new StatusInfo(),
                sqlTeam = sqlTeam,
                sqlImageEmblem = SqlQuery.SelectUnique<SqlImage, SqlTableImage>(new Server.Sql.Filter.SqlFilter(sqlTeam.IdImageIcon ?? 0), world),
                sqlImageJersey = SqlQuery.SelectUnique<SqlImage, SqlTableImage>(new Server.Sql.Filter.SqlFilter(sqlTeam.IdImageMotif ?? 0), world)
            };
        }

        public StatusInfo Insert(SqlHandler sqlHandler, FullTeam fullTeam)
        {
            StatusInfo result = SaveImages(sqlHandler, fullTeam);
            if (result.Status)
            {
                result = SqlQuery.Insert<SqlTableTeam>(fullTeam.sqlTeam, sqlHandler);
            }
            return result;
        }

        public StatusInfo Update(SqlHandler sqlHandler, FullTeam fullTeam)
        {
            StatusInfo result = SaveImages(sqlHandler, fullTeam);
            if (result.Status)
            {
                result = SqlQuery.Update<SqlTableTeam>(fullTeam.sqlTeam, sqlHandler);
            }
            return result;
        }

        private static StatusInfo SaveImages(SqlHandler sqlHandler, FullTeam fullTeam)
        {
            StatusInfo result = new StatusInfo();
            if (fullTeam.sqlImageEmblem != null)
            {
                result = SqlQuery.Insert<SqlTableImage>(fullTeam.sqlImageEmblem, sqlHandler);
                fullTeam.sqlTeam.IdImageIcon = fullTeam.sqlImageEmblem.Id;
            }
            if (result.Status && fullTeam.sqlImageJersey != null)
            {
                result = SqlQuery.Insert<SqlTableImage>(fullTeam.sqlImageJersey, sqlHandler);
                fullTeam.sqlTeam.IdImageMotif = fullTeam.sqlImageJersey.Id;
            }
            return result;
        }
    }
}
