/*
 * Setting PubData calls every handler subscribed through the event with "PubData" and the new
 * value; the event's accessors add to and remove from one private delegate field.
 */
using System.Runtime.CompilerServices;

namespace ReflectMethods {
  public delegate void PropertyChangedDelegate(string propName, int value);

  class Customer<T> {

    private PropertyChangedDelegate onPropertyChangedDel;

    public event PropertyChangedDelegate OnPropertyChanged {
      // Synchronized locks the instance, so concurrent adds and removes cannot lose a handler.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        onPropertyChangedDel += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        onPropertyChangedDel -= value;
      }
    }

    private int privData = 12;
    public int PubData {
      get {
        return privData;
      }
      set {
        privData = value;
        // The field is null until a handler is added and after the last is removed; a handler
        // added twice runs twice.
        if (onPropertyChangedDel != null) {
          onPropertyChangedDel("PubData", value);
        }
      }
    }

    public string DoSomething<U>(U input, ref Customer<T> otherCustomer, out Customer<T> newCustomer, int anotherInput) {
      // A few local variables for testing.
      int myInt = 21;
      string myStr = "local";
      newCustomer = new Customer<T>();
      // We know this type will support ToString().
      return input.ToString();
    }
  }
}
