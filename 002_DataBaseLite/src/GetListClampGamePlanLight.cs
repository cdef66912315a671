namespace DataBaseLite
{
    using System;
    using System.Collections.Generic;

    using Server.Sql.Object;

    /// <summary>
    /// The recommended light game plan of each playbook of a team (ProviderLite.GetListClampGamePlanLight),
    /// which the client's game plan light sliders are clamped around.
    /// </summary>
    public class GetListClampGamePlanLight
    {
        public event EventHandler<GetListClampGamePlanLightCompletedEventArgs> Completed;

        public void DoWork(ulong idTeam, object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().GetListClampGamePlanLight(idTeam),
                (r, error) => Completed?.Invoke(this, new GetListClampGamePlanLightCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class GetListClampGamePlanLightCompletedEventArgs : EventArgs
    {
        public List<SqlGamePlanLight> Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public GetListClampGamePlanLightCompletedEventArgs(List<SqlGamePlanLight> result, object userState)
        {
            this.Result = result;
            this.UserState = userState;
        }
    }
}
