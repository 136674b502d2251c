using System;
using System.Reflection;
using ReflectMethods;

namespace EventInfoDemo {
  class Program {
    static void Main(string[] args) {
      // Let's pretend we are interested in capturing what events 
      // the Customer class can send.

      // Create a Customer object (don't care about T in this case).
      Customer<string> c = new Customer<string>();
      // Keep this one delegate instance: removal matches by delegate equality, so it is what
      // RemoveEventHandler later detaches.
      PropertyChangedDelegate targetDel = new PropertyChangedDelegate(cust_OnPropertyChanged);
      c.OnPropertyChanged += targetDel;

      // Get the associated event info object.
      Type custType = c.GetType();
      // GetEvent returns null when no public event has this name, and every line that reads
      // eventInfo would then throw.
      EventInfo eventInfo = custType.GetEvent("OnPropertyChanged");

      // Now list some details about this event.
      Console.WriteLine("Event {0}:", eventInfo.Name);
      Console.WriteLine("\tMulticast?: {0}",
        eventInfo.IsMulticast);
      Console.WriteLine("\tModule: {0}",
        eventInfo.Module.Name);

      // Get the add/remove methods for this event.
      MethodInfo mi = eventInfo.GetAddMethod();
      Console.WriteLine("\tAdd Method: {0}", mi.ToString());

      mi = eventInfo.GetRemoveMethod();
      Console.WriteLine("\tRemove Method: {0}", mi.ToString());

      // Raise the change notification.
      c.PubData = 99;
      // Remove the handler for the event
      eventInfo.RemoveEventHandler(c, targetDel);
      // The handler was just removed, so this change prints nothing.
      c.PubData = 42;
      // And add it again (twice).
      eventInfo.AddEventHandler(c, targetDel);
      // Adding the same delegate twice puts it in the invocation list twice, so setting 150 prints
      // two identical lines.
      eventInfo.AddEventHandler(c, targetDel);
      c.PubData = 150;

      // Holds the console window open until Enter is pressed.
      Console.ReadLine();
    }

    static void cust_OnPropertyChanged(string propName, int value) {
      Console.WriteLine("Customer Property changed : {0}, {1}", propName, value);
    }
  }
}
