/*
 * Event-handler delegate that takes a sender and a StringChangeEventArgs.
 */
namespace GarleRen
{
    public delegate void StringChangeEventHandler(object sender, StringChangeEventArgs e);
}
