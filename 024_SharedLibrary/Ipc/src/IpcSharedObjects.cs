namespace SharedLibrary {
    /// <summary>
    /// Contract of 032's HostedObject, called by 006 over IPC.
    /// </summary>
    public interface ISharedObject {
        void PrintMessage(string msg);
    }

    /// <summary>
    /// Contract of 051's generic hosted objects, called by 037 over IPC.
    /// </summary>
    public interface ISharedObject<T> {
        void PrintMessage(T msg);
    }
}
