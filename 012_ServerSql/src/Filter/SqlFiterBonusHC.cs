/*
 * Adds an IdTypeBonusGM equality, written as a quoted literal, to the base filter when it is set;
 * with it null the base filter text is returned as it is.
 */
namespace Server.Sql.Filter
{
    public class SqlFiterBonusHC : SqlFilter
    {
        public byte? IdTypeBonusGM;


        public SqlFiterBonusHC()
        {
            IdTypeBonusGM= null;     
        }
        
        public override string GetFilter()
        {
            string s = base.GetFilter();

            if (IdTypeBonusGM != null)
            {
                s += " AND IdTypeBonusGM = '" + IdTypeBonusGM + "' ";
            }


            return s;
        }
    }  
}
