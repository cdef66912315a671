/*
 * Extends the player type row with a characteristics generator that each constructor creates new.
 * It also declares a dictionary type for sets of these rows, so each row owns its own generator.
 */
using Server.Sql.Object;
using System;
using ToolDB.Tools;

namespace ToolDB.Utils.Sql.Object
{
    public class SqlDictionaryPlayerTypeWithGenerator : SqlDictionary<SqlPlayerTypeWithGenerator>
    {
        public SqlDictionaryPlayerTypeWithGenerator()
        { }
    }

    public class SqlPlayerTypeWithGenerator : SqlPlayerType
    {
        /// <summary>
        /// IA
        /// </summary>
        public CharacteristicsGenerator CharacGen;
        public SqlPlayerTypeWithGenerator()
        {
            CharacGen = new CharacteristicsGenerator();
        }
    }
}
