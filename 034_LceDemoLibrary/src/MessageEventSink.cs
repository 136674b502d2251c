/*
 * A subscriber component implementing IMessageEvent, showing each delivered event message in a
 * message box.
 */
using System.Windows.Forms;

namespace LceDemoLibrary
{
    public class MessageEventSink : System.EnterpriseServices.ServicedComponent, IMessageEvent
    {
        public void EventMessage(string message)
        {
            MessageBox.Show(message, "Event Sink Message");
        }
    }
}
