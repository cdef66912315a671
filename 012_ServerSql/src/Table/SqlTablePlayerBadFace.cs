namespace Server.Sql.Table
{
    /// <summary>
    /// TablePlayerBadFace: the faces whose picture could not be read, kept with the same columns as
    /// TablePlayerFace.
    /// </summary>
    public class SqlTablePlayerBadFace : SqlTablePlayerFace
    {
        public SqlTablePlayerBadFace()
        {
        }

        public SqlTablePlayerBadFace(SqlHandler sqlHandler) : base(sqlHandler)
        {
        }

        public override string GetTableName()
        {
            return "TablePlayerBadFace";
        }
    }
}
