// Stand-in for the COM+ Shared Property Manager (see ServicedComponent.cs): process-wide groups
// of named properties, safe across threads.
using System.Collections.Generic;

namespace System.EnterpriseServices
{
    public enum PropertyLockMode
    {
        SetGet = 0,
        Method = 1
    }

    public enum PropertyReleaseMode
    {
        Standard = 0,
        Process = 1
    }

    public sealed class SharedPropertyGroupManager
    {
        private static readonly Dictionary<string, SharedPropertyGroup> groups =
            new Dictionary<string, SharedPropertyGroup>();

        /// <summary>
        /// Returns the group of that name, creating it if needed; for a group that already
        /// existed, its modes are written back and fExists is true.
        /// </summary>
        public SharedPropertyGroup CreatePropertyGroup(string name, ref PropertyLockMode dwIsoMode,
            ref PropertyReleaseMode dwRelMode, out bool fExists)
        {
            lock (groups)
            {
                SharedPropertyGroup group;
                fExists = groups.TryGetValue(name, out group);
                if (fExists)
                {
                    dwIsoMode = group.LockMode;
                    dwRelMode = group.ReleaseMode;
                }
                else
                {
                    group = new SharedPropertyGroup(dwIsoMode, dwRelMode);
                    groups.Add(name, group);
                }
                return group;
            }
        }
    }

    public sealed class SharedPropertyGroup
    {
        private readonly Dictionary<string, SharedProperty> properties =
            new Dictionary<string, SharedProperty>();

        internal SharedPropertyGroup(PropertyLockMode lockMode, PropertyReleaseMode releaseMode)
        {
            LockMode = lockMode;
            ReleaseMode = releaseMode;
        }

        internal PropertyLockMode LockMode { get; private set; }

        internal PropertyReleaseMode ReleaseMode { get; private set; }

        /// <summary>
        /// Returns the property of that name, creating it if needed; fExists tells whether it
        /// already existed.
        /// </summary>
        public SharedProperty CreateProperty(string name, out bool fExists)
        {
            lock (properties)
            {
                SharedProperty property;
                fExists = properties.TryGetValue(name, out property);
                if (!fExists)
                {
                    property = new SharedProperty();
                    properties.Add(name, property);
                }
                return property;
            }
        }
    }

    public sealed class SharedProperty
    {
        private object value;

        public object Value
        {
            get { lock (this) return value; }
            set { lock (this) this.value = value; }
        }
    }
}
