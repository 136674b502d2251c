namespace SampleAssembly
{
    /// <summary>
    /// The library that 043 AssemblyDemo1 loads from its output folder and lists the types of.
    /// </summary>
    public class SampleClass
    {
        public string Describe()
        {
            return "SampleClass in SampleAssembly";
        }
    }

    public interface ISampleInterface
    {
        void Describe();
    }

    public enum SampleKind
    {
        First,
        Second
    }
}
