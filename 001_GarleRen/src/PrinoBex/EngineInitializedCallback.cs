namespace PrinoBex
{
    /// <summary>
    /// Delegate that receives an InitResult describing how engine initialization ended.
    /// </summary>
    public delegate void EngineInitializedCallback(InitResult error);
}
