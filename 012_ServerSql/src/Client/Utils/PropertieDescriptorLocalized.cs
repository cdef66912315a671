namespace Client.Utils
{
    /// <summary>
    /// A named value for display whose name is a localization key.
    /// </summary>
    public class PropertieDescriptorLocalized
    {
        public global::Sql.LocalizedString Name { get; private set; }
        public object Value { get; private set; }

        public PropertieDescriptorLocalized(string nameId, object value)
        {
            Name = new global::Sql.LocalizedString(nameId);
            Value = value;
        }
    }
}
