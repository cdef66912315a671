namespace Server.Sql.Tool.Stat
{
    /// <summary>
    /// One column of a stat line for display: its header and its value.
    /// </summary>
    public class PropertieDescriptor
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public PropertieDescriptor(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }
}
