namespace Server.Sql.Object
{
    public partial class SqlBonusAssitant
    {
        /// <summary>The bonus's constant as the client's philosophy screen shows it.</summary>
        public global::Sql.LocalizedString LocalizedContant
        {
            get { return new global::Sql.LocalizedString(Constant); }
        }
    }
}
