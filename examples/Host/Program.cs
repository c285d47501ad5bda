// Does the printer's part: finds the plug-in's service components, creates and drives them,
// then shows the USB devices that they registered with the HP.ExtLib stand-in.
using System;
using System.Reflection;
using System.Threading;
using HP.ExtLib;

foreach (Type type in Assembly.Load("RegisterSusbHID").GetTypes())
{
    ExtServiceComponentAttribute attribute = type.GetCustomAttribute<ExtServiceComponentAttribute>();
    if (attribute == null)
    {
        continue;
    }
    IExtServiceComponent component = (IExtServiceComponent)Activator.CreateInstance(type);
    bool query = component.QueryTransition(ServiceComponentState.Started, string.Empty);
    bool transition = component.TransitionTo(ServiceComponentState.Started, string.Empty);
    Console.WriteLine($"{attribute.Name}: QueryTransition {query}, TransitionTo {transition}");
}

SpinWait.SpinUntil(() => !ExtUSB.Devices.IsEmpty, TimeSpan.FromSeconds(5));
foreach ((string vid, string pid, string name) in ExtUSB.Devices)
{
    Console.WriteLine($"USB device {name}: VID {vid}, PID {pid}");
}
