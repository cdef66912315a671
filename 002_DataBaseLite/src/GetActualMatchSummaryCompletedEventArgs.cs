/*
 * Carries the MatchSummary of a finished request to subscribers, with the error, cancellation flag
 * and caller state fixed when it is built.
 */
using System;
using System.ComponentModel;
using SLReplay;

namespace DataBaseLite
{
    public class GetActualMatchSummaryCompletedEventArgs : AsyncCompletedEventArgs
    {
        public MatchSummary Result { get; set; }
        public GetActualMatchSummaryCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }
}
