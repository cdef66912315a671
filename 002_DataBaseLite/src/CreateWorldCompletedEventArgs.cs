/*
 * Event argument types for the background database workers; each passes exception, cancel flag and
 * user state to AsyncCompletedEventArgs, and the workers fill the result properties with object
 * initializers after construction.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;

namespace DataBaseLite
{
    public class CreateWorldCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// World number chosen or checked by the worker; New is posted as false by CreateFixeWorld.
        /// </summary>
        public ulong Result { get; set; }
        public bool New { get; set; }

        public CreateWorldCompletedEventArgs(
            Exception exception,
            bool cancelled,
            object userState
        )
            : base(exception, cancelled, userState)
        {
        }
    }

    public class SelectSelectPlayerSkillsNameCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Skill names from SelectPlayerSkillsName, each an empty string when its skill was not
        /// looked up or not found.
        /// </summary>
        public string Result1 { get; set; }
        public string Result2 { get; set; }

        public SelectSelectPlayerSkillsNameCompletedEventArgs(
            Exception exception,
            bool cancelled,
            object userState
        )
            : base(exception, cancelled, userState)
        {
        }
    }

    public class GetActualMatchSummaryCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SLReplay.MatchSummary Result { get; set; }

        public GetActualMatchSummaryCompletedEventArgs(
            Exception exception,
            bool cancelled,
            object userState
        )
            : base(exception, cancelled, userState)
        {
        }
    }
}
