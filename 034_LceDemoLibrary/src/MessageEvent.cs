/*
 * Declares a COM+ event class; COM+ forwards calls made on its IMessageEvent interface to
 * subscribers.
 */
using System.EnterpriseServices;

namespace LceDemoLibrary
{
    public interface IMessageEvent
    {
        void EventMessage(string message);
    }

    [EventClass]
    public class MessageEvent : ServicedComponent, IMessageEvent
    {
        public void EventMessage(string message)
        {
        }
    }
}
