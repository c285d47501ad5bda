// Stand-in for the printer's extensibility library HP.ExtLib, which only the printer has.
// It holds just the members that the plug-in calls: no device is driven, USB registrations
// are kept in memory and the device folders are folders of this machine.
using System;
using System.Collections.Concurrent;
using System.IO;

namespace HP.ExtLib
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ExtServiceComponentAttribute : Attribute
    {
        public ExtServiceComponentAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public enum ServiceComponentState
    {
        Started
    }

    public interface IExtServiceComponent
    {
        bool QueryTransition(ServiceComponentState state, string context);

        bool TransitionTo(ServiceComponentState state, string context);
    }

    public static class ExtUSB
    {
        public static readonly ConcurrentQueue<(string Vid, string Pid, string Name)> Devices =
            new ConcurrentQueue<(string Vid, string Pid, string Name)>();

        public static void RegisterDevice(string vid, string pid, string name)
        {
            Devices.Enqueue((vid, pid, name));
        }
    }
}

namespace HP.ExtLib.ResourceManager
{
    public enum DirectoryPath
    {
        EXTENSIBILITY,
        CUSTOMER_SETTINGS
    }

    public static class ExtDeviceInfo
    {
        // One folder per value under the system's temp folder, with no trailing separator.
        public static string GetDirectory(DirectoryPath path)
        {
            return Directory.CreateDirectory(
                Path.Combine(Path.GetTempPath(), "HP.ExtLib", path.ToString())).FullName;
        }
    }
}
