using System;
using System.Runtime.Serialization;

namespace Server.Tool
{
    /// <summary>
    /// Outcome of a data call: Status is true on success; a failure carries its message code. Id
    /// holds the id of the row an insert created.
    /// </summary>
    [Serializable]
    public class StatusInfo
    {
        [DataMember]
        public bool Status { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public ulong Id { get; set; }

        public StatusInfo()
        {
            Status = true;
            Message = string.Empty;
        }

        public StatusInfo(string message)
        {
            Status = false;
            Message = message;
        }

        /// <summary>Marks the call as failed with the given message code.</summary>
        public void SetErrorMessage(string message)
        {
            Status = false;
            Message = message;
        }
    }
}
