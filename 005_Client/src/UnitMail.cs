using System;

namespace Client
{
    /// <summary>A mail of the mail list (Mail.xaml): its place in the list and its fields.</summary>
    public class UnitMail
    {
        public int index { get; set; }
        public ulong id { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public DateTime Date { get; set; }
        public string Body { get; set; }
    }
}
