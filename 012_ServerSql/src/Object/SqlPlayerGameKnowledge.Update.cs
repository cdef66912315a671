namespace Server.Sql.Object
{
    public partial class SqlPlayerGameKnowledge
    {
        public SqlPlayerGameKnowledge()
        {
        }

        /// <summary>
        /// A row to update: its id and the new knowledge only.
        /// </summary>
        public SqlPlayerGameKnowledge(ulong id, float knowledge)
        {
            Id = id;
            Knowledge = knowledge;
        }
    }
}
