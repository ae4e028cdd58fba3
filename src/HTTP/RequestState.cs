/*
 * Request progress states with implicit values zero, one and two, in the order Waiting, Reading,
 * Done.
 */
namespace HTTP
{
    public enum RequestState
    {
        Waiting,
        Reading,
        Done
    }
}
